/*
 * Places a plane ahead of and above the player, or above its spawn point when there is no player,
 * and flies it forward each fixed step. Once it is fallDis ahead, it dives by fallHeight along a
 * gravity arc and then levels off. It returns to a pool after passing exitDis. OnEnable sets the
 * position and the direction sign state, which FixedUpdate and GetPlaneDistance both rely on.
 */
using UnityEngine;

public class SkillPetPlane : MonoBehaviour
{
    public float moveSpeed;
    public float height;
    public float fallHeight;
    public float activeDis;
    public float fallDis;
    public float exitDis;
    public float gravity;

    private Transform trans;
    private bool isPlaneFall;
    private float curFallHeight;
    private float startSpeed;

    private int state;

    //非Hero使用得技能
    private Vector3 initPosition;

    void Awake()
    {
        trans = transform;
    }

	void FixedUpdate()
	{
        if (GameConfig.IsGamePause())
        {
            return;
        }
        float dis = GetPlaneDistance();

        if (dis > exitDis)
        {
            if (ObjectPool.self != null)
                ObjectPool.self.addObject(gameObject);
            else
                BattleObjectPool.self.addObject(gameObject);
        }
        else
        {
            float vx = Player.self != null ? Player.self.curSpeed : 0;
            float zDis = Time.deltaTime * moveSpeed + vx;
            // state is 1 or -1, so a plane spawned facing backwards without a player travels
            // backwards.
            zDis *= state;
            trans.position += Vector3.forward * zDis;

            if (!isPlaneFall)
            {
                if(dis >= fallDis)
                {
                    isPlaneFall = true;
                    curFallHeight = 0;
                    // The starting vertical speed is chosen so that constant gravity brings it to
                    // zero after exactly fallHeight: fallHeight -2 and gravity 4 give startSpeed
                    // -4, and 16/(2*4) = 2 units of drop. The arc begins on the next step.
                    startSpeed = -Mathf.Sqrt(-2 * gravity * fallHeight);
                }
            }
            else
            {
                // The dive needs fallHeight below zero, since curFallHeight starts at 0; once the
                // target is reached this test fails and the height stays fixed.
                if(curFallHeight > fallHeight)
                {
                    float yDis = startSpeed * Time.deltaTime + gravity * Mathf.Pow(Time.deltaTime, 2) / 2;

                    startSpeed += gravity * Time.deltaTime;

                    // A non-negative step means the vertical speed has reached zero, so the
                    // remaining height is snapped in and the nose levels out along the travel
                    // direction.
                    if (yDis >= 0)
                    {
                        yDis = fallHeight - curFallHeight;
                        curFallHeight = fallHeight;
                        trans.forward = Vector3.forward * state;
                    }
                    else
                    {
                        trans.forward = new Vector3(0, yDis, zDis).normalized;
                        curFallHeight += yDis;
                    }
                    trans.position += Vector3.up * yDis;
                }
            }
        }
	}

    private void OnEnable()
    {
        if (Player.self != null)
        {
            Vector3 pos = Player.self.GetEndPosition();
            transform.position = new Vector3(pos.x, pos.y + height, Player.self.transform.position.z + activeDis);
            transform.forward = Vector3.forward;
            state = 1;
        }
        else
        {
            state = Vector3.Dot(transform.forward, Vector3.forward) < 0 ? -1 : 1;
            initPosition = transform.position + Vector3.up * height;
            transform.position = initPosition;
        }
        isPlaneFall = false;
    }

    private float GetPlaneDistance()
    {
        if (Player.self != null)
        {
            return Vector3.Dot(Player.self.transform.forward, trans.position - Player.self.transform.position);
        }
        else
        {
            return Vector3.Dot(Vector3.forward * state, trans.position - initPosition);
        }
    }
}
