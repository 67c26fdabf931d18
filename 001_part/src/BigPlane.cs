/*
 * Moves a pooled plane forward every physics step at its own base speed plus the player's current
 * speed, so it keeps pace in any movement mode. Once its lead over the player reaches maxDistance,
 * it drops one wave of air bombs per interval of distance travelled, taking waves from the array
 * given to SetBombRange. After the last wave it switches to exitSpeed and returns to the pool at
 * 1500 units ahead, or at once if the player restarts. SetBombRange must be called before the
 * first physics step, and OnEnable resets the wave state for reuse.
 */
using UnityEngine;
using System;

public class BigPlane : MonoBehaviour
{
    public float moveSpeed;

    //退出时的速度
    public float exitSpeed;

    //最大距离
    public float maxDistance;

    //创建间隔
    public float interval;

    public float height;

    private BombRange[] bombRange;

    private Transform trans;

    /// <summary>
    /// False until the lead first reaches maxDistance; after that, waves drop and the 1500-unit
    /// pool check runs.
    /// </summary>
    private bool isCreate;

    private int bombIndex = 0;

    /// <summary>
    /// Vector3.zero marks that no wave has dropped yet, so the first wave drops at once.
    /// </summary>
    private Vector3 prePosition = Vector3.zero;

    private float curSpeed = 0.0f;

    void Awake()
    {
        trans = transform;
    }

    void FixedUpdate()
    {
        if (GameConfig.IsGamePause()) { return; }
        if (Player.self.isRestart)
        {
            ObjectPool.self.addObject(gameObject);
            return;
        }

        // All waves are dropped, so the exit speed replaces the base speed in the same three-way
        // player-mode choice.
        if (bombIndex == bombRange.Length)
        {
            //当达到最大创建数的时候，它自己的速度就是驱逐速度
            if (ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED))
            {
                curSpeed = exitSpeed + Player.self.playerSpeed;
            }
            else if (Player.self.wingControl.CheckWingType(WingType.WING_RUSH))
            {
                curSpeed = exitSpeed + Player.self.wingControl.rushSpeed;
            }
            else
            {
                curSpeed = exitSpeed + Player.self.GetMoveSpeed() * (Player.self.playTime + (Player.self.speedMultiple - 1.0f));
            }
        }
        else
        {
            //未达到最大创建数的时候，它自己的速度就是飞机速度
            if (ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED))
            {
                curSpeed = moveSpeed + Player.self.playerSpeed;
            }
            else if (Player.self.wingControl.CheckWingType(WingType.WING_RUSH))
            {
                curSpeed = moveSpeed + Player.self.wingControl.rushSpeed;
            }
            else
            {
                // Example: moveSpeed 10, GetMoveSpeed 2, playTime 3, speedMultiple 1.5 gives 10 +
                // 2 * (3 + 0.5) = 17.
                curSpeed = moveSpeed + Player.self.GetMoveSpeed() * (Player.self.playTime + (Player.self.speedMultiple - 1.0f));
            }
        }

        trans.position += trans.forward * Time.deltaTime * curSpeed;
        
        if(!isCreate)
        {
            // The dot product measures the lead only along the player's facing, so sideways offset
            // is ignored.
            if (Vector3.Dot(Player.self.transform.forward, (trans.position - Player.self.transform.position)) >= maxDistance)
            {
                isCreate = true;
            }            
        }
        else
        {
            if(Vector3.Dot(Player.self.transform.forward, (trans.position - Player.self.transform.position)) >= 1500.0f)
            {
                ObjectPool.self.addObject(gameObject);
            }
            else
            {
                CreateBombLogic();
            }                        
        }
                
    }

    //创建炸弹逻辑
    private void CreateBombLogic()
    {
        if(bombIndex < bombRange.Length)
        {
            // Spacing between waves is world distance moved, not time.
            if (prePosition == Vector3.zero || Vector3.Distance(trans.position, prePosition) >= interval)
            {
                prePosition = trans.position;
                BombRange range = bombRange[bombIndex++];
                //随机出创建炸弹的数量
                int count = UnityEngine.Random.Range(range.range.min, range.range.max);
                                
                int[] road = null;

                //如果 长度为0 ,那么就选择 随机索引
                if (range.roadIndex.Length == 0)
                {
                    road = GameConfig.GetRandomArray(3);
                }
                else
                {
                    // Preset lanes must hold at least count entries, because each bomb indexes
                    // one.
                    if (count > range.roadIndex.Length) { throw new IndexOutOfRangeException("Create bomb error!"); }
                    road = range.roadIndex;
                }

                for(int i = 0; i < count; ++i)
                {
                    GameObject item = ObjectPool.self.getObject("Bomb_Air");
                    item.transform.position = trans.position;
                    item.transform.rotation = trans.rotation;
                    item.SetActive(true);
                    BombAir air =item.GetComponent<BombAir>();
                    // Bomb i takes lane entry i, so bombs in one wave use different entries.
                    air.OnCreate(height, road[i]);
                }
            }
        }
    }

    public void SetBombRange(BombRange[] bombRange)
    {
        this.bombRange = bombRange;
    }

    void OnEnable()
    {
        isCreate = false;
        bombIndex = 0;
        prePosition = Vector3.zero;
    }
}
