/*
 * A persistent MonoBehaviour singleton that starts the game's managers and configs and holds
 * player-preference helpers used across the UI. Awake publishes instance, keeps the object across
 * scene loads and initialises GameDataManager. Start then initialises the configs and managers,
 * subscribes to dispatcher events and the SDK login callback, and schedules CheckWeaponInfo.
 * InitUserData copies role, weapon and pet stats into GameDataManager and rebuilds buffers before
 * a run, and SaveGameData turns the run's results back into items. The other methods read and
 * write PlayerPrefs for page visit counts, the VIP reward cycle, per-day counters and
 * upgrade-history lists. Some of these values are stored plain and some pass through
 * MD5Code.Encode and Decode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Text;

public class DataController : MonoBehaviour
{
    #region Define
    const string K_ROLE_ID_IN_GAME = "k_r_i_i_g_";
    public const string K_Enter_Time = "k_e_t_";
    public const string K_Game_time = "game_time";
    public const string K_Die_time = "die_time";
    public const string K_FRAGMENT_NUM = "K_F_N_";
    #endregion
    /// <summary>
    /// Assigned in Awake. Static members such as GetAtlasByName read it, so they need Awake to have
    /// run first.
    /// </summary>
    public static DataController instance = null;

    /// <summary>
    /// Inspector switch read by TryShowPaymentNote. When it is false, every price label passed in
    /// is hidden.
    /// </summary>
    public bool showAnnotate = true;

    /// <summary>
    /// Handed to UIDataSever.initData in Start.
    /// </summary>
    public string testData;

    int mResurrectCount = 0;

    #region  GoLabo

    public const int Start_Game = 1;
    public const int Next_Level = 2;
    public const int Menu = 3;
    public const int Start_PVP = 4;
    public const int Start_PVE = 5;

    #endregion

    #region 变量参数

    bool isNextLevel;
    /// <summary>
    /// Weapon id that CheckWeaponInfo last announced through NoteUnlockRoleStateEvent, or -1 after
    /// it found no candidate.
    /// </summary>
    public int noteWeaponId = 0;

    /// <summary>
    /// Defaults to 100, the same base role id that CheckWeaponInfo and FixData count from.
    /// </summary>
    int mCurSelectRoleIDInUI = 100; //比赛选择培养的角色ID
    GameMode curSelectGameMode = GameMode.Classic;
    /// <summary>
    /// Holds one of the GoLabo constants above and starts as Menu. It is read and written through
    /// isGoGame.
    /// </summary>
    int GoGame = Menu;
    /// <summary>
    /// Set once by CheckIsHairtailScreen during Awake.
    /// </summary>
    public bool Is_HairtailScreen = false; //是否是刘海屏幕

    #endregion

    void Awake()
    {
        // Assigned unconditionally, so a second DataController waking later would replace this
        // reference.
        instance = this;

        DontDestroyOnLoad(gameObject);

        //初始化GameDataManager
        GameDataManager.Initialize();

        StepLoggerManager.Instance.SendStep(1);

        CheckIsHairtailScreen();
    }

    void Start()
    {
        Debug.Log("activityI=d" + GameDataManager.getVali(G_DataType.Activity_Select_Mode, false));

        GameEventDispatcher.addListener("GameLevelDataLoadEndEvent", OnGameLevelDataLoadResult);

        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);

        PayConfigManager.Initialize();

        // OnLogin receives the channel login result and stores it in s_Is_LoginSuccess.
        AldeniaSDK.OnChannelLoginListener += OnLogin;

        RoleConfig.Initialize();

        WeaponConfig.Initialize();

        ModelLevel_ReadDatas.self.Initialize();
        ModelLevel_ReadDatas.self.Data_interface.RegisterGame_UI_Connector(new ModelLevelImpl());


        NoticeManager.Initialize();

        PropManager.getInstance().Initialize();

        SkillConfig.getInstance().Initialize();

        UIPetInterfaceManager.Instance.SetUIInterface(new UIPetInf());
        PetManager.SharedPetManager().Initialize();
        PetManager.SharedPetManager().RegisterInf(new PetInfImpl());


        // Invoked by name one second later. Renaming CheckWeaponInfo requires changing this string
        // as well.
        Invoke("CheckWeaponInfo", 1);
        
        // 清空本地缓存
        PlayerUtils.Save("HadShownCheapBtn",0);
        PlayerUtils.Save("NeedShowCheapBtn",0);
        PlayerUtils.Save("HadShownLuckyComeAni",0);

        UIDataSever.initData(null,testData);

        // 初始化 盟国SDK
        GMGSDKAssist.InitSDK();
    }

    /// <summary>
    /// 初始化用户数据，主要录入角色和武器数据
    /// @param	selectRole	选中的角色
    /// </summary>
    public void InitUserData(int selectRole)
    {
        // A negative argument means "use the role GameDataManager reports as current".
        if (selectRole < 0)
        {
            selectRole = GameDataManager.getCurrentRoleId();
        }
        //角色等级信息
        RoleShownConfig rsc = RoleConfig.getRoleShownConfig(selectRole);
        RoleLevelProperty rlp = RoleConfig.getRoleLevelInfo(selectRole, -1);

        // 武器Id
        int equipedWeaponId = (int)RoleConfig.getRoleWeaponId(selectRole);
        int equipedWeaponLevel = RoleConfig.getRoleWeaponIndex(selectRole);

        // The weapon info is looked up with the id from RoleConfig, before the level check below
        // may replace that id with -1.
        WeaponLevelProperty wlp = WeaponConfig.getWeaponLevelInfo(equipedWeaponId, -1);

        // A weapon level of 0 or less stores weapon id -1, and CalcBuffer below also receives -1.
        if (equipedWeaponLevel <= 0)
        {
            equipedWeaponId = -1;
        }

        
        // 设置道具、武器、角色等级
        GameDataManager.setVal(G_DataType.ROLE_ID, selectRole);
        GameDataManager.setVal(G_DataType.WEAPON_ID, equipedWeaponId);
        GameDataManager.setVal(G_DataType.ROLE_LIFE, rlp.lifeLevel );
        GameDataManager.setVal(G_DataType.WEAPON_LEVEL, equipedWeaponLevel);
        GameDataManager.setVal(G_DataType.PET_ID, PetManager.SharedPetManager().m_ActivePetId);

        // ResetBuffer runs first. The weapon buffer and the VIP buffers are then set for this
        // role.
        BufferManager.ResetBuffer();

        // 当前武器Buffer
        WeaponConfig.CalcBuffer(equipedWeaponId);

        instance.CalcVIPBuffer();
        
        // 游戏使用数据
        GameDataManager.setVal(G_DataType.ATTACK,rlp.attack );
        GameDataManager.setVal(G_DataType.DEFENSE, rlp.defense);
        GameDataManager.setVal(G_DataType.WEAPON_ATTACK, wlp.attackAdd);
        GameDataManager.setVal(G_DataType.WEAPON_POWER, wlp.powerAdd);
        
    }

    /// <summary>
    /// One-time pass guarded by the "datacontroller_times" preference. For roles 100 to 104 it
    /// reads the role's weapon index lv. It then runs lv - 1 times: each time it adds the start
    /// weapon item if the count is 0 or less and calls UpgradeItemTo with 5. For example, lv 3
    /// loops twice, while lv 0 or 1 does nothing. Afterwards the flag is saved as 1, so later calls
    /// skip the whole block.
    /// </summary>
    void FixData()
    {
        NGUIDebug.Log("datacontroller_times===" + PlayerUtils.GetInt("datacontroller_times", 0));
        if (PlayerUtils.GetInt("datacontroller_times", 0) <= 0)
        {
            for (int i = 0; i < 5; i++)
            {
                RoleShownConfig rcs = RoleConfig.getRoleShownConfig(i + 100);
                WeaponProperty pro = WeaponConfig.getWeaponVO(rcs.startWeaponId);
                int lv = RoleConfig.getRoleWeaponIndex(i + 100);
                NGUIDebug.Log(i + "__" + lv);
                for (int j = 0; j < lv - 1; j++)
                {
                    Item item = ItemManager.instance.GetItem(pro.weaponId);
                    NGUIDebug.Log(i + "__" + lv + "__" + item.Count + "__" + item.Level);
                    if (item.Count <= 0)
                    {
                        ItemManager.instance.AddItem(item.itemId, 1);
                    }
                    ItemManager.instance.UpgradeItemTo(item.itemId, 5);
                }
            }

            PlayerUtils.Save("datacontroller_times", 1);
        }

    }

    /// <summary>
    /// A counter kept as text in PlayerPrefs. A missing or non-numeric value parses as 0, so the
    /// first addValue("x") stores "1", and a negative value decrements. Unlike saveEnterPage, this
    /// does not call PlayerPrefs.Save.
    /// </summary>
    public void addValue(string key, int value = 1)
    {
        int v = 0;
        int.TryParse(PlayerPrefs.GetString(key), out v);

        v += value;

        setValue(key, v);
    }

    public void setValue(string key, int value)
    {
        PlayerPrefs.SetString(key, value.ToString());
    }

    public int getValuei(string key)
    {
        // The -1 start is overwritten, because TryParse writes 0 on failure. A missing key
        // therefore returns 0, not -1.
        int value = -1;
        int.TryParse(PlayerPrefs.GetString(key), out value);

        return value;
    }

    /// <summary>
    /// True when the stored visit count is 0 or less. A page never saved parses as 0 and so counts
    /// as a first entry.
    /// </summary>
    public bool isFirstEnterPage(string pageName)
    {
        

        int v = -1;
        int.TryParse(PlayerPrefs.GetString(pageName), out v);

        return v <= 0;
    }

    /// <summary>
    /// Returns the visit count stored by saveEnterPage, or 0 when none is stored.
    /// </summary>
    public int getEnterPageTime(string pageName)
    {
        int v = -1;
        int.TryParse(PlayerPrefs.GetString(pageName), out v);

        return v;
    }

    /// <summary>
    /// Increments the page's visit count and flushes PlayerPrefs to disk straight away.
    /// </summary>
    public void saveEnterPage(string pageName)
    {
        int v = 0;
        int.TryParse(PlayerPrefs.GetString(pageName), out v);

        v++;

        PlayerPrefs.SetString(pageName, v.ToString());
        PlayerPrefs.Save();
    }

    void OnDestroy()
    {
        // Flushes all PlayerPrefs changes when the controller is destroyed.
        Save();
    }


    /// <summary>
    /// Chooses which locked role's start weapon to advertise. It collects the start weapons of
    /// roles the player does not own and picks one at random. It dispatches
    /// NoteUnlockRoleStateEvent only when the current note has to change. It runs from Start
    /// through Invoke and again from OnItemCountChangeEvent.
    /// </summary>
    private void CheckWeaponInfo()
    {

        int unlockWeaponId = -1;

        int normalRoleId = 100;

        RoleShownConfig roleInfo;
        Item item;
        List<int> allUnlockWeaponId = new List<int>();

        // Role item ids run from 100 to 100 + RoleCount - 1.
        for (int i = 0; i < RoleConfig.RoleCount; i++)
        {
            item = ItemManager.instance.GetItem(normalRoleId + i);

            // Only roles with a count of 0 or less, and with a weapon per IsRoleHasWeapon,
            // contribute their start weapon.
            if (item.Count <= 0)
            {
                roleInfo = RoleConfig.getRoleShownConfig(normalRoleId + i);
                if (RoleConfig.IsRoleHasWeapon(item.itemId))
                {
                    allUnlockWeaponId.Add(roleInfo.startWeaponId);
                }
            }
        }

        if (allUnlockWeaponId.Count > 0)
        {
            // Random.Range with int bounds excludes the maximum, so every index of the list can be
            // chosen.
            unlockWeaponId = allUnlockWeaponId[UnityEngine.Random.Range(0, allUnlockWeaponId.Count)];
        }


        // Nothing changes while the current note is still a candidate or equals the pick. For
        // example, with candidates {7, 9} and noteWeaponId 9, nothing happens. With no candidates
        // and noteWeaponId 9, the pick stays -1, the note becomes -1 and the event carries false.
        if (!allUnlockWeaponId.Contains(noteWeaponId) && noteWeaponId != unlockWeaponId)
        {
            if (unlockWeaponId > 0)
            {
                noteWeaponId = unlockWeaponId;
            }
            else
            {
                noteWeaponId = -1;
            }
            NoteUnlockRoleStateEvent evt = new NoteUnlockRoleStateEvent(noteWeaponId > 0);
            GameEventDispatcher.dispatcherEvent("NoteUnlockRoleStateEvent", evt);
        }

        allUnlockWeaponId.Clear();
        allUnlockWeaponId = null;

       
    }

    void Initialize()
    {
        
       
    }

    /// <summary>
    /// Builds a scene object for a weapon or role item. Weapon prefabs are loaded from Resources
    /// under Weapon/ and instantiated, while role models come from RoleModelManager. Returns null
    /// when the weapon prefab is missing or the tag is neither "weapon" nor "role".
    /// </summary>
    public GameObject InitItemModel(Item item)
    {
        GameObject go = null;
        if (item.tag == "weapon")
        {
            WeaponProperty wVo = WeaponConfig.getWeaponVO(item.itemId);
            UnityEngine.Object obj = Resources.Load("Weapon/" + wVo.prefabName, typeof(GameObject));
            if (null != obj)
                go = Instantiate(obj as GameObject) as GameObject;
            else
                return null;
        }
        else if (item.tag == "role")
        {
            RoleShownConfig rcs = RoleConfig.getRoleShownConfig(item.itemId);
            // The model number is 100, plus the last character of prefabName read as a digit,
            // minus 1. A name ending in 3 gives 102. A non-digit final character makes int.Parse
            // throw.
            int prefabNum = 100 + int.Parse(rcs.prefabName[rcs.prefabName.Length - 1] + "") - 1;

                RoleModelItem rmItem = RoleModelManager.instance.loadRoleModel(prefabNum, false, false);

                go = rmItem.prefab;

                UIRoleController ter = go.GetComponent<UIRoleController>();
				if (ter != null)
				{
					ter.bindRoleId(item.itemId);
				}
		}
		return go;
    }

    public int CurSelectRoleIdInUI
    {
        get
        {
            return mCurSelectRoleIDInUI;
        }
        set
        {
            mCurSelectRoleIDInUI = value;
        }
    }

    public GameMode CurSelectGameMode
    {
        get
        {
            return curSelectGameMode;
        }
        set
        {
            curSelectGameMode = value;
        }
    }

    public int isGoGame
    {
        get
        {
            return GoGame;
        }
        set
        {
            GoGame = value;
        }
    }
    #region 复活相关

    /// <summary>
    /// 复活次数计数
    /// </summary>
    public int ResurrectCount
    {
        get
        {
            return mResurrectCount;
        }
        set
        {
            mResurrectCount = value;
        }
    }
    #endregion

    public void Save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Grants the VIP daily reward at most once per calendar day while getVIPDaysRemain is 0 or
    /// more. The last reward day is stored through MD5Code.Encode as year-month-day text. If it
    /// equals today, false is returned and nothing is given. Otherwise items are added, a tip is
    /// shown, today is saved and the reward count is raised.
    /// </summary>
    public bool tryGiveReward()
    {
        if (getVIPDaysRemain() < 0)
        {
            return false;
        }

        string timeMd5 = MD5Code.Decode(PlayerPrefs.GetString(getVipKey("last_reward_day"), MD5Code.Encode("")));

        string[] dataDays = timeMd5.Split("-"[0]);
        int year = -1;
        int month = -1;
        int day = -1;
        DateTime dt = DateTime.Today;
        // When the decoded text is empty, year, month and day stay -1. The comparison below then
        // never matches, and the reward is given.
        if (string.IsNullOrEmpty(timeMd5))
        {//EMPTY

        }
        else
        {
            int.TryParse(dataDays[0], out year);
            int.TryParse(dataDays[1], out month);
            int.TryParse(dataDays[2], out day);
        }
        if (dt.Year == year && dt.Month == month && dt.Day == day)
        {//LAST DAY HAD GIVE REWARD
            Debug.Log("give reward failed");
            return false;
        }
        else
        { // GIVE REWARD
            ItemManager.instance.AddItem(ItemID.Diamond, 100);
            ItemManager.instance.AddItem(ItemID.FreeIce, 5);
            ItemManager.instance.AddItem(ItemID.DoubleAttack, 5);

            string msg = "特权用户每日领取钻石x100,护盾x5,双倍攻击x5";

            UIManager.instance.showAlertTip(msg);

            // Written without zero padding, in the same form saveBuyVip uses. It is read back
            // above by splitting on '-'.
            timeMd5 = "" + dt.Year + "-" + dt.Month + "-" + dt.Day;

            PlayerPrefs.SetString(getVipKey("last_reward_day"), MD5Code.Encode(timeMd5));

            addGetRewardTimes();

            return true;
        }
	}
	



    /// <summary>
    /// Days left in a seven-day VIP window, counted from the date saved by saveBuyVip or forgetVip,
    /// as 6 minus the whole days elapsed. Saved today gives 6, three days ago gives 3, seven days
    /// ago gives -1. A saved date in the future gives a negative span, which is capped at 6.
    /// Returns -1 when the decoded text is empty.
    /// </summary>
    public int getVIPDaysRemain()
    {

        string timeMd5 = MD5Code.Decode(PlayerPrefs.GetString(getVipKey("data"), MD5Code.Encode("")));

        DateTime dt = DateTime.Today;
        int yearNow = dt.Year;
        int monthNow = dt.Month;
        int dayNow = dt.Day;
        if (string.IsNullOrEmpty(timeMd5))
        {
            return -1;
        }
        else
        {
            // A cloned format with '-' as the date separator lets DateTime.Parse read the
            // year-month-day text written by saveBuyVip.
            System.Globalization.DateTimeFormatInfo p = (System.Globalization.DateTimeFormatInfo)System.Globalization.DateTimeFormatInfo.CurrentInfo.Clone();
            p.DateSeparator = "-";
            DateTime lastTime = DateTime.Parse(timeMd5, p);

            TimeSpan span = dt - lastTime;

            int daysgo = 6 - span.Days;
            if (daysgo > 6)
                daysgo = 6;
            return daysgo;
        }
    }

    /// <summary>
    /// Counts VIP rewards ever given. The count is stored under "v_r_t_" through MD5Code.Encode and
    /// read back by getRewardTimes.
    /// </summary>
    void addGetRewardTimes()
    {
        int times = 0;

        string tmpMd5 = MD5Code.Decode(PlayerPrefs.GetString("v_r_t_", MD5Code.Encode("0")));

        int.TryParse(tmpMd5, out times);

        times++;

        PlayerPrefs.SetString("v_r_t_", MD5Code.Encode(times.ToString()));
    }

    public int getRewardTimes() {
        int times = 0;

        string tmpMd5 = MD5Code.Decode(PlayerPrefs.GetString("v_r_t_", MD5Code.Encode("0")));

        int.TryParse(tmpMd5, out times);

        return times;
    }

    /// <summary>
    /// Starts the VIP window today by saving today's date and flag "1" under the VIP keys.
    /// </summary>
    public void saveBuyVip()
    {
        string timeMd5 = "";
        DateTime dt = DateTime.Today;

		timeMd5 = timeMd5 + dt.Year + "-" + dt.Month + "-" + dt.Day;

        PlayerPrefs.SetString(getVipKey("data"), MD5Code.Encode(timeMd5));
        PlayerPrefs.SetString(getVipKey("flag"), MD5Code.Encode("1"));
    }
    
    /// <summary>
    /// Writes today's date exactly as saveBuyVip does, so getVIPDaysRemain afterwards counts from
    /// today. Only the flag value, "-1", differs.
    /// </summary>
    public void forgetVip()
    {
        string timeMd5 = "";
        DateTime dt = DateTime.Today;
        timeMd5 = timeMd5 + dt.Year + "-" + dt.Month + "-" + dt.Day;
        
        PlayerPrefs.SetString(getVipKey("data"), MD5Code.Encode(timeMd5));
        PlayerPrefs.SetString(getVipKey("flag"), MD5Code.Encode("-1"));

    }
    
	/// <summary>
	/// Forms the PlayerPrefs key for a VIP value by passing "vip_key_for_game_" plus the tag
	/// through MD5Code.Decode.
	/// </summary>
	private string getVipKey(string tag)
	{
        return MD5Code.Decode("vip_key_for_game_" + tag);
	}

    

    public bool IsNextLevel
    {
        get
        {
            return isNextLevel;
        }
        set
        {
            isNextLevel = value;
        }
    }

    /// <summary>
    /// Stores both key and value through MD5Code.Encode. getInt, getFloat and getString look keys
    /// up the same way.
    /// </summary>
    public static void saveData(string key, string value) {
        PlayerPrefs.SetString(MD5Code.Encode(key), MD5Code.Encode(value));
    }
    /// <summary>
    /// Returns -1 when nothing is stored under the encoded key. A stored value that does not parse
    /// returns 0, since TryParse writes 0 on failure.
    /// </summary>
    public static int getInt(string key)
    {
        string str = PlayerPrefs.GetString(MD5Code.Encode(key));
        int returnInt = -1;
        if (!string.IsNullOrEmpty(str))
        {
            int.TryParse(MD5Code.Decode(str),out returnInt);
        }
        return returnInt;
    }

    public static string getString(string key)
    {

        // Returns the stored text as is, without passing it through MD5Code.Decode as getInt and
        // getFloat do.
        return PlayerPrefs.GetString(MD5Code.Encode(key));
    }

    /// <summary>
    /// Same rules as getInt: -1 when nothing is stored, 0 when the decoded text does not parse.
    /// </summary>
    public static float getFloat(string key)
    {
        string str = PlayerPrefs.GetString(MD5Code.Encode(key));
        float returnFloat = -1;
        if (!string.IsNullOrEmpty(str))
        {
            float.TryParse(MD5Code.Decode(str), out returnFloat);
        }
        return returnFloat;
    }



    /// <summary>
    /// Per-type daily counter. getTimesForDay yields 0 on a new day, so the first call of a day
    /// stores 1. The current day is saved afterwards, so the next call reads the stored count.
    /// </summary>
    public static void AddTimesForDay(int type)
    {
        int times = getTimesForDay(type);

        times++;

        PlayerPrefs.SetString("d_r_c_" + type, MD5Code.Encode("" + times));

        setPreDayForType(type);
    }

    /// <summary>
    /// Only the day of the month is stored and compared, not the month or year. While it matches,
    /// the stored count under "d_r_c_" plus the type is returned.
    /// </summary>
    public static int getTimesForDay(int type)
    {
        int nowDay = DateTime.Now.Day;

        int preDay = getPreDayForType(type);

        int ret = 0;

        if (nowDay != preDay)
        {
            ret = 0;
        }
        else
        {
            int.TryParse(MD5Code.Decode(PlayerPrefs.GetString("d_r_c_" + type, MD5Code.Encode("0"))), out ret);

        }

        return ret;
    }



    /// <summary>
    /// Returns the day of the month last saved by setPreDayForType for this type.
    /// </summary>
    public static int getPreDayForType(int type)
    {
        int ret = 0;
        int.TryParse(MD5Code.Decode(PlayerPrefs.GetString("d_r_c_d_" + type, MD5Code.Encode("0"))), out ret);

        return ret;
    }

    public static void setPreDayForType(int type)
    {


        PlayerPrefs.SetString("d_r_c_d_" + type, MD5Code.Encode("" + DateTime.Now.Day));
    }

    /// <summary>
    /// Turns the finished run's values into rewards. Coins are adjusted by BufferManager.CalcCoin
    /// and added as Coin_Big. The total distance is truncated to an int for the rank record. Each
    /// entry of the BARRIER_CROSS_NUM list adds fragments.
    /// </summary>
    public void SaveGameData()
    {
        int coinNum = GameDataManager.getVali(G_DataType.COIN_ADD, false);
        coinNum = BufferManager.CalcCoin(coinNum);

        int distance = GameDataManager.getVali(G_DataType.DISTANCE, false);

        G_Data gd = GameDataManager.getData(G_DataType.BARRIER_CROSS_NUM);

        

        //金币直接添加,不做其它处理
        ItemManager.instance.AddItem(ItemID.Coin_Big, coinNum);


        int lastScore = GameDataManager.getVali(G_DataType.CURRENT_SCORE, false);

        float fDistance = GameDataManager.getValf(G_DataType.TOTAL_KM, false);

        RankManager.instance.SaveDistance((int)fDistance);
        
        // Fragment ids follow list position: entry i adds its value to item ItemFragment_Base + i.
        // The list order must therefore match the fragment id order.
        if (gd != null && gd.list != null && gd.list.Count > 0)
        {
            int size = gd.list.Count;
            G_Data each;
            for(int i=0;i<size;i++)
            {
                each = gd.list[i];
                Debug.LogError("FragmentID===="+ItemID.ItemFragment_Base+i+"___" +each.getVali(false));
                ItemManager.instance.AddItem(ItemID.ItemFragment_Base + i, each.getVali(false));
            }
        }
    }

	/// <summary>
	/// Registered in Start for ItemCountChangeEvent. Weapon and role count changes rerun
	/// CheckWeaponInfo, with weapons first passing through WeaponConfig.checkWeapon. Other tags and
	/// unknown ids are ignored.
	/// </summary>
	public void OnItemCountChangeEvent(object sender, GameEvent evt)
	{
		ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
		int id = (int)e.itemId;
		Item item = ItemManager.instance.GetItem(id);
		if (null != item)
		{
			if (item.tag == "weapon")
			{
				WeaponConfig.checkWeapon(id);
				CheckWeaponInfo();
			}
			else if (item.tag == "role")
			{
				CheckWeaponInfo();
			}
		}

	}

	/// <summary>
	/// A weapon upgrade recalculates the buffer for the weapon id stored in GameDataManager, not
	/// necessarily the upgraded item. A vip upgrade rebuilds the VIP buffers, and a role upgrade
	/// does nothing here.
	/// </summary>
	public void OnUpgradeListener(object sender, GameEvent evt)
	{
		ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
		Item item = ItemManager.instance.GetItem(e.itemId);
		int weaponId;
		switch (item.tag)
		{
			case "role":
                break;
			case "weapon":
				weaponId = GameDataManager.getVali(G_DataType.WEAPON_ID, false);
				WeaponConfig.CalcBuffer(weaponId);
				break;
			case "vip":
				CalcVIPBuffer();
				break;
		}
	}




    /// <summary>
    /// Sets the score, coin and prop buffers from VipManager's bonus strings, each passed through
    /// Parse.
    /// </summary>
    public void CalcVIPBuffer()
    {
        Parse(BufferType.SCORE, VipManager.instance.getBuffScoreAdd());
        Parse(BufferType.COIN, VipManager.instance.getBuffCoinAdd());
        Parse(BufferType.PROP, VipManager.instance.getBuffPropTimeAdd());

    }

    /// <summary>
    /// Turns a bonus string into SetBuffer's two values. Text containing % becomes a fraction in
    /// the first value, so "15%" gives 0.15. Other text goes into the second value unchanged, so
    /// "3" gives 3. The unused value stays 0, and empty or unparsable text gives 0.
    /// </summary>
    private void Parse(BufferType type, string str)
    {
        string tmp = "";
        float val1 = 0, val2 = 0;
        if (!string.IsNullOrEmpty(str))
        {
            if (str.Contains("%"))
            {
                // Drops only the last character, so the % must be at the end for the rest to
                // parse.
                tmp = str.Substring(0, str.Length - 1);
                if (float.TryParse(tmp, out val1))
                {
                    val1 /= 100f;
                }
                else
                {
                    val1 = 0;
                }
            }
            else
            {
                tmp = str;
                if (float.TryParse(tmp, out val2))
                {
                }
                else
                {
                    val2 = 0;
                }
            }
        }
        else
        {
            val1 = val2 = 0;
        }
        BufferManager.SetBuffer(type, 803, val1, val2);
    }

    public void OnGameLevelDataLoadResult(object sender, GameEvent evt)
    {
    }

    public bool IsOppoChannel
    {
        get
        {
            string channel = AldeniaManager.instance.aldeniaSDK.getChannelID();
            // True when the SDK channel id equals either of the two fixed ids.
            return (channel == "0002275" || channel == "0001142");
        }

    }

    /// <summary>
    /// Shows the label only when showAnnotate is on, the price is positive and isHideAnnotate is
    /// false. Types 1, 2 and 3 choose the currency suffix. Any other type shows the label with its
    /// previous text. A null label is ignored.
    /// </summary>
    public void TryShowPaymentNote(UILabel lab, float price, int type = 1)
    {
        if (null != lab)
        {
            if (showAnnotate && price > 0 && !isHideAnnotate())
            {
                lab.gameObject.SetActive(true);
                switch (type)
                {
                    case 1:
                        lab.text = price + "元购买";
                        break;
                    case 2:
                        lab.text = price + "钻石";
                        break;
                    case 3:
                        lab.text = price + "金币";
                        break;
                }
            }
            else
            {
                lab.gameObject.SetActive(false);
            }
        }
    }

    private bool isHideAnnotate()
    {
        // NeedChangeSummonToUnLock returns true, so this returns false and the server flag below
        // is not consulted.
        if (NeedChangeSummonToUnLock()) return false;
        return GetBoolParam("isHideAnnotate", false);
    }

    /// <summary>
    /// Reads an integer server parameter as a bool: above 0 is true, 0 or less is false. A missing
    /// key leaves an empty string that fails to parse, so the default is returned. The default is
    /// also returned when Dynamicparams is null.
    /// </summary>
    private bool GetBoolParam(string key, bool defaultVal)
    {
        if (ServerData.Dynamicparams != null)
        {
            string strShowUpdate = "";
            if (ServerData.Dynamicparams.ContainsKey(key))
            {
                strShowUpdate = ServerData.Dynamicparams[key];
            }

            int temp = -1;
            if (Int32.TryParse(strShowUpdate, out temp))
            {
                defaultVal = temp > 0;
            }
        }
        return defaultVal;
    }

    public bool NeedChangeSummonToUnLock()
    {
        return true;
    }


    #region 运营商类型判断

    public bool isYunYingShang()
    {
        // True when any of the four SDK checks reports true.
        if (AldeniaManager.instance.aldeniaSDK.IsCX() ||
            AldeniaManager.instance.aldeniaSDK.IsCU() ||
            AldeniaManager.instance.aldeniaSDK.IsCM() ||
            AldeniaManager.instance.aldeniaSDK.IsCMMM()) return true;
        return false;
    }

    #endregion
    /// <summary>
    /// Filled in the inspector. GetAtlasByName searches these in order.
    /// </summary>
    public UIAtlas[] AllAtlas;

    /// <summary>
    /// Created lazily by GetAtlasByName and shared by every failed lookup.
    /// </summary>
    private static UIAtlas sEmptyAtlas;

    /// <summary>
    /// Returns the first atlas in AllAtlas that holds a sprite with this exact name. An empty name
    /// or no match logs an error and returns the shared empty atlas, so callers never receive null.
    /// </summary>
    public static UIAtlas GetAtlasByName(string spName)
    {
        if (spName == "")
        {
            Debug.LogError("图片名称不能为空字符 /");
        }
        else
        {
            foreach (UIAtlas at in instance.AllAtlas)
            {
                foreach (UISpriteData sp in at.spriteList)
                {
                    if (sp.name == spName)
                    {
                        return at;
                    }
                }
            }
            Debug.LogError("所有图集中均没有该图片" + spName);
        }
        if (sEmptyAtlas == null)
        {
            sEmptyAtlas = new GameObject("EmptyAtlas").AddComponent<UIAtlas>();
        }
        return sEmptyAtlas;//没找到显示图片，返回一个空图片避免bug
    }

    static public bool IsIos
    {
        get
        {
            // In the editor the answer is whether SDKManager's scriptDefineSymbol equals "ios". In
            // a build only the iPhone player platform counts.
            if (Application.isEditor)
            {
                return ("ios" == SDKManager.instance.scriptDefineSymbol);
            }
            else
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }



    public bool IsShowCodeBtn()
    {
        // True only when the server parameter "showCDKey" equals 1.
        return ServerData.GetIntParam("showCDKey", 0) == 1;
    }
    /// <summary>
    /// Latest result passed to OnLogin. It starts false.
    /// </summary>
    public static bool s_Is_LoginSuccess = false;
    //登录成功回调
    private void OnLogin(bool _isSuccess)
    {
        s_Is_LoginSuccess = _isSuccess;
        if (s_Is_LoginSuccess)
        {
            // The login button is refreshed only on success and only when the panel exists.
            if (SelectModePanel.instance != null)
            {
                SelectModePanel.instance.CheckLoginBtn();
            }
        }
    }


    // 判断是否是 长条屏
    // 屏幕尺寸 1280 × 720 ; 640 × 320         16 / 9 = 1.777  
    // 640 / 1280 = 0.5
    // 1280 / 640 = 2
    private void CheckIsHairtailScreen()
    {
        float _scale = (float)Screen.width / (float)Screen.height;

        // Exact float comparison: only a ratio of exactly 0.5 or 2 qualifies. For example, 2160 x
        // 1080 sets the flag, while 2340 x 1080 (about 2.17) does not.
        if (_scale == 0.5f || _scale == 2)
        {
            Is_HairtailScreen = true;
        }
        else
        {
            Is_HairtailScreen = false;
        }
    }


    // 竞技场培养以及赛季结算显示相关角色资料
    public void SaveUpgradeItemId(DealReason _reason, int _itemId, int _toLevel = 0)
    {
        // Records upgraded items for later lookup by GetUpgradeItemId, keyed by reason and item
        // tag. Nothing is recorded on iOS. Plain upgrades are kept only for roles reaching level 4
        // or 5, each level in its own key.
        Item item = ItemManager.instance.GetItem(_itemId);
        if (!DataController.IsIos)
        {

            switch (_reason)
            {
                case DealReason.Upgrade:
                    {
                        if (item.tag.CompareTo("role") == 0)
                        {

                            switch (_toLevel)
                            {
                                case 4: DealUpgradeItemIdData("UPGRADE_ROLE_4", _itemId); break;
                                case 5: DealUpgradeItemIdData("UPGRADE_ROLE_5", _itemId); break;
                            }

                        }
                    }
                    break;

                case DealReason.QuickUpgrade:
                    {
                        switch (item.tag)
                        {
                            case "weapon": DealUpgradeItemIdData("QUICKUPGRADE_WEAPON", _itemId); break;
                            case "role": DealUpgradeItemIdData("QUICKUPGRADE_ROLE", _itemId); break;
                            case "pet": DealUpgradeItemIdData("QUICKUPGRADE_PET", _itemId); break;
                        }
                    }
                    break;
                case DealReason.QuickEnchant:
                    {
                        switch (item.tag)
                        {
                            case "role":
                                DealUpgradeItemIdData("QUICKENCHANT_ROLE", _itemId);
                                break;

                            case "enchant":
                                Debug.LogError("enchant");
                                DealUpgradeItemIdData("QUICKENCHANT_WEAPON", _itemId);
                                break;
                        }
                    }
                    break;
                default: Debug.LogError("reason  :" + _reason); break;
            }
        }
    }
    /// <summary>
    /// Keeps a comma-separated id history per key, with the newest id last. An equal id already
    /// present is removed before appending, except under QUICKUPGRADE_PET, where repeats stay. For
    /// example, "3,5,7" plus 5 becomes "3,7,5". An empty history simply stores the id.
    /// </summary>
    private void DealUpgradeItemIdData(string _key, int _value)
    {
        string oldStringValue = PlayerUtils.GetString(_key, "");
        string[] arrData;
        int size, id;
        string newStringValue = "";
        if (string.IsNullOrEmpty(oldStringValue))
        {
            PlayerUtils.Save(_key, _value.ToString());
        }
        else
        {
            arrData = oldStringValue.Split(',');
            size = arrData.Length;
            for (int oldCount = 0; oldCount < size; oldCount++)
            {
                if (int.TryParse(arrData[oldCount], out id) && _key != "QUICKUPGRADE_PET" && id == _value)
                {
                    continue;
                }
                if (oldCount == 0)
                {
                    newStringValue += arrData[oldCount];
                }
                else
                {
                    newStringValue += "," + arrData[oldCount];
                }
            }
            newStringValue += "," + _value;
            Debug.LogError("_KEY :" + _key + "_newStringValue :" + newStringValue);
            PlayerUtils.Save(_key, newStringValue);
        }
    }


    /// <summary>
    /// Picks up to _count ids from a history written by DealUpgradeItemIdData whose item level is
    /// below _toLevel. Most branches scan from newest to oldest. Returns null when the key holds
    /// nothing, and an empty list for any reason and type pair without a branch.
    /// </summary>
    public List<int> GetUpgradeItemId(string _key, int _count, UIItemType _itemType, DealReason _reason, int _toLevel = 0)
    {
        string stringValue = PlayerUtils.GetString(_key, "");
        string[] arrData;
        int size, id = 0;
        Item item;
        List<int> list = new List<int>();
        if (string.IsNullOrEmpty(stringValue))
        {
            Debug.LogError("为空则表示出错，无存储的数据");
            return null;
        }
        else
        {
            arrData = stringValue.Split(',');
            size = arrData.Length;
            switch (_reason)
            {
                case DealReason.Upgrade:
                    for (int i = size - 1; i >= 0; i--)
                    {
                        if (int.TryParse(arrData[i], out id))
                        {
                            item = ItemManager.instance.GetItem(id);
                            if (item.Level < _toLevel)
                            {
                                list.Add(id);
                            }
                            // The limit is checked after each parsed id, so the scan stops as soon
                            // as enough ids are collected. Ids already at or above _toLevel are
                            // passed over without being counted.
                            if (list.Count >= _count)
                            {
                                break;
                            }
                        }
                    }
                    break;
                case DealReason.QuickUpgrade:
                    switch (_itemType)
                    {
                        case UIItemType.ROLE:
                            for (int i = size - 1; i >= 0; i--)
                            {
                                if (int.TryParse(arrData[i], out id))
                                {
                                    item = ItemManager.instance.GetItem(id);
                                    if (item.Level < _toLevel)
                                    {
                                        list.Add(id);
                                    }
                                    if (list.Count >= _count)
                                    {
                                        break;
                                    }
                                }
                            }
                            break;
                        case UIItemType.WEAPON:
                            for (int i = size - 1; i >= 0; i--)
                            {
                                if (int.TryParse(arrData[i], out id))
                                {
                                    item = ItemManager.instance.GetItem(id);
                                    if (item.Level < _toLevel)
                                    {
                                        list.Add(id);
                                    }
                                    if (list.Count >= _count)
                                    {
                                        break;
                                    }
                                }
                            }
                            break;
                        case UIItemType.PET:
                            for (int i = size - 1; i >= 0; i--)
                            {
                                if (int.TryParse(arrData[i], out id))
                                {
                                    item = ItemManager.instance.GetItem(id);
                                    if (item.Level < _toLevel)
                                    {
                                        list.Add(id);
                                    }
                                    if (list.Count >= _count)
                                    {
                                        break;
                                    }
                                }
                            }
                            break;
                    }
                    break;
                case DealReason.QuickEnchant:
                    switch (_itemType)
                    {
                        case UIItemType.ROLE:
                            for (int i = size - 1; i >= 0; i--)
                            {
                                if (int.TryParse(arrData[i], out id))
                                {
                                    item = ItemManager.instance.GetItem(id);
                                    if (item.Level < _toLevel)
                                    {
                                        list.Add(id);
                                    }
                                    if (list.Count >= _count)
                                    {
                                        break;
                                    }
                                }
                            }
                            break;
                        case UIItemType.WEAPON:
                            // Unlike the other branches, this one walks forward, so the oldest
                            // qualifying weapons come first.
                            for (int i = 0; i <= size - 1; i++)
                            {
                                if (int.TryParse(arrData[i], out id))
                                {
                                    item = ItemManager.instance.GetItem(id);
                                    if (item.Level < _toLevel)
                                    {
                                        list.Add(id);
                                    }
                                    if (list.Count >= _count)
                                    {
                                        break;
                                    }
                                }
                            }
                            break;
                    }
                    break;
            }
            return list;
        }

    }
}
