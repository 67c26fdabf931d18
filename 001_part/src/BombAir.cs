/*
 * Drives a pooled falling bomb. OnCreate sets its drop height and lane. Update then moves it
 * forward, down under constant acceleration and sideways toward the lane over totalTime. After
 * landing, SetBombDead fires once the bomb is within bombDis ahead of the player; the object is
 * pooled after its longest particle has played. A pause halts it, and a restart or
 * GameConfig.IsMissPlayer pools it at once.
 */
using UnityEngine;

[System.Serializable]
public class BombRange
{
    public SideIntValue range;                              //区域
    public int[] roadIndex;
}

public class BombAir : MonoBehaviour
{
    public float moveSpeed = 0;                              //炸弹的横向速度
    public float totalTime = 0;                              //炸弹运动的时间
    public float bombDis = 20;                               //玩家和炸弹的交点
    public GameObject model;
    public GameObject trigger;
    public GameObject deadEffect;

    private Transform trans;
    private float fallHeight;
    private bool isDead;                                    //是否死亡
    private float deadTime;                                 //死亡展示的时间
    private float curTime;                                 //当前时间
    private float startSpeed;                               //反向加速度
    private float gravity;                                  //重力
    private int roadIndex;                                  //移动到指定的道路上
    private AudioSource deadSound;                              //死亡的声音
    private bool isLostEffect;

    void Awake()
    {
        trans = transform;
        GameObject sound = GameObject.Find("Music/sound_bomb");
        if (sound != null)
        {
            deadSound = sound.GetComponent<AudioSource>();
        }
    }

    void Update()
    {
        if (GameConfig.IsGamePause())
            return;

        //如果已经超过的玩家的坐标或者玩家已经重新启动
        if (GameConfig.IsMissPlayer(trans.position) || Player.self.isRestart)
        {
            ObjectPool.self.addObject(this.gameObject);
            return;
        }

        if (isDead)
        {
            if (curTime < deadTime)
            {
                curTime += Time.deltaTime;
            }
            else
            {
                ObjectPool.self.addObject(this.gameObject);
            }
        }
        else
        {
            if (curTime < totalTime)
            {
                // Clamps the last step so motion ends exactly at totalTime; with totalTime 1,
                // curTime 0.98 and deltaTime 0.05, it moves for only 0.02.
                float curdiss = (curTime + Time.deltaTime <= totalTime ? Time.deltaTime : totalTime - curTime);
                // Drop for this step is v·t + g·t²/2, so the drops over totalTime add up to
                // fallHeight.
                float dissY = startSpeed * curdiss + gravity * Mathf.Pow(curdiss, 2) / 2;
                startSpeed += gravity * curdiss;
                // Each road index away from 1 shifts the bomb one shiftDistance right (above 1) or
                // left (below 1), spread evenly over totalTime.
                trans.position += trans.forward * curdiss * moveSpeed - trans.up * dissY + trans.right * (roadIndex - 1) * Mathf.Abs(Player.self.shiftDistance) * curdiss / totalTime;
                this.curTime += Time.deltaTime;
            }
            else
            {
                // The dot product gives the distance ahead along the player's forward, so a bomb
                // behind the player (negative) also explodes.
                if (Vector3.Dot(Player.self.transform.forward, this.trans.position - Player.self.transform.position) <= bombDis)
                {
                    SetBombDead();
                }
            }
        }
    }

    /// <summary>
    /// BombAir is created
    /// </summary>
    public void OnCreate(float height, int roadIndex)
    {
        startSpeed = 0;
        curTime = 0;
        fallHeight = height;
        this.roadIndex = roadIndex;
        isDead = false;
        isLostEffect = false;
        deadEffect.SetActive(false);
        trigger.SetActive(true);
        model.SetActive(true);
        // Chosen so height = g·t²/2 from rest; for example, height 10 with totalTime 2 gives
        // gravity 5.
        gravity = 2 * height / Mathf.Pow(totalTime, 2);
    }

    public void SetBombDead()
    {
        if (!isDead)
        {
            isDead = true;
            model.SetActive(false);
            PlayDeadEffect();
            if (GameConfig.gameInterface.IsOpenMusic() && deadSound != null)
            {
                deadSound.Play();
            }
        }
    }

    void PlayDeadEffect()
    {
        // Update waits out this longest particle duration, counting again from a curTime of 0.
        deadTime = 0;
        curTime = 0;
        deadEffect.SetActive(true);
        ParticleSystem[] particles = deadEffect.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            if (particles[i] != null)
            {
                if (particles[i].isPlaying)
                {
                    particles[i].Stop();
                    particles[i].Clear();
                }
                particles[i].Play();
                deadTime = Mathf.Max(deadTime, particles[i].duration);
            }
        }
    }

    public bool IsLostEffect
    {
        get
        {
            return isLostEffect;
        }
        set
        {
            isLostEffect = value;
        }
    }
}
