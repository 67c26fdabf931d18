/*
 * Flies a pooled plane up from a start point and then straight at a random point near the player's
 * boss target. It hurts the player on contact and returns itself to the object pool once it leaves
 * the screen or its death effect ends. SetStartPosition starts each flight, and FixedUpdate moves
 * the plane in two stages, rising and then flying forward, pausing while the player's super skill
 * is active. Dead and Invisible share the moveToPlayer flag, and Invisible decrements the
 * StoneBoss planeCount once per flight.
 */
using UnityEngine;

public class SmallPlane : MonoBehaviour
{
    public string flyUpName;
    public string flyForwardName;

    public Animation ani;

    public GameObject collider;

    public float flyHeight;
    public float totalTime;
    public float attackTime;

    public StoneBoss stoneBoss;

    public GameObject deadEffect;
    private Transform trans;
    private Renderer[] renderers;

    /// 移动到玩家
    private bool moveToPlayer;
    /// 飞机是否打败
    private bool isDead;

    private float curTime;

    /// <summary>
    /// 0 while rising, 1 while flying toward endPosition.
    /// </summary>
    private float flyState;
    private float flyUpTime;
    private Vector3 startPosition;
    private Vector3 endPosition;
    private float flySpeed;

    private float deadTime;
    private float curDeadTime;

    private float curTotalTime;

    private void Awake()
    {
        trans = transform;

        renderers = GetComponentsInChildren<Renderer>();
        flyUpTime = ani[flyUpName].length;
    }

    private void FixedUpdate()
    {
        if (isDead)
        {
            if (curDeadTime < deadTime)
            {
                curDeadTime += Time.deltaTime;
            }
            else
            {
                Invisible();
            }
        }
        else if (moveToPlayer && Player.self.superSkillStatus == 0)
        {
            if (flyState == 0)
            {
                if (curTime < flyUpTime)
                {
                    // The rise is linear over the fly-up clip's length: with flyHeight 10 and a 2
                    // s clip, the plane is 5 units up after 1 s. Inside FixedUpdate,
                    // Time.deltaTime returns the fixed step.
                    trans.position = startPosition + Vector3.up * curTime * flyHeight / flyUpTime;
                    curTime += Time.deltaTime;
                }
                else
                {
                    trans.position = startPosition + Vector3.up * flyHeight;
                    // Forward points away from the target and flySpeed is negative, so moving
                    // along forward times flySpeed heads toward endPosition; the speed is distance
                    // over curTotalTime, so 60 units over 3 s gives 20 per second.
                    trans.forward = -(endPosition - trans.position).normalized;
                    Vector3 dist = (endPosition - trans.position) / curTotalTime;
                    flySpeed = -Vector3.Magnitude(dist);
                    // Forward flight is measured from the top of the rise.
                    startPosition = trans.position;
                    flyState = 1;
                    curTime = 0;

                    ani.Play(flyForwardName);
                }
            }
            else
            {
                curTime += Time.deltaTime;

                // The hit collider only turns on attackTime seconds into the forward stage.
                if (curTime >= attackTime && !collider.activeSelf)
                {
                    collider.SetActive(true);
                }

                trans.position = startPosition + trans.forward * curTime * flySpeed;

                // Leaving the screen returns the plane to the pool only once its collider is
                // active, so a plane that starts out of view keeps flying.
                if (!CheckRenderersVisible() && collider.activeSelf)
                {
                    Invisible();
                }
            }
        }
    }

    /// 设置飞机的起始移动坐标 
    public void SetStartPosition(Vector3 startPosition, bool isSlowly)
    {
        this.startPosition = startPosition;
        // isSlowly doubles the flight time and so halves the forward speed; it is set before
        // RandomPosition, which reads it.
        curTotalTime = isSlowly ? totalTime * 2 : totalTime;
        endPosition = RandomPosition();
        ani.gameObject.SetActive(true);
        deadEffect.SetActive(false);
        curTime = 0;
        moveToPlayer = true;
        isDead = false;
        flyState = 0;

        ani.Play(flyUpName);
    }

    /// 判断当前free状态
    public bool IsGameObjectFree()
    {
        return !moveToPlayer;
    }

    /// 随机产生目标点 
    private Vector3 RandomPosition()
    {
        // While the stone boss moves, the target is offset along the player's facing axis by
        // curTotalTime times the player's curSpeed over the frame time, for example 2 × 0.5 / 0.02
        // = 50; otherwise it sits at the bounds' center on that axis. Other axes and the height
        // are random inside the boss target's bounds.
        float movementDependence = stoneBoss.isMove ? (curTotalTime * Player.self.curSpeed / Time.deltaTime) : 0;
        Bounds bounds = Player.self.bossTarget.GetComponent<Collider>().bounds;
        /// 炸弹飞的高度与boss一致
        float y = Random.Range(bounds.center.y - bounds.extents.y, bounds.center.y + bounds.extents.y);
        float x;
        float z;
        bool isXSameDirection = CheckSameDirection(Vector3.right);

        if (isXSameDirection)
        {
            int direction = Player.self.transform.forward == Vector3.right ? 1 : -1;
            x = bounds.center.x + movementDependence * direction;
        }
        else
        {
            x = Random.Range(bounds.center.x - bounds.extents.x, bounds.center.x + bounds.extents.x);
        }

        bool isZSameDirection = CheckSameDirection(Vector3.forward);

        if (isZSameDirection)
        {
            int direcion = Player.self.transform.forward == Vector3.forward ? 1 : -1;
            z = bounds.center.z + movementDependence * direcion;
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
        return Player.self.transform.forward == -direction ||
               Player.self.transform.forward == direction;
    }

    /// 飞机消失
    private void Invisible()
    {
        // The guard makes the pool return and planeCount decrement happen once per flight,
        // whichever of the death timer, off-screen check or player contact comes first.
        if (moveToPlayer)
        {
            moveToPlayer = false;
            ObjectPool.self.addObject(gameObject);
            stoneBoss.planeCount--;
        }
    }

    /// 飞机被打败 
    public void Dead(bool needSound)
    {
        if (!isDead)
        {
            isDead = true;
            collider.SetActive(false);
            // Dead leaves moveToPlayer set, so the death timer in FixedUpdate can still return the
            // plane through Invisible.
            ani.gameObject.SetActive(false);
            deadEffect.SetActive(true);
            PlayParticles();
            curDeadTime = 0;

            if (needSound)
            {
                Player.self.modelControl.HitSound();
                Player.self.attack();
            }
        }
    }

    /// 播放特效
    private void PlayParticles()
    {
        ParticleSystem[] pses = deadEffect.GetComponentsInChildren<ParticleSystem>();
        // The death timer lasts as long as the longest particle system duration.
        deadTime = 0;

        for (int i = 0; i < pses.Length; i++)
        {
            if (pses[i] != null)
            {
                // Stopping and clearing an effect that is still playing restarts it from the
                // beginning for a reused plane.
                if (pses[i].isPlaying)
                {
                    pses[i].Stop();
                    pses[i].Clear();
                }
                pses[i].Play();
                deadTime = Mathf.Max(deadTime, pses[i].duration);
            }
        }
    }

    /// 超级技能爆炸
    public void PlayDeadAsSuperSkill()
    {
        Dead(false);
    }

    /// 判断是否有显示
    private bool CheckRenderersVisible()
    {
        foreach (Renderer renderer in renderers)
        {
            if (renderer != null && renderer.isVisible)
            {
                return true;
            }
        }
        return false;
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Contact only counts while no super skill is active and neither the forest boss nor the
        // stone boss is dead; the plane is pooled before the player takes attack power for the
        // enemy level plus two.
        if (collider.name == "Player" && Player.self.superSkillStatus == 0 && !smoothfollow.self.isForestBossDead && !stoneBoss.CheckDead())
        {
            Invisible();
            if (Player.self.attribute.CurHp > 0)
            {
                int power = GameConfig.GetAttackPower(EnemyManager.enemyLevel + 2);
                Player.self.OnHurt(power);
            }

            if (Player.self.attribute.CurHp == 0)
            {
                Player.self.Dead(true);
            }
        }
    }
}
