/// <summary>
/// 游戏到外面的接口
/// </summary>
public class Interface_connector : UI_Game_Interface {
    public Interface_connector() { }
    //得到游戏中的进度
    public float Getprogress() {
        // ObjectPool is checked before BattleObjectPool, and 0 is returned when neither singleton
        // exists.
        if (ObjectPool.self != null) {
            return ObjectPool.self.Getprogress();
        } else if (BattleObjectPool.self != null) {
            return BattleObjectPool.self.GetProgress();
        }
        return 0;
    }
    //加载游戏之前的初始化操作 打开过渡界面
    public void StartAnimation() {
        // The game is unpaused and the start animation begins before the per-run GameDataManager
        // values are reset; mapIdx starts at -1 while GunIdx and BossStage start at 0.
        LTUIInterface.instance.setGameRunPause(false);

        StartManager.self.StartAnimation();
        //初始化
        GameDataManager.setVal(G_DataType.GameIsStart, 1);
        GameDataManager.setVal(G_DataType.BossStartTime, 0);
        GameDataManager.setVal(G_DataType.BossMv, 0);
        GameDataManager.setVal(G_DataType.mapIdx, -1);//初始化
        GameDataManager.setVal(G_DataType.GunIdx, 0);//初始化
        GameDataManager.setVal(G_DataType.BossStage, 0);//初始化

        GameRunUI.Initialize(true);        
    }
    //开始游戏
    public void StartRun() {
        // The player and camera follower are restarted before StartAnimation unpauses the game and
        // resets the run data.
        Player.self.Restart();
        smoothfollow.self.StartRun();
        StartAnimation();
    }

    //加金币，使用了双倍金币道具时加2
    public void AddCoin() {
        // A coin pickup adds 2 while the Type_Coin item is in use and 1 otherwise.
        Player.self.attribute.AddCoin(ItemsFactory.factory.CheckAItemUsed(ItemType.Type_Coin) ? 2 : 1);
    }

    //玩家本次有效热血
    public float CurCoin() {
        return Player.self.attribute.CurCoin;
    }

    //当前拿到的所有武士数量
    public int Armor() {
        return Player.self.attribute.Armor;
    }

    //返回菜单界面
    public void BacktoMenu() {
        // Does the same restart as StartRun, but ends with a character change instead of the start
        // animation.
        Player.self.Restart();
        smoothfollow.self.StartRun();
        StartManager.self.ChangePlayer();//更换角色    
    }

    //获取应该更换哪个id的数据
    public void ChangePlayer() {
        if (StartManager.self != null) {
            StartManager.self.ChangePlayer();
        }
    }

    public bool CheckUseItem(UICurrencyType type) {
        // Returns false before ItemsFactory exists; after that, the factory is asked about
        // ItemType.Type_Frequency whatever type is passed.
        if (ItemsFactory.factory == null) {
            return false;
        }
        return ItemsFactory.factory.CheckUseItem(ItemType.Type_Frequency);
    }

    //当前关卡距离
    public float CurDistance() {
        if (Player.self != null) {
            // The distance is truncated to a whole number before it is returned as a float; for
            // example, 123.7 gives 123.
            return (int)Player.self.attribute.CurDistance;
        }
        return 0;
    }

    //当前生命血量值
    public int CurHp() {
        return Player.self.attribute.CurHp;
    }

    //当前级卡关卡名
    public string CurLevel() {
        if (Player.self != null) {
            // The level number is turned into text; "0" is returned when there is no player.
            return Player.self.curLevel + "";
        }
        return "0";
    }

    public void Dianjizhuisha() {
    }

    //得到所有道具的数量
    //返回道具的数据 找不到为-1
    public float GetItemValue(UICurrencyType type) {
        // Each UI currency type maps to one item type; any type not listed returns -1.
        switch (type) {
            case UICurrencyType.Score:
                return ItemsFactory.factory.GetItemValue(ItemType.Type_Scond);
            case UICurrencyType.Record:
                return ItemsFactory.factory.GetItemValue(ItemType.Type_Headstart);
            case UICurrencyType.taocan_buy_count:
                return ItemsFactory.factory.GetItemValue(ItemType.Type_Frequency);
            case UICurrencyType.Torch:
                return ItemsFactory.factory.GetItemValue(ItemType.Type_Fly);
            case UICurrencyType.TwoItem:
                return ItemsFactory.factory.GetItemValue(ItemType.Type_Shield);
            default:
                return -1f;
        }
    }

    public bool SkillEvent(UISkillType type, int time) {
        return true;
    }

    //得到杀死的怪物数量
    public int KillEnemysCount() {
        return 0;
    }
    //复活
    public void Revive() {
        // The game is marked as started and unpaused before the player revives.
        GameDataManager.setVal(G_DataType.GameIsStart, 1);
        LTUIInterface.instance.setGameRunPause(false);
        Player.self.Revive();
    }

    //释放充能运气
    public void RotateIn() {
        SuperSkill.self.RotateIn(-1);
    }
    //射鬼子道具
    public int ShiguiCount() {
        return Player.self.attribute.ShiguiCount;
    }
    public bool ShowFailDialog() {
        return Player.self.ShowFailDialog();
    }
    //杀怪道具
    public int ShuguaiCount() {
        return Player.self.attribute.ShuguaiCount;
    }

    //释放技能事件
    public bool SkillEvent(int type) {
        bool ret = false;
        return ret;
    }

    /// <summary>
    /// true代表使用过
    /// </summary>
    public void UseItem(UICurrencyType type, bool istrue) {
    }

    public int WolfCount() {
        return Player.self.attribute.WolfCount;
    }

    /// <summary>
    /// 获取游戏的得分
    /// </summary>
    public float GetGameScore(bool highest) {
        return 99999f;
    }

    /// <summary>
    /// 释放不需要用到的资源
    /// </summary>
    public void ReleaseGameResources() {
    }
    /// <summary>
    /// 使用道踞
    /// </summary>
    public bool UseItem(int type, float time) {
        // The && operator means UseItem runs only when CheckUseItem passes, and the int is cast
        // straight to ItemType.
        return ItemsFactory.factory.CheckUseItem((ItemType)type) && ItemsFactory.factory.UseItem((ItemType)type, time);
    }

    public void OnUpgrade(int type) {
        if (Player.self != null) {
            // For type 2, the gun stored in Hero_Gun is applied to the runner player. Without a
            // player, it goes to the PVE battle players if a PVE boss exists.
            if (type == 2) {
                Player.self.modelControl.SetWeaponId(GameDataManager.getVali(G_DataType.Hero_Gun), false);
            }
        } else if (PVEBoss.instance != null) {
            BattlePVEManager.self.SetPlayersWeapon(UIPVEGameRun.instance.save_RoleArrayIndex, GameDataManager.getVali(G_DataType.Hero_Gun));
        }
    }

    //submarine skill
    public bool UseSkillMech() {
        // The mech skill is released only when the player is alive, the level is not completed,
        // and SuperSkill allows it.
        if (checkSkillMech()) {
            SuperSkill.self.RotateInByMech(-1);
            return true;
        }
        return false;
    }
    //是否可以使用mech技能
    private bool checkSkillMech() {
        // The checks run in this order, so the player's state is read before RoadManager or
        // SuperSkill is touched.
        if (Player.self.m_playerState == PlayerState.Dead) {
            return false;
        }
        if (RoadManager.self.levelManager.IsCompleted()) {
            return false;
        }
        return SuperSkill.self.CheckUseSuperSkill();
    }

    /// <summary>
    /// 使用技能
    /// </summary>
    /// <param name="count">-1 代表使用不消耗</param>
    /// <param name="time">持续时间 ，-1代表无限，直到下次boss</param>
    public bool UseSkill(int skillId, int cout, float time, float duration) {
        // Skill ids at or above the first pet index go to the pet. This returns false when there
        // is no pet control; lower ids are character skills.
        if (skillId >= Player.self.skillManager.GetFirstPetIndex()) {
            return Player.self.petControl != null ? Player.self.petControl.ReleaseSkill(false, false, cout, time, duration) : false;
        } else {
            bool ret = Player.self.skillManager.CharacterSkillEvent(skillId, cout, time, duration, false, false);
            // The skill sound plays only when the character skill reports success.
            if (ret) {
                GameConfig.gameInterface.PlaySkillSound(skillId);
            }
            return ret;
        }
    }

    //使用竞技场技能
    public bool ArenaUseSkill(int skillID, int count, float interval) {
        return false;
    }

    //计算分数(由金币产生的额外奖励)
    public void CalcScore() {
        // Example: BaseScore 1000 and a coin bonus of 50 give total 1100. If CalcScore returns
        // 1320, CacheScore stores 1100 at index 0, 220 at index 1, and 1320 as its value.
        int coin = BufferManager.CalcCoin(GameDataManager.getVali(G_DataType.ScoreInGame));
        int total = (int)(GameDataManager.getValf(G_DataType.BaseScore) + coin * 2);
        int score = (int)BufferManager.CalcScore(total);
        GameDataManager.setVal(G_DataType.CacheScore, 0, total);
        GameDataManager.setVal(G_DataType.CacheScore, 1, score - total);
        GameDataManager.setVal(G_DataType.CacheScore, score);
    }

    //是否显示游戏暂停（ui界面）
    public void OnGamePauseUI(bool isShow = true) {
        // The character-change sound is stopped only when the pause UI is being shown and the
        // sound is playing.
        if (isShow && Player.self != null && Player.self.modelControl.changeSound.isPlaying) {
            Player.self.modelControl.changeSound.Stop();
        }
    }
    //暂停播放
    public bool PauseGame() {
        // Pausing is allowed when no player exists or the player is in the normal state.
        return Player.self == null || Player.self.m_playerState == PlayerState.normal;
    }

    /**
     * 控制慢速动画（暂停）
     * @param isTeach 是否教学
     */
    public void ControllBossAct(bool isTeach) {
        if (Player.self != null) {
            if (Player.self.schoolBus != null) {
                // A school bus takes priority over a spring boss. In teaching mode the camera
                // speed is 0; otherwise it uses the boss's slowSpeed.
                ProtectedBossQTE pbqte = Player.self.schoolBus.GetBossQTE();
                //没有教学的时候都要设置摄像机慢速动画
                pbqte.SlowCameraAni(!isTeach ? pbqte.slowSpeed : 0);
            } else if (Player.self.springBoss != null) {
                Player.self.springBoss.SlowCameraAni(!isTeach ? Player.self.springBoss.slowSpeed : 0);
            }
        }
    }
    /**
     * 重置天网记录
     **/
    public void ResetCallarixDungeonsSave() {
        TencentItem.SaveStoneData(0, 0, 0);
    }
    /**
     * 是否使用了翅膀
     */
    public bool CheckWingSkill() {
        // True whenever the player's wing type is anything other than WingType.NULL.
        return !Player.self.wingControl.CheckWingType(WingType.NULL);
    }
    /**
     * 加入事件后退多少个
     **/
    public int BackInsertIndex() {
        return BattlePVEManager.self.CanInSertEventIndex();
    }
    public void InsertEventList(string eve, int index) {
        BattlePVEManager.self.AddEventAtIndex(eve, index);
    }
    public float GetFightById(int id, int petId) {
        return PVEFigterManager.CalcPVEFighter(id, petId, -1, -1);
    }
    public void PVEBuyCallHelpToRelive() {
        BattlePVEManager.self.BuyCallHelpToRelive();
    }
    public bool isPVEPlayerDeadByIndex(int i) {
        return BattlePVEManager.self.BackIsPlayerLivingByIndex(i);
    }
    public UnityEngine.GameObject createMechByRoleID(UnityEngine.Transform parent, int id, bool isShowRole = true) {
        // Builds a UI root, loads the role model and, for prefab models, wraps it in a new
        // ModelControl object. That object has an identity local transform, settings from the XML
        // extra data, weapon 0, and a wing shown only from level 6 upward (Level > 5).
        MechModelControl UIRoet = MechModelControl.initModel(parent);

        RoleModelItem root = RoleModelManager.instance.loadRoleModel(id, true);
        if (root.isPrefab) {
            ModelControl m_ModelControl = new UnityEngine.GameObject().AddComponent<ModelControl>();
            //在MainModel中调整角色的初始位置、角度、赋值一些方法      
            root.prefab.transform.parent = m_ModelControl.transform;
            root.prefab.transform.localScale = UnityEngine.Vector3.one;
            root.prefab.transform.localPosition = UnityEngine.Vector3.zero;
            root.prefab.transform.localRotation = UnityEngine.Quaternion.identity;

            ModelControlArray.ImportModelXMLData(root.extraData).Deserialize(m_ModelControl);
            m_ModelControl.ani = m_ModelControl.GetComponent<UnityEngine.Animation>();
            m_ModelControl.SetWeaponId(0);

            Item item = ItemManager.instance.GetItem(id);
            //升级6或7级才会显示翅膀
            m_ModelControl.wing.SetActive(item.Level > 5);

            UIRoet.initModelForUI(m_ModelControl.gameObject, m_ModelControl);
        }
        // base mode not Active
        root.prefab.SetActive(isShowRole);
        // The "UI2" layer is set on the root only after the model has been handed to it.
        NGUITools.SetLayer(UIRoet.gameObject, UnityEngine.LayerMask.NameToLayer("UI2"));
        return UIRoet.gameObject;
    }
    public void initMechRoleModel(UnityEngine.GameObject obj, int id) {

    }
    /**
     * 设置boss是否一直不动了
     */
    public void SetBossStop(bool isStop) {
        // Has no effect unless a PVE boss instance exists.
        if (PVEBoss.instance != null) {
            PVEBoss.instance.isStop = isStop;
        }
    }
}
