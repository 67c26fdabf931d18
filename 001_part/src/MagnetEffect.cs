/*
 * Waits until GameConfig reports the object within distance, then pulls it toward the player each
 * frame with a growing lerp factor. With the rush wing, the target is rushHeight above the player
 * and speed is rushSpeed over the player's move speed. OnEnable resets it for reuse.
 */
using UnityEngine;

public class MagnetEffect : MonoBehaviour
{
    /// <summary>
    /// Ship距离角色一定距离，改变
    /// </summary>
    public float distance;                  //飞船和角色的接近距离

    private float speed;                    //鱼飞向角色的速度
    private bool isMove;
    private float startTime;                //已经移动的距离
    private float height;

	void Update ()
	{
         if (!isMove)
         {
             float dis = GameConfig.GetEnemyDistance(null, this.transform);
             if (dis <= distance)
             {
                 this.isMove = true;
                 if (Player.self.wingControl.CheckWingType(WingType.WING_RUSH))
                 {
                     height = Player.self.wingControl.rushHeight;
                     speed = Player.self.wingControl.rushSpeed / Player.self.m_moveSpeed;
                 }
                 else
                 {
                     //角色速度改变鱼的移动速度有改变
                     height = 0;
                     speed = 1;
                 }
             }
         }
         else
         {
             // At speed 1 the factor reaches 1 after about one second, at which point the object
             // sits on the target point.
             startTime += Time.deltaTime*speed;
             transform.position = Vector3.Lerp(transform.position, Player.self.transform.position + Player.self.transform.up * height, startTime);
         }
	}

    void OnEnable()
    {
        this.isMove = false;
        startTime = 0;
    }
}
