/*
 * Runs a two-character battle against a boss. LoadRoleModel stores both role and pet ids,
 * InitObject loads their models, and Update walks each character to its arrival point. A
 * "gamestart" UI event sends the starting blood values and sets stats, then either starts free
 * combat or queues a scripted tutorial. During play Update runs fightEventList one entry at a
 * time: CheckFightEvent starts the head entry, and GetEventFinish removes it so the next one can
 * start. QTE results, skills, finger taps and deaths feed the damage helpers and GameOver, and a
 * camera follower tracks the pair's midpoint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BattlePVEManager:MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake wins; PVECameraFollow reads battlePlayer through
    /// it.
    /// </summary>
    public static BattlePVEManager self;


    /// <summary>
    /// Parallel to PVEIds: slot 0 is the first role (left side, blood event index 1) and slot 1 is
    /// the second (right side, blood event index 2).
    /// </summary>
    public BattlePlayer[] battlePlayer;
    /// <summary>
    /// Update moves battlePlayer[i] toward arrivedPoint[i], so this needs at least as many entries
    /// as PVEIds.
    /// </summary>
    public Transform[] arrivedPoint;
    //控制角色的移动
    float playerMoveSpeed = 100f;
    /// <summary>
    /// Becomes true once every slot has arrived or is empty, and nothing here sets it back, so the
    /// entry walk runs only once for this component.
    /// </summary>
    bool isAllArrived = false;
    public bool isGameStart = false;
    public bool isGameEnd = false;

    //控制事件的执行
    List<BattlePlayerModel> PVEIds;
    /// <summary>
    /// Number of slots holding a real role (id &gt;= 100); PlayersDead decrements it and ends the
    /// battle at zero.
    /// </summary>
    int survivalNum;
    /// <summary>
    /// Queue of named battle steps; only index 0 runs, and it stays at the head until
    /// GetEventFinish removes it.
    /// </summary>
    [SerializeField ]List<string> fightEventList = new List<string>();
    //判断是否被攻击的是谁
    public BossAttackSide attackedRoleSide;
    //角色血量减少五成和七成
    public bool isBloodLessThen70 = false;
    /// <summary>
    /// Each flag lets CheckBossLogic queue its phase skill once per battle; LoadRoleModel clears
    /// all three.
    /// </summary>
    public bool isBloodLessThen50 = false;
    public bool isBloodLessThen25 = false;
    /// <summary>
    /// Tutorial fight bonus: it is added to the team total at game start and replaces a single
    /// role's calculated fight of 0.
    /// </summary>
    int teachPlayerFight = 5000;
    public static int teachBossSkillDemage= 999;
    public static int playerBloodMax = 1000;
  
    /// <summary>
    /// Persisted in PlayerPrefs, with key and value both passed through MD5Code; the getter falls
    /// back to the encoded "false" and parses the decoded text with bool.Parse.
    /// </summary>
    bool isTeachFristEnterPVEUI
    {
        get
        {
            return bool.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("is_Frist_Enter_PVEUI"), MD5Code.Encode("false"))));
        }
        set
        {
            PlayerPrefs.SetString(MD5Code.Encode("is_Frist_Enter_PVEUI"), MD5Code.Encode(value + ""));
        }
    }


    //主角的战斗力
    public float fightTotalValue;


    //Boss血量数
    static List<int> BossBloods = new List<int>() { 100000,150000,200000,250000,300000,350000,400000,450000,500000,1000000 };
    /// <summary>
    /// Stage index into BossBloods, fightMarks and PVERewards, copied from
    /// PVEFigterManager.FigherCount in LoadRoleModel; the first two lists hold ten entries, so it
    /// must stay within 0..9.
    /// </summary>
    public int fightCount;


    //关卡随机匹配战力值
    public List<int> fightMarks = new List<int>() {1500,2000,3000,4500,5500,6500,7500,8500,10000,10000 };

    //普通攻击进行QTE的预设伤害值
    int QTEArrivedDemage = 100;
    /// <summary>
    /// Damage per click that a character takes when a QTE fails; BossNormalAttackFightBack
    /// multiplies it by UIPVEGameRun.qteClickCountMax and uses QTEArrivedDemage when team fight is
    /// above the stage mark.
    /// </summary>
    int QTENotArrivedDemage = 100;

    /// <summary>
    /// Controls whether finger taps land outside the tutorial; CheckFightEvent sets it for each
    /// event type and GetEventFinish sets it back to true.
    /// </summary>
    bool isBossCanFingerHit = false;
    /// <summary>
    /// Copy of the persisted flag, loaded in OnEnable. While it is false the battle runs the
    /// scripted tutorial queue, and GameOver sets it to true both here and in PlayerPrefs.
    /// </summary>
    [SerializeField]
    bool isTeachFristEnterPVE = false;   //是否第一次进入PVE



    /// <summary>
    /// Registers three handlers; OnDestroy removes the same three, so the dispatcher keeps no
    /// handler of a destroyed component.
    /// </summary>
    void Awake()
    {
        self = this;
        GameEventDispatcher.addListener("BossQTEResultEvent", OnQTEResultEvent);//QTE回调
        GameEventDispatcher.addListener("UIAndGameEvent", OnGetPVEUIEvent);  //获取UI点击事件
        GameEventDispatcher.addListener("ArenaAttackEvent", OnPlayerAttackEvent);  //获取玩家技能点击事件

    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("BossQTEResultEvent", OnQTEResultEvent);
        GameEventDispatcher.removeListener("UIAndGameEvent", OnGetPVEUIEvent);
        GameEventDispatcher.removeListener("ArenaAttackEvent", OnPlayerAttackEvent);
    }

    void OnEnable()
    {
        isTeachFristEnterPVE = isTeachFristEnterPVEUI;
    }


    # region 获取事件 QTE，UI，玩家技能被点击

    //QTE回调
    void OnQTEResultEvent(object sender, GameEvent evt)
    {
        // This is a direct cast, so an event of another type on this channel throws
        // InvalidCastException.
        BossQTEResultEvent qTEResultEvent = (BossQTEResultEvent)evt;
        PVEBoss.instance.QTEResultLogic(qTEResultEvent.isSuccess, attackedRoleSide);

        // Only the side the boss attacked gets the real result; the other character is always told
        // the QTE succeeded.
        if (attackedRoleSide == BossAttackSide.左边)
        {
            battlePlayer[0].QTEResultLogic(qTEResultEvent.isSuccess);
            battlePlayer[1].QTEResultLogic(true);
        }
        else if (attackedRoleSide == BossAttackSide.右边)
        {
            battlePlayer[0].QTEResultLogic(true);
            battlePlayer[1].QTEResultLogic(qTEResultEvent.isSuccess);
        }

        // A success damages the boss and a failure damages the attacked character.
        BossNormalAttackFightBack(qTEResultEvent.isSuccess);
    }
    //玩家技能点击
    void OnPlayerAttackEvent(object sender, GameEvent evt)
    {
        ArenaAttackEvent attackEvents = evt as ArenaAttackEvent;
        //倩女突击
        if (attackEvents.eType == EAttackType.其他角色攻击_倩女突击)
        {
            // Each skill deals a fixed percentage of the stage's boss blood after the 0.5 s delay
            // in BossBeSkilledAttack. At stage 0 (100000) the 10% skills deal 10000, the 8% skills
            // 8000 and the 12% skills 12000. Multiplying before dividing keeps these integer
            // results exact.
            StartCoroutine(BossBeSkilledAttack(BossBloods[fightCount] * 10 / 100));
        }//飞叶弑魂
        else if (attackEvents.eType == EAttackType.其他角色攻击_飞叶弑魂)
        {
            StartCoroutine(BossBeSkilledAttack(BossBloods[fightCount] * 10 / 100));
        }//无音战斧
        else if (attackEvents.eType == EAttackType.其他角色攻击_无音战斧)
        {
            StartCoroutine(BossBeSkilledAttack(BossBloods[fightCount] * 8 / 100));
        }//战斧雷霆
        else if (attackEvents.eType == EAttackType.其他角色攻击_战斧雷霆)
        {
            StartCoroutine(BossBeSkilledAttack(BossBloods[fightCount] * 12 / 100));
        }//银狼帅击
        else if (attackEvents.eType == EAttackType.其他角色攻击_银狼帅击)
        {
            StartCoroutine(BossBeSkilledAttack(BossBloods[fightCount] * 8 / 100));
        }//云霄闪步
        else if (attackEvents.eType == EAttackType.其他角色攻击_云霄闪步)
        {
            StartCoroutine(BossBeSkilledAttack(BossBloods[fightCount] * 12 / 100));
        }
    }
    //获取UI点击事件
    void OnGetPVEUIEvent(object sender, GameEvent evt)
    {
        PVEUIEvent uiEvent = (PVEUIEvent)evt;
        // Only "gamestart" is handled here; any other message, such as "gameover", is ignored.
        if (uiEvent.message == "gamestart")
        {
            isGameStart = true;
            //Boss初始血量
            ArenaBloodEvent bossBlood = new ArenaBloodEvent(EArenaData.当前血量, BossBloods[fightCount],false,0);
            GameEventDispatcher.dispatcherEvent(null,bossBlood);
            //角色1的初始循序
            bossBlood = new ArenaBloodEvent(EArenaData.当前血量, playerBloodMax, false, 1);
            GameEventDispatcher.dispatcherEvent(null, bossBlood);
            //角色2的初始顺序
            bossBlood = new ArenaBloodEvent(EArenaData.当前血量, playerBloodMax, false, 2);
            GameEventDispatcher.dispatcherEvent(null, bossBlood);

            //Boss伤害和血量的绑定

            SetBossInitDate();

            // SetPlayerInitDate reads isTeachFristEnterPVE to decide whether a zero fight falls
            // back to teachPlayerFight.
            SetPlayerInitDate();

            //首次进入PVE时，角色并不会发动移动
            if (isTeachFristEnterPVE)
            {
                // Outside the tutorial, both roles and the boss start their own attack loops right
                // away.
                RolesStart();

                BossStart();
            }
            else
            {
                // In the tutorial the queue drives a fixed sequence instead, and the team fight
                // gets the bonus: a calculated total of 1200 becomes 6200.
                FristEnterPVELogic();
                fightTotalValue = teachPlayerFight + GetTotalFight();
            }
        }
    }

    #endregion

    #region 加载角色，不定规则的事件加入







    /// <summary>
    /// 初始化关卡所需数值，加载角色模型资源
    /// </summary>
    /// <param name="player1Id"></param>
    /// <param name="player2Id"></param>
    public Coroutine LoadRoleModel(int player1Id, int pet1Id, int player2Id, int pet2Id)
    {
        //血量变化数值
        isBloodLessThen70 = false;
        isBloodLessThen50 = false;
        isBloodLessThen25 = false;
        // Resets the phase flags, takes the stage, stores both ids and counts real roles; an id
        // below 100 marks an empty slot.
        fightCount = PVEFigterManager.FigherCount;


        //boss状态初始化
        PVEBoss.instance.SetAngryState();

        // Rebuilt on every load with exactly two entries, which GetTotalFight depends on.
        BattlePVEManager.self.PVEIds = new List<BattlePlayerModel>();
        BattlePlayerModel id1 = new BattlePlayerModel();
        id1.id = player1Id;
        id1.petId = pet1Id;
        PVEIds.Add( id1 );
        BattlePlayerModel id2 = new BattlePlayerModel();
        id2.id = player2Id;
        id2.petId = pet2Id;
        PVEIds.Add(id2);
        //战斗力
        fightTotalValue = GetTotalFight();

        BattlePVEManager.self.survivalNum = 0;
        // For example, ids 105 and 0 give survivalNum 1, so the first death ends the battle.
        if (player1Id >= 100) survivalNum++;
        if (player2Id >= 100) survivalNum++;
        

        // The caller can yield on the returned Coroutine to wait until the models are loaded and
        // the walk has started.
        return StartCoroutine(InitObject());
    }

    /// <summary>
    /// For each real slot, loads the role prefab and, for pet ids 31 and up, the pet prefab with a
    /// "fazhen2" instance parented to it. Empty slots have their BattlePlayer deactivated. It then
    /// unloads unused assets, forces a GC, notifies the game interface and calls OnStart.
    /// </summary>
    IEnumerator InitObject()
    {

 

        for (int i = 0;i < PVEIds.Count;i++)
        {
            RoleModelItem extra = null;
            GameObject roleResource = null;
            GameObject petResource = null;
            if (PVEIds[i].id >= 100)
            {
                extra = RoleModelManager.instance.loadRoleModel(PVEIds[i].id, true, false);
                roleResource = extra.prefab;
                if (PVEIds[i].petId >= 31)
                {
                    petResource = PetModelManager.SharedPetModelManager().getPetGameShownModel(PVEIds[i].petId, false).gamePrefab;
                    GameObject chufazhen = Resources.Load("fazhen2", typeof(GameObject)) as GameObject;
                    chufazhen = Instantiate(chufazhen) as GameObject;
                    chufazhen.transform.parent = petResource.transform;
                }
                battlePlayer[i].roleId = PVEIds[i].id;
                battlePlayer[i].SetModelControl(roleResource.transform, extra.extraData, petResource);
                battlePlayer[i].SetModelWing();


            }
            else
            {
                battlePlayer[i].gameObject.SetActive(false);
            }
        }


        // Waiting for the unload to finish before collecting lets the assets it released be
        // reclaimed.
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();
        GameConfig.gameInterface.AfterLoadingEvent();

        OnStart();
    }


    /// <summary>
    /// Starts the run animations for the walk in Update and opens the battle UI; isGameStart stays
    /// false until a "gamestart" UI event arrives.
    /// </summary>
    void OnStart()
    {
        //两个角色播放跑步，宠物播放跑步

        for (int i=0;i < PVEIds.Count;i++)
        {
            if (battlePlayer[i].roleId >= 100)
            {
                battlePlayer[i].modelControl.playRun();
                if (battlePlayer[i].petControl!=null) {
                    battlePlayer[i].petControl.PlayRun();
                    }
            }
        }

        //打开游戏UI
        UIPVEGameRun.Show();
    }

    #endregion


    #region 首次进入PVE恢复游戏（改变角色的技能，角色的动画，怪物的循环攻击时间）
    #region 关卡相关属性设置
    /// <summary>
    /// 初始化boss属性数值
    /// </summary>
    void SetBossInitDate()
    {
        // Boss stats come only from the stage blood value, for example 150000 at stage 1.
        PVEBoss.instance.SetNormalDate(BossBloods[fightCount]);
    }
    /// <summary>
    /// 初始化角色属性数值
    /// </summary>
    void SetPlayerInitDate()
    {
        for (int i = 0; i < PVEIds.Count; i++)
        {
            

            if (PVEIds[i].id >= 100)
            {
                // Passing -1 for the second role and pet gives this role's fight on its own.
                int playerFight = (int)PVEFigterManager.CalcPVEFighter(PVEIds[i].id, PVEIds[i].petId, -1, -1);
                // The fallback to teachPlayerFight (5000) happens only in the tutorial.
                if (playerFight == 0 && !isTeachFristEnterPVE) playerFight = teachPlayerFight;
                battlePlayer[i].SetNormalDate(playerFight);
            }
        }

    }
    #endregion
    #region 可以进行角色的攻击逻辑
    void RolesStart()
    {
        //初始基础战力值攻击逻辑开始


        for (int i=0;i < PVEIds.Count;i++)
        {
            if (PVEIds[i].id >= 100)
            {
                battlePlayer[i].AttackLogicStart();
            }
        }
    }
    #endregion
    #region Boss可以开始攻击

    void BossStart()
    {
        PVEBoss.instance.AttackLogicStart();
        // Turns the finger collider on so taps can reach the boss; FristEnterPVELogic turns it off
        // for the tutorial.
        PVEBoss.instance.SetFingerCollider(true);
    }
    #endregion

    #region 第一次进入PVE教学

    /// <summary>
    /// Queues the tutorial order: each role's attack, one boss attack, then the taught skill.
    /// CheckFightEvent plays them in turn as GetEventFinish removes each one.
    /// </summary>
    void FristEnterPVELogic()
    {
        fightEventList.Add("Player0");
        fightEventList.Add("Player1");
        fightEventList.Add("BossAttack");
        fightEventList.Add("BossTeachSkill");
        PVEBoss.instance.SetFingerCollider(false);
    }

    #endregion
    #endregion

    #region 第一次进入PVE角色不进行攻击，更换人物刷新怪物血量和战斗力事件
    /// <summary>
    /// Swaps only the pet of the slot found for roleId, then recomputes team fight. An unmatched
    /// roleId lands on slot 0, because backIndexOfRole returns 0 when nothing matches.
    /// </summary>
    public void UpdateAllIds(int roleId, int petId)
    {
        int indexOfIds = backIndexOfRole(roleId);

        PVEIds[indexOfIds].petId = petId;

        fightTotalValue = GetTotalFight();


    }



    /// <summary>
    /// Always combines slots 0 and 1, so PVEIds must hold two entries, as LoadRoleModel builds it.
    /// </summary>
    int GetTotalFight()
    {
        int index = 0;
        return (int)PVEFigterManager.CalcPVEFighter(PVEIds[index].id, PVEIds[index].petId, PVEIds[index+1].id, PVEIds[index+1].petId);
    }
   #endregion
    #region 界面武器改变
    public void SetPlayersWeapon(int arrayIndex, int weaponId)
    {
        // Team fight is recomputed from PVEIds; the weaponId itself goes only to the model in slot
        // arrayIndex.
        fightTotalValue = GetTotalFight();
        battlePlayer[arrayIndex].modelControl.SetWeaponId(weaponId, false);
    }
    #endregion
    #region QTE播放
    /// <summary>
    /// Applies the speed to the current clip of each active character, finding the clip by name
    /// through curAniState.
    /// </summary>
    public void PlayQTE(float speed)
    {
        //为角色坐骑等单元动画设置速度

        for (int i=0;i< battlePlayer.Length;i++)
        {
            if (battlePlayer[i].gameObject.activeInHierarchy)
            {
                ModelControl unitControl  =battlePlayer[i].modelControl;
                unitControl.SetPlayQteSpeed(unitControl.curAniState.clip.name, speed);
            }
        }
       
    }
    /// <summary>
    /// Filters slots by roleId rather than by active state.
    /// </summary>
    public void StopQtePlayer()
    {
        for (int i =0;i < battlePlayer.Length;i++)
        {
            if (battlePlayer[i].roleId >= 100)
            {
                battlePlayer[i].modelControl.PauseAnimation();
            }
        }
    }
    #endregion
    #region 角色死，游戏结束
    /// <summary>
    /// 角色挂掉
    /// </summary>
    public void PlayersDead()
    {

        // Called once per character death; at zero, the boss's GameOver(false) supplies the delay
        // handed to GameOver.
        survivalNum--;
        if (survivalNum <= 0)
        {
            GameOver(false,PVEBoss.instance.GameOver(false));
        }
       

    }
    /// <summary>
    /// Boss挂掉，游戏结束
    /// </summary>
    public void BossDead()
    {
        
        // PVEBoss.instance.GameOver(true) returns the extra wait before settlement.
        GameOver(true, PVEBoss.instance.GameOver(true));
    }
    /// <summary>
    /// 游戏晓胜负
    /// </summary>
    bool isPlayerWin;

    public bool isWin { get { return isPlayerWin; } }
    /// <summary>
    /// 游戏结束弹出奖励界面
    /// </summary>
    /// <param name="isPlayerWin"></param>
    public void GameOver(bool isPlayerWin,float time)
    {
        GameEventDispatcher.dispatcherEvent("UIAndGameEvent", new PVEUIEvent("gameover"));
        //闯关成功后，提示的当前的关卡
        if (isPlayerWin && isTeachFristEnterPVE && PVEFigterManager.FigherCount < fightMarks.Count-1) {
      
            // The stage advances only on a win outside the tutorial and only below index 9, the
            // last index of fightMarks. Winning stage 3 moves to 4, and Account then pays
            // PVERewards[4].
            PVEFigterManager.FigherCount++;
        }
        // For example, a boss delay of 2 s gives 5.5 s before Account runs.
        time = time + finishDelayTime;
        this.isPlayerWin = isPlayerWin;
        isGameEnd = true;

        // Set on any result, win or loss, in memory and in PlayerPrefs, so the next battle skips
        // the tutorial.
        isTeachFristEnterPVE = true;//用于存储当前是否游戏通关过，
        isTeachFristEnterPVEUI = true;
        StartCoroutine(Account(time));
        
    }


    float finishDelayTime = 3.5f;
    /// <summary>
    /// Each PVERewards entry is a comma-separated list of id_count pairs; a pair such as "7_3"
    /// becomes ItemManager.AddItem(7, 3). The unsplit string is also passed to the result screen.
    /// </summary>
    IEnumerator Account(float time)
    {
        yield return new WaitForSeconds(time);

        string rewardItem = "";
        if (isPlayerWin)
        {
            // Uses the already advanced FigherCount, which can reach 9; PVERewards has eleven
            // entries, so the index stays in range.
            rewardItem = PVERewards[PVEFigterManager.FigherCount];
            string[] perItemStrings = PVERewards[PVEFigterManager.FigherCount].Split(',');
            for (int i = 0; i < perItemStrings.Length; i++)
            {
                string[] id_nums =perItemStrings[i].Split('_');
                ItemManager.instance.AddItem(int.Parse(id_nums[0]),int.Parse(id_nums[1]));
            }
        }
    
        GameDataManager.setVal(G_DataType.THRONE_KINGSHILETIMES,-10);
        //战力
        if (isPlayerWin)
        {
            // Stores s_fighting × boss maxHp / 10000 plus a random 0..99; fight 3000 with 100000
            // hp gives 30000 + r. The int Random.Range excludes 100.
            GameDataManager.setVal(G_DataType.EC_USER_FC,(int)(UIPVESelect.s_fighting* PVEBoss.instance.maxHp* 0.0001+ UnityEngine.Random.Range(0, 100)));
        }
        else
        {
                  GameDataManager.setVal(G_DataType.EC_USER_FC,0);
        }
        //结算界面
        if (isPlayerWin)
        {
            // A win shows the account screen and a loss the gift push screen; both get the reward
            // text, which is empty on a loss.
            UIPVEFightAccount.Show(isPlayerWin, rewardItem);
         
        }
        else
            UIPVEGiftPush.Show(isPlayerWin, rewardItem);
        
    }

    //PVE奖励
    string[] PVERewards = new string[] { "2_2000,1000_1,1100_1", "1_10,2_2000,1002_1,3_1", "1_10,2_2000,1000_1,1002_1", "1_30,2_2000,1000_2,1002_2", "1_10,2_2000,1000_3,3_3", "1_10,2_2000,1000_3,1002_3", "1_20,2_3000,1000_4,1002_4,3_8", "2_3000,3_4,1000_4,31_1", "1_50,2_3000,1002_5,1000_5,1116_1", "1_50,2_4000,1002_5,3_5","2_5000,1_30,1002_3,3_3,1000_3" };
    #endregion
    #region Update控制事件的执行逻辑
    /// <summary>
    /// Runs in two phases: the entry walk until isAllArrived, then, after "gamestart", the event
    /// queue each frame, plus boss phase checks outside the tutorial, until isGameEnd.
    /// </summary>
    void Update()
    {
        if (PVEIds != null&&!isAllArrived)
        {
            //初始角色进场
            int arrivedCount = 0;
    
            for (int i = 0; i < PVEIds.Count; i++)
            {
                if (PVEIds[i].id >= 100)
                {
                    // MoveTowards moves at most playerMoveSpeed × deltaTime per frame in local
                    // space; the next line adds a world-forward push of the same size.
                    battlePlayer[i].transform.localPosition = Vector3.MoveTowards(battlePlayer[i].transform.localPosition, arrivedPoint[i].localPosition, playerMoveSpeed * Time.deltaTime);
                    battlePlayer[i].transform.position += Vector3.forward * playerMoveSpeed * Time.deltaTime;
                    // Arrival is tested only along world forward. Once the point is level with or
                    // behind the character, the slot counts as arrived and is snapped to it, which
                    // also undoes any overshoot from the push.
                    if (Vector3.Dot(Vector3.forward, arrivedPoint[i].position - battlePlayer[i].transform.position) <= 0)
                    {
                        arrivedCount++;
                        battlePlayer[i].modelControl.PlayStand();

                        if (battlePlayer[i].petControl != null)
                        {
                            battlePlayer[i].petControl.PlayRun();
                        }
                        battlePlayer[i].transform.position = arrivedPoint[i].position;


                    }
                }else
                {
                    // Empty slots count as arrived, so a team with one role can still finish the
                    // walk.
                    arrivedCount++;
                }
            }
            // Every slot must count in the same frame; snapped slots pass the test again each
            // frame, so this holds once the last one arrives.
            if (arrivedCount == PVEIds.Count)
            {
                isAllArrived = true;

                
            }

        }
        // Nothing below this, including the pause check, runs before "gamestart".
        if(!isGameStart)
            return;

        if (!isGameEnd)
        {
            
            CheckFightEvent();

           

           
            if (isTeachFristEnterPVE)
            {
                CheckBossLogic();
                
            }
        }
        

        // Time.timeScale is set from the UI pause state every frame, so any value set elsewhere is
        // overwritten once the game has started.
        if (LTUIInterface.instance.getGamePauseState())
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }

    }



    #region 事件部分
        //检测事件列表
        void CheckFightEvent()
        {

            // Starts the head entry once and sets isListEventActive; it cannot start again until
            // GetEventFinish clears the flag. Each case also decides finger hits: allowed on
            // player turns, blocked while the boss acts.
            if (!isListEventActive)
            {
                if (fightEventList.Count > 0)
                {
                isListEventActive = true;
                switch (fightEventList[0])
                {
                    //两个角色的普通攻击
                    case "Player0":
                        isBossCanFingerHit = true;
                        battlePlayer[0].PlayerAttackLogic();
                        break;
                    case "Player1":
                        isBossCanFingerHit = true;
                        battlePlayer[1].PlayerAttackLogic();
                        break;

                    case "BossAttack":
                        isBossCanFingerHit = false;
                        PVEBoss.instance.BossAttackLogic();
                        break;
                    case "BossSkill_70":
                        isBossCanFingerHit = false;
                        // Phase skills pass fixed damage of 300 or 500, or a random 450..599 for
                        // the 25% phase, since the int Random.Range excludes 600.
                        PVEBoss.instance.BossSkillAttackLogic(300);
                        break;
                    case "BossSkill_50":
                        isBossCanFingerHit = false;
                        PVEBoss.instance.BossSkillAttackLogic(500);
                        break;
                    case "BossSkill_25":
                        isBossCanFingerHit = false;
                        PVEBoss.instance.BossSkillAttackLogic(UnityEngine.Random.Range(450,600));
                        break;
                    case "UIUseRoleSkill1":
                        isBossCanFingerHit = true;
                        break;
                    case "UIUseRoleSkill2":
                        isBossCanFingerHit = true;
                        break;
                    case "UIUsePetSkill":
                        isBossCanFingerHit = true;
                        break;
                    //教授技能
                    case "BossTeachSkill":
                        isBossCanFingerHit = false;
                        PVEBoss.instance.TeachSkillLogic();
                        break;
                    // Any other name, such as one inserted through AddEventAtIndex, only allows
                    // finger hits and then waits for GetEventFinish.
                    default:
                        isBossCanFingerHit = true;
                        break;
                }
            }
        }
        }
  
    //测试Boss的阶段性的技能
        void CheckBossLogic()
        {
       

        // Teams above the stage mark get only the 70% skill; weaker teams get the 50% skill and
        // later the 25% one. At stage 0 (100000 blood), strong teams trigger below 70000, weak
        // ones below 50000 and then below 25000. Because of the else-if, at most one skill is
        // queued per frame.
        if (fightTotalValue > fightMarks[fightCount])
        {
            if (PVEBoss.instance.curHp < BossBloods[fightCount] * 0.7f && !isBloodLessThen70)
            {
                isBloodLessThen70 = true;
                fightEventList.Add("BossSkill_70");
            }
        }else
        {
            if (PVEBoss.instance.curHp < BossBloods[fightCount] * 0.50f && !isBloodLessThen50)
            {
                isBloodLessThen50 = true;
                fightEventList.Add("BossSkill_50");
            }else if (PVEBoss.instance.curHp < BossBloods[fightCount] * 0.25f && !isBloodLessThen25)
            {
                isBloodLessThen25 = true;
                fightEventList.Add("BossSkill_25");
            }

        }


    }


    /// <summary>
    /// 此事件来自最后一个角色的下一个事件攻击结束
    /// </summary>
    public void GetEventFinish()
    {
        // Removes the finished head entry. On an empty queue the call only resets both flags, and
        // either way the next entry can then start.
        if (fightEventList.Count >= 1)
        {
            fightEventList.RemoveAt(0);
        }
        isBossCanFingerHit = true;
        isListEventActive = false;
    }

    /// <summary>
    /// 国王独有
    /// </summary>
    /// <returns></returns>
    public int CanInSertEventIndex()
    {
        //只有在第一个，或者第一和第二个之间
        if (fightEventList.Count > 0)
        {
            // Splitting on "Boss" gives two or more parts only when the head name contains it.
            // "Player0" gives one part and returns 1, so the insert lands right after it.
            // "BossAttack" gives ["", "Attack"] and returns -1, and an empty queue returns 0.
            string[] pike = new string[] { "Boss" };
            string[] bo = fightEventList[0].Split(pike, StringSplitOptions.None);
            if (bo.Length < 2)
            {
                return 1;
            }
        }else
        {
            return 0;
        }
        return -1;
    }




    /// <summary>
    /// An index of -1 appends, so CanInSertEventIndex's -1 can be passed straight in; any other
    /// index goes to List.Insert, which throws when it is above Count.
    /// </summary>
    public void AddEventAtIndex(string eve, int index = -1)
    {
        if (index != -1)
        {
            fightEventList.Insert(index, eve);
        }
        else
        {
            fightEventList.Add(eve);
        }
    }



    /// <summary>
    /// Removes every matching entry; i-- rechecks the slot that shifted into place after RemoveAt.
    /// </summary>
    public void RemoveEvent(string eve)
    {
        for (int i = 0; i < fightEventList.Count; i++)
        {
            if (fightEventList[i] == eve)
            {
                fightEventList.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Boss的技能攻击多个对象
    /// </summary>
    public void BossSkillToPlayers(int demage)
    {

  
        // Applies the same damage to every slot whose roleId marks a real role.
        for (int i = 0; i < battlePlayer.Length; i++)
        {
            if (battlePlayer[i].roleId >= 100)
            {
           
                battlePlayer[i].BossSkillAttackLogic(demage);
            }
        }
    }








  


    #endregion




    #endregion
    
    #region 通用方法

    /// <summary>
    /// 找到自己队列的顺序
    /// </summary>
    /// <param name="roleId"></param>
    /// <returns></returns>
    public int backIndexOfRole(int roleId)
    {
        // Returns the first matching slot, or 0 when nothing matches, so a caller cannot tell a
        // miss from slot 0.
        for (int i = 0; i < PVEIds.Count; i++)
        {
            if (PVEIds[i].id == roleId)
            {
                return i;
            }
        }
        return 0;
    }


    /// <summary>
    /// 返回角色数量
    /// </summary>
    /// <returns></returns>
    public int backRoleCount()
    {
        // Counts real roles (id >= 100), whether alive or dead.
        int count = 0;
        for (int i = 0; i < PVEIds.Count; i++)
        {
            if (PVEIds[i].id >= 100)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// 拿到第一个出场的角色ID
    /// </summary>
    /// <returns></returns>
    public int GetFristRoleID()
    {
        // Slot 0's id, which is below 100 when that slot is empty.
        return PVEIds[0].id;
    }
    /// <summary>
    /// 判断队伍中顺序角色是否存活
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public bool BackIsPlayerLivingByIndex(int i)
    {
        // Returns battlePlayer[i].isSelfDead for an index inside the array and true for any index
        // past it.
        if (i < battlePlayer.Length)
        {
           return  battlePlayer[i].isSelfDead;
        }
        return true;

    }

    #endregion

    #region 角色，Boss 被攻击的三大方法
    //Boss被击打后延时显示




    public IEnumerator BossBeSkilledAttack(int demage)
    {
        // WaitForSeconds uses scaled time, so while timeScale is 0 the damage is held back too.
        yield return new WaitForSeconds(0.5f);

        
        PVEBoss.instance.SkillBaseLogic(demage);

    }

    /// <summary>
    /// 玩家手指攻击
    /// </summary>
    /// <param name="hitPoint"></param>
    public void SkillFingerHitBoss(Vector3 hitPoint)
    {

        // In the tutorial taps are always accepted; otherwise they land only while
        // isBossCanFingerHit is true. After the game ends, a tap hides the tutorial finger group
        // and disables the collider instead of dealing damage.
        if (!isBossCanFingerHit&&isTeachFristEnterPVE )
            return;

        if (!isGameEnd)
        {
            PVEBoss.instance.ShowFingerHitEffect(hitPoint);
            PVEMusicManager.instance.PlayEffect(PVEMusicManager.instance.pveFingerHit);
            // Damage is 20–30% of team fight; 5000 fight gives 1000 to 1500.
            PVEBoss.instance.OnFingerHurt((int)(fightTotalValue * UnityEngine.Random.Range(0.2f, 0.3f)));
        }
        else
        {
            PVEBoss.instance.TeachFingerGroup.SetActive(false);
            PVEBoss.instance.SetFingerCollider(false);
        }

    }
    //Boss普通攻击被玩家的角色攻击
    //double   其中选择value的比例值
   public void BossHurtedByNromalAttack(double value)
   {
        //真正的伤害比例值
        value *= BossBloods[fightCount];
        // value is a fraction of stage blood: 0.01 at stage 2 (200000) deals 2000, truncated to
        // int.
        PVEBoss.instance.OnSelfHurt((int)value, false);
        



    }
    //玩家被Boss反击
    public void BossNormalAttackFightBack(bool isBack)
    {
        // On QTE success the boss loses 3–5% of stage blood (strong team) or 2–3% (weaker team)
        // per QTE click: 0.04 × 100000 × 3 clicks = 12000.
        if (isBack)
        {
            int basePerHurt = 0;
          
            if (fightTotalValue > fightMarks[fightCount])
            {
                basePerHurt=(int)(UnityEngine.Random.Range(0.03f, 0.05f) * BossBloods[fightCount] * UIPVEGameRun.qteClickCountMax);
            }else
            {
                basePerHurt = (int)(UnityEngine.Random.Range(0.02f, 0.03f) * BossBloods[fightCount] * UIPVEGameRun.qteClickCountMax);
            }
            PVEBoss.instance.OnSelfHurt(basePerHurt, false);
        }
        else
        {
            // On failure only the attacked side's character is hurt, by the per-click value times
            // the click count: 100 × 3 = 300.
            if (fightTotalValue > fightMarks[fightCount])
            {
                if (attackedRoleSide == BossAttackSide.左边)
                {
                    battlePlayer[0].OnSelfHurt(QTEArrivedDemage* UIPVEGameRun.qteClickCountMax, false);
                }
                else if (attackedRoleSide == BossAttackSide.右边)
                {
                    battlePlayer[1].OnSelfHurt(QTEArrivedDemage* UIPVEGameRun.qteClickCountMax, false);
                }
            }else
            {
                if (attackedRoleSide == BossAttackSide.左边)
                {
                    battlePlayer[0].OnSelfHurt(QTENotArrivedDemage* UIPVEGameRun.qteClickCountMax, false);
                }
                else if (attackedRoleSide == BossAttackSide.右边)
                {
                    battlePlayer[1].OnSelfHurt(QTENotArrivedDemage* UIPVEGameRun.qteClickCountMax, false);
                }
            }
        }

    }

#endregion

    #region 玩家更换角色重战
    /// <summary>
    /// 换角色更新相关数据
    /// </summary>
    public void BuyCallHelpToRelive() {

        // Revives after a loss: recomputes fight, empties the queue, gives each real slot full
        // blood, its weapon, its wing and a standing pose, requeues each role's attack and then a
        // boss attack, and reopens the battle.
        fightTotalValue= GetTotalFight();

        fightEventList.Clear();
        survivalNum = 0;
        for (int i = 0; i < PVEIds.Count; i++)
        {
            if (PVEIds[i].id >= 100)
            {
                survivalNum++;
                ArenaBloodEvent playerBlood = new ArenaBloodEvent(EArenaData.当前血量, playerBloodMax, false, i + 1);
                GameEventDispatcher.dispatcherEvent(null, playerBlood);


                //更换武器
                int val = RoleConfig.getRoleWeaponIndex(PVEIds[i].id);
                battlePlayer[i].modelControl.SetWeaponId(val, false);
                battlePlayer[i].SetModelWing( );


                battlePlayer[i].modelControl.PlayStand();
                battlePlayer[i].isSelfDead = false;
                // Queued as "Player0" or "Player1", so CheckFightEvent sends each one to the
                // matching slot.
                fightEventList.Add("Player"+i);
            }
        }
        fightEventList.Add("BossAttack");
        SetPlayerInitDate();
        isGameEnd = false;



    }
    #endregion

    /// <summary>
    /// Stops CheckFightEvent from starting another entry while the head one is running;
    /// GetEventFinish clears it.
    /// </summary>
    public bool isListEventActive = false;
}
#region 战斗力相关的表格配置

/// <summary>
/// Plain row type; basePower and powerPlus are kept as strings and nothing here parses them.
/// </summary>
public class PVEPower
    {
    public int id;
    public string name;
    public string basePower;//基础战力
    public string powerPlus;//战力提升
    }

#endregion

#region 相机跟随
/// <summary>
/// Places target at the midpoint of both characters' local positions, raised by hegihtAdd, then
/// eases the camera toward an offset from target while always looking at it.
/// </summary>
public class PVECameraFollow : MonoBehaviour {

    public float shift=0;
    public float height=0;
    public float distance=0;
    [HideInInspector]
    public Vector3 destTargetPos;
    [HideInInspector]
    public Quaternion destTargetRot;
    public float shiftDamping=0;
    public float heightDamping=0;
    public float distanceDamping=0;
    public float positionDamping;
    public float destTargetPosDamping;
    public float destTargetRotDamping;


    float curDistance;
    float curShift;
    float curHeight;

    public Transform target;

    Vector3 targetPos;
    Vector3 logicPos;
    public float hegihtAdd;
    /// <summary>
    /// Needs target to be assigned; copies its starting local position and rotation into
    /// destTargetPos and destTargetRot.
    /// </summary>
    void Start() {
        curShift = shift;
        curHeight = height;
        curDistance = distance;
        destTargetPos = target.localPosition;
        destTargetRot = target.localRotation;
    }
  
    /// <summary>
    /// forward设置距离，right设置左右偏移，上设置高度
    /// </summary>
    public void SetTargetAttribute(float shift, float height, float distance)
    {
        // New values take effect on the next Update, which reads distance, shift and height
        // directly.
        this.shift = shift;
        this.height = height;
        this.distance = distance;
    }

    public void SetTargetPositionAndRotation(Vector3 pos, Vector3 rot)
    {
        // Euler angles in degrees are converted to a quaternion once, here.
        destTargetPos = pos;
        destTargetRot = Quaternion.Euler(rot);
    }
    // Update is called once per frame
    void Update()
    {
        // Both slots are averaged even when one is inactive, so an empty slot's position still
        // pulls the midpoint.
        logicPos = new Vector3((BattlePVEManager.self.battlePlayer[0].transform.localPosition.x + BattlePVEManager.self.battlePlayer[1].transform.localPosition.x) / 2f,
              (BattlePVEManager.self.battlePlayer[0].transform.localPosition.y + BattlePVEManager.self.battlePlayer[1].transform.localPosition.y) / 2f+hegihtAdd,
              (BattlePVEManager.self.battlePlayer[0].transform.localPosition.z + BattlePVEManager.self.battlePlayer[1].transform.localPosition.z) / 2f);
        target.localPosition = logicPos;
        // distance runs along target.forward, shift along right and height along up; distance 10
        // with height 5 gives a point 10 ahead of the target and 5 above it.
        targetPos = target.position + target.forward * distance + target.right * shift + target.up * height;
        // Lerp closes deltaTime × positionDamping of the gap each frame, for example 0.02 × 5 =
        // 10%; a product of 1 or more snaps straight to targetPos.
        transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * positionDamping);
        transform.LookAt(target);
    }


}
#endregion
