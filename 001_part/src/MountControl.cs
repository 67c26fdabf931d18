/*
 * Fires homing bullets from a mount's launch points while the component is enabled. OnStart sets
 * how many bullets to fire and the gap between them. Logic works in Time.deltaTime: it spawns
 * bullets through Fire, steers each tracked bullet, destroys those that lose their target or pass
 * maxDistance, and ages the muzzle effects. OnEnable disarms firing and hides the effects, so
 * OnStart arms firing only once the object is enabled. OnDisable destroys the remaining bullets.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 坐骑子弹控制
/// </summary>
public class MountControl : MonoBehaviour
{
	/// <summary>
	/// 人物子弹发射点
	/// </summary>
	public Transform playerPoint;

	/// <summary>
	/// 子弹预制物
	/// </summary>
	public GameObject bulletPrefab;
	
	/// <summary>
	/// 坐骑的子弹数组
	/// </summary>
	public BulletInfo[] bullets;

	/// <summary>
	/// 追踪时间
	/// </summary>
	public float bulletTime;
	
	/// <summary>
	/// 子弹速度
	/// </summary>
	public float bulletSpeed;

	/// <summary>
	/// 最大距离
	/// </summary>
	public float maxDistance;

	//子弹创建的数量
	private int bulletCount;

	//每个子弹创建的间距
	private float interval;
	
	//子弹组索引
	private int bulletIndex;
	
	//是否可见
	private bool isVisible;

	//能否创建子弹
	private bool isCreateBullet;

	//当前时间
	private float curTime;

	//当前创建的子弹数
	private int curBulletCount;
	
	//子弹链表
	private List<GameObject> bulletList = new List<GameObject>();
	
	/// <summary>
	/// 开始
	/// </summary>
	public bool OnStart(int bulletCount, float interval)
	{
		this.bulletCount = bulletCount;
		this.interval = interval;
		// curTime starts equal to interval, so the first bullet spawns on the first Logic call.
		// The return value reports whether firing was armed.
		this.curTime = interval;
		this.curBulletCount = 0;
		this.isCreateBullet = isVisible ? true : false;
		return isCreateBullet;
	}
	
	/// <summary>
	/// 开枪
	/// </summary>
	/// <returns>子弹实例</returns>
	public GameObject Fire()
	{
		if (isVisible) {
			CreateFireEffect ();
			return CreateBullet ();
		}
		return null;
	}

	public bool CheckPlayOver()
	{
		// Firing counts as done when the component is disabled or every requested bullet has
		// spawned.
		return !isVisible || curBulletCount == bulletCount;
	}

	/// <summary>
	/// 创建子弹激活特效
	/// </summary>
	private void CreateFireEffect()
	{
		bullets [bulletIndex].PlayEffect ();
	}
	
	/// <summary>
	/// 添加子弹
	/// </summary>
	public void AddBullet(GameObject bullet)
	{
		bulletList.Add (bullet);
	}
	
	/// <summary>
	/// 删除子弹
	/// </summary>
	public void RemoveBullet(GameObject bullet)
	{
		bulletList.Remove (bullet);
		Destroy (bullet);
	}
	
	/// <summary>
	/// 删除所有子弹
	/// </summary>
	public void RemoveBulletAll()
	{
		// RemoveAt followed by i-- keeps the index at 0, so each pass destroys the first element
		// until the list is empty.
		for (int i = 0; i < bulletList.Count; i++) {
			Destroy (bulletList [i]);
			bulletList.RemoveAt (i);
			i--;
		}
	}
	
	/// <summary>
	/// 创建子弹
	/// </summary>
	/// <returns>子弹实例</returns>
	private GameObject CreateBullet()
	{
		GameObject bullet = Instantiate (bulletPrefab, bullets [bulletIndex].bulletTrans.position, bullets [bulletIndex].bulletTrans.rotation) as GameObject;
		bullet.name = bulletPrefab.name;
		bullet.SetActive (true);
		bullet.transform.parent = GameControl.bullets.transform;

		bullet.GetComponent <Bullet>().FindNearestEnemy();
		
		// Launch points are used in turn: with three points, bullets leave from 0, 1, 2, 0 and so
		// on.
		bulletIndex++;
		if (bulletIndex >= bullets.Length) {
			bulletIndex = 0;
		}

		return bullet;
	}
	
	/// <summary>
	/// 更新逻辑
	/// </summary>
	public void Logic()
	{
		if (isVisible) {
			CreateBulletLogic();

			for (int i = 0; i < bulletList.Count; i++) {
				// A bullet with a live target eases toward it by Lerp with factor deltaTime times
				// bulletTime. A bullet that never got a target flies straight along the player's
				// forward at bulletSpeed.
				Bullet bullet = bulletList [i].GetComponent <Bullet> ();
				
				//检查该子弹是否拥有目标
				if(bullet.CheckEnemyExist()){
					//lerp插值追踪
					bulletList[i].transform.position = Vector3.Lerp(bulletList[i].transform.position, bullet.enemy.transform.position, Time.deltaTime * bulletTime);
				}else{
					//如果有目标 丢失
					if(bullet.enemy != null){
						// A target that died, was recycled or went inactive gets its bullet
						// destroyed at once. i-- keeps the loop on the element that moved into
						// this slot.
						bullet.enemy = null;
						RemoveBullet(bulletList[i]);
						i--;
						continue;
					}

					bulletList[i].transform.position += Player.self.transform.forward * Time.deltaTime * bulletSpeed;
				}

				//距离玩家距离
				if(GameConfig.GetEnemyDistance(Player.self.transform, bulletList[i].transform) >= maxDistance){
					// Bullets at or beyond maxDistance from the player are destroyed.
					RemoveBullet(bulletList[i]);
					i--;
				}
			}

			for (int i = 0; i < bullets.Length; i++) {
				bullets[i].UpdateEffect();
			}
		}
	}

	/// <summary>
	/// 创建子弹逻辑
	/// </summary>
	private void CreateBulletLogic()
	{
		if (isCreateBullet) {
			if (curBulletCount < bulletCount) {
				if (curTime < interval) {
					curTime += Time.deltaTime;
				}else{
					curTime = 0;
					AddBullet(Fire());
					curBulletCount++;
				}
			}
		}
	}
	
	void OnEnable()
	{
		bulletIndex = 0;
		isVisible = true;
		// Firing stays off until OnStart arms it, and launching restarts at the first point.
		isCreateBullet = false;
		for (int i = 0; i < bullets.Length; i++) {
			bullets[i].Visible();
		}
	}
	
	void OnDisable()
	{
		isVisible = false;
		RemoveBulletAll ();
	}
}
