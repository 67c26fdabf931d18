/*
 * Moves one pooled boss stone along a timed arc toward the player and removes it when it hits, is
 * killed or leaves the view. SetStartPosition picks the level settings and a random landing point
 * inside the player's boss target bounds. It then solves the start velocity so the stone lands
 * there after totalTime. FixedUpdate advances the position each physics step and arms the damage
 * collider at attackTime. Invisible is the single exit: it stops the effect, returns the object to
 * ObjectPool and decrements the boss's stone count.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForestBossStone : MonoBehaviour
{
	[SerializeField]public GameObject effect ;
	public GameObject collider ;
    /// <summary>
    /// Horizontal acceleration, drawn per launch from the level's range and applied only to an axis
    /// the player is not heading along.
    /// </summary>
    float _accelerate;//加速度
    Transform trans;
	/// <summary>
	/// Gathered once in Awake; the stone counts as on screen while any of these is visible to a
	/// camera.
	/// </summary>
	Renderer[] renderers ;
	//起始位置
	Vector3 startPosition = new Vector3(0,0,0);
	//最终位置
	Vector3 endPosition = new Vector3(0,0,0);
	//初始速度（第一个阶段的速度）
	Vector3 startSpeed = new Vector3(0,0,0);
	
	float curTime = 0f;
	/// <summary>
	/// True from SetStartPosition until Invisible; it both gates movement and marks the pooled
	/// object as busy.
	/// </summary>
	bool moveToPlayer = false;

    public StoneBoss stoneBoss;
    public Animation ani;
    public bool isDead = false;

    public StoneLevelAttribute[] stoneLevelAttribute;
    /// <summary>
    /// Set in SetStartPosition and read by FixedUpdate and GetMoveOffset, so a stone must be
    /// launched before it moves.
    /// </summary>
    private StoneLevelAttribute curStoneLevel;

    void Awake()
    {
        trans = transform;
        renderers = GetComponentsInChildren<Renderer>();
    }

	/// <summary>
	/// Motion is frozen, not cancelled, while the player's super skill runs or after Dead; position
	/// is recomputed from launch time, not integrated.
	/// </summary>
	void FixedUpdate () {
        //If the stone is still in sight and player is not die,that means to move to the palyer;otherwise back to the pool
        if (moveToPlayer && Player.self.superSkillStatus == 0 && !isDead)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so curTime tracks
            // simulated seconds since launch.
            curTime += Time.deltaTime;
            //如果到了攻击时间了对玩家造成伤害
            if (curTime >= curStoneLevel.attackTime)
            {
                if (!collider.activeSelf)
                {
                    collider.SetActive(true);
                }
            }
            trans.position = startPosition + GetMoveOffset(curTime);
			// Going off screen removes the stone only after its collider has been armed.
			if(!CheckRenderersVisible()&&collider.activeSelf){
				Invisible();
			}
        }
	    
	}
    /// <summary>
    /// Per-axis constant-acceleration displacement v0·t + a·t²/2: the axis the player heads along
    /// moves uniformly, the other horizontal axis uses _accelerate, and y always uses the level's
    /// gravity.
    /// </summary>
    public Vector3 GetMoveOffset(float time)
    {
        float x;
        if (CheckSameDirection(Vector3.right))
        {
            x = startSpeed.x * time;
        }
        else
        {
            x = startSpeed.x * time + _accelerate * Mathf.Pow(time, 2) / 2;
        }
        float y = startSpeed.y * time + curStoneLevel.gravity * Mathf.Pow(time, 2) / 2;
        float z;
        if (CheckSameDirection(Vector3.forward))
        {
            z = startSpeed.z * time;
        }
        else
        {
            z = startSpeed.z * time + _accelerate * Mathf.Pow(time, 2) / 2;
        }
        Vector3 moveOffset = Vector3.right * x + Vector3.up * y + Vector3.forward * z;
        return moveOffset;
    }
    Vector3 RandomPosition()
    {
        //计算Player移动的距离
        float playerMoveDistance = stoneBoss.isMove? curStoneLevel.totalTime * Player.self.curSpeed / Time.deltaTime: 0f;
        // The landing point is sampled inside the world-space bounds of the player's boss target
        // collider.
        Bounds bounds = Player.self.bossTarget.GetComponent<Collider>().bounds;
        float y = Random.Range(bounds.center.y - bounds.extents.y,
            bounds.center.y + bounds.extents.y);

        float x;
        float z;
        bool isSameDirectionX = CheckSameDirection(Vector3.right);
        int direction;
        // Along the heading axis the target is the bounds centre pushed by playerMoveDistance in
        // the player's facing sign; across it a random point within the bounds is taken.
        if (isSameDirectionX)
        {
            direction = Player.self.transform.forward == Vector3.right ? 1 : -1;
            x = bounds.center.x + playerMoveDistance * direction;
        }
        else
        {
            x = Random.Range(bounds.center.x - bounds.extents.x,
                bounds.center.x + bounds.extents.x);
        }
        if (CheckSameDirection(Vector3.forward))
        {
            direction = Player.self.transform.forward == Vector3.forward ? 1 : -1;
            z = bounds.center.z + playerMoveDistance * direction;
        }
        else
        {
            z = Random.Range(bounds.center.z - bounds.extents.z,
                bounds.center.z + bounds.extents.z);
        }
        
        return new Vector3(x, y, z);
    }
    /// <summary>
    /// True when the player faces the axis either way; for a diagonal heading both axis checks are
    /// false and both horizontal axes accelerate.
    /// </summary>
    bool CheckSameDirection(Vector3 direction)
    {
		return (Player.self.transform.forward == -direction ||
            Player.self.transform.forward == direction);

    }
	bool CheckRenderersVisible(){
		foreach(Renderer renderer in renderers){
			if(renderer!=null&&renderer.isVisible){
				return true;
			}
		}
		return false;
	}

	//判断物体是空闲还是在运行
	public bool IsGameObjectFree(){
		// Dead alone leaves the stone busy until Invisible runs.
		return !moveToPlayer;
	}

	//从座位置开始移动

	public void SetStartPosition(Vector3 startPosition, List<Vector3> list, int level)
    {
        curTime = 0;
        moveToPlayer = true;
        isDead = false;
        //将石头起始点放置到相应位置
        this.startPosition = startPosition;
        // A level past the table end uses the last entry, e.g. level 7 with 3 entries uses entry
        // 2.
        if (level >= stoneLevelAttribute.Length)
        {
            level = stoneLevelAttribute.Length - 1;
        }
        curStoneLevel = stoneLevelAttribute[level];
        //判断石头之间的距离，让其随机出现
        int selectNum = 50;
        for (int j = 0; j < selectNum; j++)
        {

            endPosition = RandomPosition();

            SetStartSpeed(startPosition, endPosition);
            // The stored value is the displacement from startPosition at attack time, not a world
            // position.
            Vector3 pos = GetMoveOffset(curStoneLevel.attackTime);

            if (CheckStonesDistance(list, pos))
            {
                list.Add(pos);
                break;
            }
            else
            {
                if (j == selectNum - 1)
                {
                    list.Add(pos);
                }
            }

        }
    }
	/// <summary>
	/// Solves v0 = d/T − a·T/2 so the offset at totalTime equals end − start. Example: d = 30, T =
	/// 2, a = 4 gives v0 = 11, and 11·2 + 4·2²/2 = 30.
	/// </summary>
	void SetStartSpeed(Vector3 startPosition,Vector3 endPosition){
        _accelerate = Random.Range(curStoneLevel.acceleration.min, curStoneLevel.acceleration.max);
        if (CheckSameDirection(Vector3.right))
        {
            startSpeed.x = (endPosition.x - startPosition.x) / curStoneLevel.totalTime;
        }
        else
        {
            startSpeed.x = (endPosition.x - startPosition.x) / curStoneLevel.totalTime - _accelerate * curStoneLevel.totalTime / 2;
        }
        startSpeed.y = (endPosition.y - startPosition.y) / curStoneLevel.totalTime - curStoneLevel.gravity * curStoneLevel.totalTime / 2;
        if (CheckSameDirection(Vector3.forward))
        {
            startSpeed.z = (endPosition.z - startPosition.z) / curStoneLevel.totalTime;
        }
        else
        {
            startSpeed.z = (endPosition.z - startPosition.z) / curStoneLevel.totalTime - _accelerate * curStoneLevel.totalTime / 2;
        }
	}
    bool CheckStonesDistance(List<Vector3> stonesPos, Vector3 position)
    {
        for (int i = 0; i < stonesPos.Count; i++)
        {
            if (Vector3.Distance(stonesPos[i], position) < 20)
            {
                return false;
            }
        }
        return true;
    }
					
	void Invisible(){

		// The guard makes the off-screen check, the trigger and the delayed Invoke take effect
		// once per launch; a pending Invoke is cancelled.
		if (moveToPlayer) {
			moveToPlayer = false;
			if(effect!=null){
				StopEffect(effect);
				effect.SetActive(false);
			}
			if(IsInvoking("Invisible")){
				CancelInvoke("Invisible");
			}
			ObjectPool.self.addObject(gameObject);
	        stoneBoss.stoneCount--;
        }
    }
	public bool CheckDead(){
		return isDead;
	}

    public void Dead(bool needSound)
    {
        // isDead halts movement, and disabling the collider stops further hits on the player.
        isDead = true;
        //消除碰撞器
        collider.SetActive(false);
        if (ani == null)
        {
            Invisible();
        }
        else
        {
            PlayDead();
            // With an animation, removal waits for the clip length so the death plays out in
            // place.
            Invoke("Invisible", ani[ani.clip.name].length);
        }
        //播放声音
        if (needSound)
        {
            Player.self.modelControl.HitSound();
            Player.self.attack();
        }

    }

    /// <summary>
    /// 杀死石头
    /// </summary>
    public void PlayDeadAsSuperSkill()
    {
        Dead(false);
    }
    void OnTriggerEnter(Collider collider){
        if (collider.name == "Player" && Player.self.superSkillStatus == 0 && !smoothfollow.self.isForestBossDead && !stoneBoss.CheckDead())
        {
			Invisible ();
            if (Player.self.attribute.CurHp > 0)
            {
                // Damage uses the attack power for two levels above the current enemy level.
                int hurt = GameConfig.GetAttackPower(EnemyManager.enemyLevel + 2);
                Player.self.OnHurt(hurt);
            }
            //掉血
            if (Player.self.attribute.CurHp == 0)
            {
                //打哭
                Player.self.Dead(true);
            }
        }
    }
	void StopEffect(GameObject effect){
		ParticleSystem[] particles = effect.GetComponentsInChildren<ParticleSystem>();
		for (int i=0;i<particles.Length;i++) {
			if(particles[i]!=null&&particles[i].isPlaying){
				particles[i].Stop();
				particles[i].Clear();
			}
		}
	}

	//播放攻击
    public void PlayStand()
    {
        // Speed 0 at time 0 holds the clip on its first frame; PlayDead reuses the same clip at
        // normal speed.
        ani[ani.clip.name].speed = 0;
        ani[ani.clip.name].time = 0;
        ani.Play(ani.clip.name);
    }

    //播放死亡
    void PlayDead()
    {
        ani[ani.clip.name].speed = 1;
        ani[ani.clip.name].time = 0;
        ani.Play(ani.clip.name);
    }

}
