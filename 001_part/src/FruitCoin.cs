/*
 * Pulls a coin toward the player once a pull mode starts. Rush wings pull it from within
 * rushDistance, at rushSpeed relative to the player's move speed, toward a point rushHeight above
 * the player. Magnet wings or the magnet item pull it from within magnetRange at unit speed. Once
 * started, the pull continues until OnEnable resets it.
 */
using UnityEngine;

public class FruitCoin : MonoBehaviour
{
	public SideFloatValue   magnetRange;
	public bool				ignoreMagnet = false;
	
	private bool            isMagnetEffect;			        // 是否为磁铁子弹模式
	
	private float			startTime;
	private float			height;
	private float			speed;

	public void OnEnable()
	{
		isMagnetEffect = false;
	}

	void Update()
	{
		if (!isMagnetEffect) {
			if (Player.self.wingControl.CheckWingType(WingType.WING_RUSH)) {
				float value = GameConfig.GetEnemyDistance(null, transform);
				if (value >= 0 && value <= Player.self.wingControl.rushDistance) {
					// 磁铁状态时，物体移动到角色附近
					isMagnetEffect = true;
					startTime = 0;
					height = Player.self.wingControl.rushHeight;
					speed = Player.self.wingControl.rushSpeed / Player.self.m_moveSpeed;
				}
			} else if (!ignoreMagnet && Player.self.wingControl.CheckWingType(WingType.WING_MAGNET)) {
				float value = GameConfig.GetEnemyDistance(null, transform);
				if (value >= magnetRange.min && value <= magnetRange.max) {
					// 磁铁状态时，物体移动到角色附近
					isMagnetEffect = true;
					startTime = 0;
					height = 0;
					speed = 1;
				}
			} else if (!ignoreMagnet && ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_MAGNET)) {
				// 物体到人物的距离 在buff范围内时，状态转移到buff状态
				float value = GameConfig.GetEnemyDistance(null, this.transform);
				if (value >= magnetRange.min && value <= magnetRange.max) {
					isMagnetEffect = true;
					startTime = 0;
					height = 0;
					speed = 1;
				}
			} 
		}

		if (isMagnetEffect) {
			startTime += Time.deltaTime * speed;
			// The lerp factor grows over time, so the coin covers more of the remaining gap each
			// frame and sits on the target once startTime reaches 1; Vector3.Lerp clamps higher
			// values.
			transform.position = Vector3.Lerp(transform.position, Player.self.transform.position + Player.self.transform.up * height, startTime);
		}
	}
}
