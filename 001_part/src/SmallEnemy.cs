/*
 * Drives a small enemy through a loop: it runs to a spot beside the boss target, attacks the
 * player, pauses, and attacks again until it dies and hides itself. OnStart sets up each run.
 * Update then steps the attack, move and delay timers each frame, and OnHurt or
 * PlayDeadAsSuperSkill switch it to the dead state. Damage dealt to the player uses the attack
 * power for the enemy level, and the blood bar object is reset and updated through
 * GameConfig.gameInterface.
 */
using UnityEngine;

public class SmallEnemy : MonoBehaviour
{
    public string runName;
    public string actionName;
    public string attackName;
    public string leftHurtName;
    public string rightHurtName;
    public string dead1Name;
    public string dead2Name;

    public float runSpeed;
    public int keyFrame;
    public int totalFrame;

    public float delay;

    public Animation ani;
    public GameObject normalAttack;
    public GameObject blood;

    /// <summary>
    /// Set by OnStart and cleared by OnDisable; while it is false and the enemy is not dead, Update
    /// does nothing.
    /// </summary>
    private bool showAnimation;

    private Vector3 start;
    private Vector3 end;
    private Transform trans;
    private float totalTime;
    private float curTime;

    private float curDelay;

    private int curHp;
    private int maxHp;
    private int power;

    private bool isDead;
    private bool isDelayMode;

    private float curAttackTime;
    private float totalAttackTime;
    private float keyFrameTime;

    private bool startAttack;
    private bool hasAttacked;

    private float curDeadTime;
    private float totalDeadTime;

    private void Awake()
    {
        trans = transform;
        totalAttackTime = ani[attackName].length;
        // Time into the attack clip at which the hit lands, for example keyFrame 15 of totalFrame
        // 30 in a 1.2 s clip gives 0.6 s.
        keyFrameTime = keyFrame * totalAttackTime / totalFrame;
    }

    private void Update()
    {
        if (isDead)
        {
            EnemyDeadLogic();
        }
        else if (showAnimation)
        {
            // Attack runs before move, so an attack started when the run ends only begins counting
            // on the next frame.
            AttackLogic();
            MoveLogic();
            EnemyDelayLogic();
        }
    }

    /// 移动逻辑
    private void MoveLogic()
    {
        if (ani.IsPlaying(runName))
        {
            if (!normalAttack.activeSelf)
            {
                normalAttack.SetActive(true);
            }

            if (curTime < totalTime)
            {
                curTime += Time.deltaTime;
            }

            // Once the run time is used up, the enemy snaps to end, turns to face against the
            // player's forward, and starts its first attack.
            if (curTime >= totalTime)
            {
                trans.position = end;

                trans.forward = -Player.self.transform.forward;
                ani.Play(attackName);
                curAttackTime = 0;
                hasAttacked = false;
                startAttack = true;
            }
            else
            {
                // The run is linear: with runSpeed 5, after 2 s the enemy is 10 units from start
                // along the facing set in OnStart.
                trans.position = start + trans.forward * curTime * runSpeed;
            }
        }
    }

    /// 攻击逻辑 
    private void AttackLogic()
    {
        if (startAttack)
        {
            if (curAttackTime < totalAttackTime)
            {
                curAttackTime += Time.deltaTime;
                // hasAttacked limits damage to one hit per attack cycle.
                if (!hasAttacked && curAttackTime >= keyFrameTime)
                {
                    hasAttacked = true;
                    AttackPlayer();
                }
            }
            else
            {
                // After the clip ends, the attack pose is frozen on its first frame at speed 0 for
                // delay seconds, and EnemyDelayLogic counts that time down.
                curDelay = delay;
                startAttack = false;
                isDelayMode = true;
                ani[attackName].speed = 0;
                ani[attackName].time = 0;
                ani.Play(attackName);
            }
        }
    }

    /// 延时逻辑 
    private void EnemyDelayLogic()
    {
        if (isDelayMode)
        {
            if (curDelay > 0)
            {
                curDelay -= Time.deltaTime;
            }
            else
            {
                // Restores normal clip speed and starts another attack cycle, so attacks repeat
                // until death or disable.
                ani[attackName].speed = 1;
                ani.Play(attackName);
                curAttackTime = 0;
                hasAttacked = false;
                startAttack = true;
                isDelayMode = false;
            }
        }
    }

    private void EnemyDeadLogic()
    {
        // Waits for the length of the chosen dead clip; deactivating the object then also runs
        // OnDisable.
        if (curDeadTime < totalDeadTime)
        {
            curDeadTime += Time.deltaTime;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        // These resets leave a reused enemy idle until OnStart is called again.
        curDelay = 0;
        showAnimation = false;
        startAttack = false;

        if (normalAttack.activeSelf)
        {
            normalAttack.SetActive(false);
        }
    }

    /// 开始显示 
    public void OnStart(bool isAction)
    {
        start = trans.position;
        end = RandomPosition();

        trans.forward = (end - start).normalized;
        curTime = 0;
        // Run duration comes from distance and speed, for example 20 units at runSpeed 5 takes 4
        // s.
        totalTime = Vector3.Distance(start, end) / runSpeed;

        power = GameConfig.GetAttackPower(EnemyManager.enemyLevel);
        maxHp = GameConfig.GetMaxHitpoint(EnemyManager.enemyLevel);
        curHp = maxHp;

        showAnimation = true;
        isDead = false;
        isDelayMode = false;
        GameConfig.gameInterface.ResetBlood(blood, maxHp, EnemyManager.enemyLevel);

        // The optional intro clip plays first with the run clip queued behind it; MoveLogic only
        // moves the enemy while the run clip is playing.
        if (isAction && !actionName.Equals(""))
        {
            ani.Play(actionName);
            ani.PlayQueued(runName);
        }
        else
        {
            ani.Play(runName);
        }
        // Undoes the speed 0 that an earlier delay phase may have left on the attack clip.
        ani[attackName].speed = 1;
    }

    /// Random
    private Vector3 RandomPosition()
    {
        Bounds bounds = Player.self.bossTarget.GetComponent<Collider>().bounds;
        // 高度不变
        float y = trans.position.y;
        float x;
        float z;

        // On the axis the player faces, the point goes 40 units past the edge of the boss target's
        // bounds on the facing side, and on other axes it is random inside the bounds; for example
        // center.x 100, extents.x 10 and the player facing right give x = 150.
        bool isXSameDirection = CheckSameDirection(Vector3.right);

        if (isXSameDirection)
        {
            int direction = Player.self.transform.forward == Vector3.right ? 1 : -1;
            x = bounds.center.x + (bounds.extents.x + 40) * direction;
        }
        else
        {
            x = Random.Range(bounds.center.x - bounds.extents.x, bounds.center.x + bounds.extents.x);
        }

        bool isZSameDirection = CheckSameDirection(Vector3.forward);

        if (isZSameDirection)
        {
            int direcion = Player.self.transform.forward == Vector3.forward ? 1 : -1;
            z = bounds.center.z + (bounds.extents.z + 40) * direcion;
        }
        else
        {
            z = Random.Range(bounds.center.z - bounds.extents.z, bounds.center.z + bounds.extents.z);
        }

        return new Vector3(x, y, z);
    }

    /// 随机方向是否于英雄朝向相同 
    private bool CheckSameDirection(Vector3 direction)
    {
        // True only when the player's forward equals the axis or its opposite, so a diagonal
        // facing makes both axes random.
        return Player.self.transform.forward == -direction ||
               Player.self.transform.forward == direction;
    }

    /// 小兵受击 
    /// isLeft 是否左侧受击
    /// (x, y) 血条坐标
    public void OnHurt(bool isLeft, float x, float y, Vector3 hitPoint)
    {
        // Hits on an enemy already at zero or less health are ignored.
        if (curHp > 0)
        {
            // Damage is the role's attack plus 0 to 9, plus the attack wing value, times 1.5 when
            // double attack is active, then truncated: 100 + 5 = 105 becomes 157.
            int damage = GameConfig.gameInterface.GetRoleCurrentAttack(-1);
            damage += Random.Range(0, 10);   /// 模拟伤害浮动
            //是否使用攻击力翅膀
            if (Player.self.wingControl.CheckWingType(WingType.WING_ATTACK))
            {
                damage += (int)Player.self.wingControl.GetWingValue();
            }
            //是否使用双倍攻击道具
            if (ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_DOUBLEATTACK))
            {
                damage = (int)(damage * 1.5f);
            }
            curHp -= damage;
            Player.self.modelControl.HitSound();
            GameConfig.CreateBloodEffect(hitPoint);
            GameConfig.ShowLostLifeUI(new Vector3(x, y, 0), damage);

            if (curHp > 0)
            {
                string aniName = isLeft ? leftHurtName : rightHurtName;

                if (ani.IsPlaying(aniName))
                {
                    // Stopping first makes a repeated hurt clip restart from its beginning.
                    ani.Stop();
                }

                ani.Play(aniName);

                /// 减少血量
                GameConfig.gameInterface.SetBloodValue(blood, GameConfig.gameInterface.GetBloodValue(blood) - damage);
            }
            else
            {
                isDead = true;
                GameConfig.gameInterface.SetBloodValue(blood, 0);
                // Either dead clip is picked with equal chance, and its length sets how long
                // EnemyDeadLogic waits before hiding the enemy.
                string aniName = Random.Range(0, 2) == 0 ? dead1Name : dead2Name;
                ani.Play(aniName);
                totalDeadTime = ani[aniName].length;
                curDeadTime = 0f;
                normalAttack.SetActive(false);
            }
        }
    }

    /// 超级技能被打死
    public void PlayDeadAsSuperSkill()
    {
        // The guard keeps a second super skill hit from restarting the death.
        if (!isDead)
        {
            isDead = true;
            /// 设置血量为0
            GameConfig.gameInterface.SetBloodValue(blood, 0);
            string aniName = Random.Range(0, 2) == 0 ? dead1Name : dead2Name;
            ani.Play(aniName);
            totalDeadTime = ani[aniName].length;
            curDeadTime = 0f;
            normalAttack.SetActive(false);
        }
    }

    /// 攻击玩家 
    private void AttackPlayer()
    {
        if (Player.self.attribute.CurHp > 0)
        {
            Player.self.OnHurt(power);
        }

        // Player death is checked after the hit, so a hit that brings health to exactly zero calls
        // Dead.
        if (Player.self.attribute.CurHp == 0)
        {
            Player.self.Dead(true);
        }
    }
}
