/*
 * Lets the player pick an assist hero and assist pet (roleId2/petId2) to fight alongside their
 * current hero and pet (roleId1/petId1) in a PVE fight. The static Show is the entry point: it
 * hides the level view, reloads the config and the current ids, and sets up the tutorial masks on
 * first entry; ShowPage then redraws currency, both slots and the combined fight value, and
 * destroys both pick lists. Opening a list builds one item per hero or pet. Clicking an owned item
 * selects it, downloading its model first if missing; clicking an unowned item runs an unlock flow
 * that spends fragments, coin or diamond, or starts a payment whose callback re-enters that flow.
 * UnlockRole/UnlockPet carry the pending item across those callbacks and DownFinishToHelp, and
 * OnSureEnter writes the picks to game data before loading the fight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// PVE 助战选择界面
/// </summary>
public class UIPVESelect : MonoBehaviour
{
    public const string Name = "UIPVESelect";
    public  const string configName = "PVEItemList";
    /// <summary>
    /// Set in Awake. The static Show and the payment callbacks reach the panel through it, so Awake
    /// must have run before they are used.
    /// </summary>
    public static UIPVESelect _instance;
    public UILabel labCoin;
    public UILabel labDiamon;
    public UIPrefabInfoShow HeroInfo;
    public UIPrefabInfoShow PetInfo;
    public UILabel TotalFight;   //总战力

    public GameObject PanelHero;
    public GameObject PanelPet;

    public GameObject HeroContain;
    public GameObject PetContain;
    public GameObject prefab;

    private static UI_Game_Interface gameInterface;

    /// <summary>
    /// Item currently being unlocked or downloaded; ItemID.NONE means nothing is pending. Show
    /// resets both, a failed payment clears the matching one, and DownFinishToHelp and the pay
    /// callbacks read them.
    /// </summary>
    public ItemID UnlockRole;
    public ItemID UnlockPet;

    string btHeroName="助战角色";
    string btPetName = "助战精灵";

    /// <summary>
    /// The *1 ids are the player's current hero and pet, read from game data in GetContainsDate.
    /// The *2 ids are the assist picks, where -1 marks an empty slot.
    /// </summary>
    public int roleId1 = -1;
    public int roleId2 = -1;
    public int petId1 = -1;
    public int petId2 = -1;

    /// <summary>
    /// Config entries keyed by item id, used for slot sprite names. UpdateUIInfo indexes it
    /// directly, so any selected id needs an entry here.
    /// </summary>
    public Dictionary<int, PVEItem> PVEItemList = new Dictionary<int, PVEItem>();

    public static UIPVESelect instance { get { return _instance; } }


    public int TeachHeroId;
    /// <summary>
    /// Reads a PlayerPrefs value whose key and default go through MD5Code, then decodes it and
    /// parses it with bool.Parse. True means the first-entry tutorial is over; while false, the
    /// guided flow and the scroll tween run.
    /// </summary>
    private bool isTeachFristEnterPVEUI { get { return bool.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("is_Frist_Enter_PVEUI"), MD5Code.Encode("false")))); } }
    public UIPanel TeachMask;
    public UIPanel MaskRoleBt;
    public UIPanel MaskPetBt;
    public UIPanel MaskChallengeBt;

    public GameObject FingerHero;
    public GameObject FingerPet;
    public GameObject FingerChallenge;

    void Awake()
    {
        _instance = this;       
        // Cached statically; fight values for slots, list items and the total all come from it.
        gameInterface = LTUIInterface.instance.getInterface();
    }

    void OnEnable()
    {
        // Added here and removed in OnDisable, so only a visible panel reacts to item count
        // changes.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeListener);
    }

    void OnDisable()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeListener);
    }

    public void OnItemCountChangeListener(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        Item item = ItemManager.instance.GetItem(e.itemId);

        // Currency labels change only for coin or diamond, but the combined fight value is
        // recomputed on every item change.
        if (e.itemId == ItemID.DIAMOND || e.itemId == ItemID.COIN)
        {
            RefreshUserCurrency();
        }

        FightShow();
    }

    /// <summary>
    /// Re-runs selection for whatever unlock is pending once a model may be present. The hero and
    /// pet are checked independently, and each Sure call assigns the slot if the model now exists
    /// or starts the download again if it does not.
    /// </summary>
    public void DownFinishToHelp()
    {
        if (instance.UnlockRole != ItemID.NONE)
        {
            OnClickSureHero((int)instance.UnlockRole);
        }
        
        if (instance.UnlockPet != ItemID.NONE)
        {
            OnClickSurePet((int)instance.UnlockPet);
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
        UIManager.instance.HidePanel("SelectModePanel", false);
        ModelLevel_Gamelevel.self.gameObject.SetActive(true);
    }

    /// <summary>
    /// The order matters: GetContainsDate must load roleId1 before the tutorial branch reads it,
    /// and stale assist picks are dropped before ShowPage draws them.
    /// </summary>
    public static void Show()
    {
        ModelLevel_Gamelevel.self.gameObject.SetActive(false);

        UIManager.instance.ShowPanel(Name, 0);

        instance.UnlockRole = ItemID.NONE;
        instance.UnlockPet = ItemID.NONE;

        instance.GetContainsDate();
        // Tutorial finished: all button masks share depth 6 above a depth-0 mask, and the mask and
        // all fingers are hidden.
        if (instance.isTeachFristEnterPVEUI)
        {
            instance.TeachMask.depth = 0;
            instance.MaskPetBt.depth =  6;
            instance.MaskRoleBt.depth = 6;
            instance.MaskChallengeBt.depth = 6;
            instance.TeachMask.gameObject.SetActive(false);
            instance.FingerHero.gameObject.SetActive(false);
            instance.FingerPet.gameObject.SetActive(false);
            instance.FingerChallenge.gameObject.SetActive(false);
        }
        else
        {
            // 引导开始
            instance.roleId2 = -1;
            instance.petId2 = -1;
            // TeachHeroId is 101 when the current hero is 104 and 104 otherwise, so the guided
            // hero always differs from roleId1.
            if (instance.roleId1 == 104)
            {
                instance.TeachHeroId = 101;
            }
            else
            {
                instance.TeachHeroId = 104;
            }
            // The depth-10 TeachMask covers everything except the hero button at 11; the pet and
            // challenge buttons sit at 8 beneath it. OnClickTeachHero and OnClickTeachPet move the
            // 11 along.
            instance.TeachMask.depth = 10;
            instance.MaskPetBt.depth = 8;
            instance.MaskRoleBt.depth = 11;
            instance.MaskChallengeBt.depth = 8;
            instance.TeachMask.gameObject.SetActive(true);
            instance.FingerChallenge.gameObject.SetActive(false);
            instance.FingerHero.gameObject.SetActive(true);
            instance.FingerPet.gameObject.SetActive(false);
        }

        // The assist ids survive between Show calls as fields, so a pick the player no longer owns
        // (count 0 or below) is cleared here.
        if (instance.petId2 > 0 && ItemManager.instance.GetItem(instance.petId2).Count <= 0) 
            instance.petId2 = -1;
        if (instance.roleId2 > 0 && ItemManager.instance.GetItem(instance.roleId2).Count <= 0)
            instance.roleId2 = -1;

        instance.ShowPage();
    }

    /// <summary>
    /// Closing both lists destroys their items, so each list is rebuilt with fresh state the next
    /// time it opens.
    /// </summary>
    public void ShowPage()
    {
        RefreshUserCurrency();
        UpdateUIInfo();
        FightShow();

        OnClickCloseHero();
        OnClickClosePet();
    }

    private void GetContainsDate()
    {
        LoadConfig();

        this.roleId1 = GameDataManager.getCurrentRoleId();
        this.petId1 = GameDataManager.getCurrentPetId();
    }

    /// <summary>
    /// Items with the same id overwrite earlier ones and null entries are skipped. OnCfgResult runs
    /// LoadConfig again when it is notified for this config name.
    /// </summary>
    private void LoadConfig()
    {
        List<PVEItem> PVEItems = new List<PVEItem>();
        FileUtil.loadConfig(configName, ref PVEItems, OnCfgResult);

        if (PVEItems != null && PVEItems.Count > 0)
        {
            int count = PVEItems.Count;

            for (int i = 0; i < count; i++)
            {
                PVEItem PVEItem = PVEItems[i];

                if (null != PVEItem)
                {
                    if (!PVEItemList.ContainsKey(PVEItem.id))
                        PVEItemList.Add(PVEItem.id, PVEItem);
                    else
                        PVEItemList[PVEItem.id] = PVEItem;
                }
            }
        }
    }

    void OnCfgResult(string cfgName)
    {
        if (cfgName == configName)
        {
            LoadConfig();
        }
    }

    /// <summary>
    /// Stores the assist pet id as a string under an MD5Code-encoded key; an empty slot stores -1.
    /// </summary>
    private void setHelpHeroPetId(int petIndex)
    {
        // 出战精灵id
        PlayerPrefs.SetString(MD5Code.Encode("pveHelpHeroPetId"), petIndex.ToString());
    }

    private void UpdateUIInfo()
    {
        // An assist hero identical to the main hero is cleared, so both slots never hold the same
        // hero.
        if (roleId1 == roleId2)
            roleId2 = -1;

        if (roleId2 != -1)
        {
            HeroInfo.Id = roleId2;
            // Only the hero slot gets a fight value; the pet slot below shows just its name and
            // icon.
            HeroInfo.fight = (int)gameInterface.GetFightById(HeroInfo.Id);
            HeroInfo.name.text = ItemManager.instance.GetItem(HeroInfo.Id).name;
            HeroInfo.icon.atlas = DataController.GetAtlasByName(PVEItemList[HeroInfo.Id].spriteName);
            HeroInfo.icon.spriteName = PVEItemList[HeroInfo.Id].spriteName;
            HeroInfo.background.gameObject.SetActive(false);
            HeroInfo.empty.gameObject.SetActive(false);
            HeroInfo.icon.gameObject.SetActive(true);
        }
        else
        {
            HeroInfo.name.text = btHeroName;
            HeroInfo.background.gameObject.SetActive(true);
            HeroInfo.empty.gameObject.SetActive(true);
            HeroInfo.icon.gameObject.SetActive(false);
        }

        if (petId2 != -1)
        {
            PetInfo.Id = petId2;
            PetInfo.name.text = ItemManager.instance.GetItem(PetInfo.Id).name;
            PetInfo.icon.atlas = DataController.GetAtlasByName(PVEItemList[PetInfo.Id].spriteName);
            PetInfo.icon.spriteName = PVEItemList[PetInfo.Id].spriteName;
            PetInfo.background.gameObject.SetActive(false);
            PetInfo.empty.gameObject.SetActive(false);
            PetInfo.icon.gameObject.SetActive(true);

        }
        else
        {
            PetInfo.name.text = btPetName;
            PetInfo.background.gameObject.SetActive(true);
            PetInfo.empty.gameObject.SetActive(true);
            PetInfo.icon.gameObject.SetActive(false);

        }
    }

    private void FightShow()
    {
        // Sums the fight of the main pair and the assist pair; empty slots pass -1. For example,
        // main 1200 plus assist 800 shows "2000", and that value is also saved to s_fighting.
        float Fight = (gameInterface.GetFightById(roleId1, petId1) + gameInterface.GetFightById(roleId2, petId2));
        TotalFight.text = Fight.ToString();
        s_fighting = Fight;
    }

    /// <summary>
    /// Saved through PlayerUtils under a fixed key and read back with GetInt, which returns -1 when
    /// nothing has been saved.
    /// </summary>
    public static float s_fighting
    {
        set { PlayerUtils.Save("UIPVESlect_fighting", value); }
        get { return PlayerUtils.GetInt("UIPVESlect_fighting", -1); }
    }

    private void RefreshUserCurrency()
    {
        labCoin.text = ItemManager.instance.GetItem(ItemID.COIN).Count.ToString();
        labDiamon.text = ItemManager.instance.GetItem(ItemID.DIAMOND).Count.ToString();
    }

    public void OnClickBuy()
    {
        ShopUI.Show(null, 1000);
    }

    /// <summary>
    /// 显示所有的，点击上阵跳转
    /// </summary>
    public void OnClickShowAllHero()
    {
        // Returning early while the list is open prevents a second set of items from being built
        // on top of the first.
        if (PanelHero.gameObject.activeInHierarchy)
            return;

        OnClickClosePet();

        PanelHero.gameObject.SetActive(true);
        FingerHero.SetActive(false);

        UpdatePrefabRoleInfo();
        // During the tutorial, the hero row is tweened so the taught hero is in view. For 104, x =
        // -index*230; for example, child index 3 gives -690, and if no child matches, the index
        // stays 0 and x is 0. Any other TeachHeroId uses the fixed x -190, with y always 170.
        if (!isTeachFristEnterPVEUI)
        {
            TweenPosition tween = HeroContain.GetComponent<TweenPosition>();
            tween.enabled = true;
            int teachIndex = 0;
            int spac = 230;
            for (int i = 0; i < HeroContain.transform.childCount; i++)
            {
                if (HeroContain.transform.GetChild(i).GetComponent<PVEUIPrefabInfo>().id == TeachHeroId)
                {
                    teachIndex = i;
                    break;
                }
            }

            tween.ResetToBeginning();
            tween.to = TeachHeroId == 104 ? new Vector3((float)(teachIndex * spac * -1), 170f, 0) : new Vector3(-190f, 170f, 0);
            tween.PlayForward();
        }
    }

    /// <summary>
    ///  选择宠物
    /// </summary>
    public void OnClickShowAllPet()
    {
        if (PanelPet.gameObject.activeInHierarchy)
            return;

        OnClickCloseHero();

        PanelPet.gameObject.SetActive(true);
        FingerPet.SetActive(false);
        UpdatePrefabPetInfo();
    }

    /// <summary>
    /// 是否解锁该角色  是的话跳转到选中角色，不是解锁
    /// </summary>
    public void OnClickUnlockHero(ItemID item)
    {
        // 解锁数据
        instance.UnlockRole = item;

        // An owned hero goes straight to selection; an unowned one enters the purchase flow with
        // UnlockRole already recorded for the callbacks.
        if (ItemManager.instance.GetItem(item).Count <= 0)
        {
            dealUnlockRole(false, item);
        }
        else
        {
            OnClickSureHero((int)item);
        }
    }

    // 解锁宠物
    public void OnClickUnlockPet(ItemID item)
    {
        //解锁数据
        instance.UnlockPet = item;

        // Same split as for heroes, but unowned pets go through dealPay, which also accepts
        // fragments.
        if (ItemManager.instance.GetItem(item).Count <= 0)
        {
            dealPay(false, item);
        }
        else
        {
            OnClickSurePet((int)item);
        }
    }

    // 选择人物
    public void OnClickSureHero(int roleId)
    {
        // With the model present, the slot is assigned and the whole page redrawn, which also
        // closes the list. Otherwise the id is recorded so DownFinishToHelp can finish the
        // selection after the download.
        if (RoleModelManager.instance.HasRoleModel(roleId))
        {
            roleId2 = roleId;
            ShowPage();
        }
        else
        {
            instance.UnlockRole = (ItemID)roleId;
            Download(false, roleId);
        }
    }

    // 选择宠物
    public void OnClickSurePet(int petId)
    {
        if (PetModelManager.SharedPetModelManager().HasPetModel((ItemID)petId))
        {
            petId2 = petId;
            ShowPage();
        }
        else
        {
            instance.UnlockPet = (ItemID)petId;
            Download(true, petId);
        }
    }

    // 点击开启助战人物
    public void OnClickTeachHero(  int roleId)
    {
        // The tutorial advances hero, then pet, then challenge. The finger moves to the next
        // button and that button's mask is raised to 11 while the current one drops to 8.
        FingerHero.SetActive(false);
        FingerPet.SetActive(true);
        MaskRoleBt.depth = 8;
        MaskPetBt.depth = 11;
        instance.UnlockRole = (ItemID)roleId;
        OnClickSureHero(roleId);
    }

    // 点击开启助战小精灵
    public void OnClickTeachPet(  int petId)
    {
        FingerPet.SetActive(false);
        FingerChallenge.SetActive(true);
        MaskPetBt.depth = 8;
        MaskChallengeBt.depth = 11;
        instance.UnlockPet = (ItemID)petId;
        OnClickSurePet(petId);
    }

    /// <summary>
    ///  关闭选人列表
    /// </summary>
    public void OnClickCloseHero()
    {
        PanelHero.gameObject.SetActive(false);

        // Children are first copied into a list, then destroyed from that list instead of from the
        // transform loop itself.
        List<GameObject> itemList = new List<GameObject>();
        foreach (Transform item in HeroContain.transform)
        {
            itemList.Add(item.gameObject);
        }
        for (int index = 0; index < itemList.Count; ++index) // 直接这样删除 有错误
        {
            UnityEngine.Object.DestroyObject(itemList[index]);
        }
        itemList.Clear();
        itemList = null;
    }

    /// <summary>
    ///  关闭选精灵列表
    /// </summary>
    public void OnClickClosePet()
    {
        PanelPet.gameObject.SetActive(false);

        List<GameObject> itemList = new List<GameObject>();
        foreach (Transform item in PetContain.transform)
        {
            itemList.Add(item.gameObject);
        }
        for (int index = 0; index < itemList.Count; ++index)
        {
            UnityEngine.Object.DestroyObject(itemList[index]);
        }
        itemList.Clear();
        itemList = null;
    }

    /// <summary>
    /// 确认出发
    /// </summary>
    public void OnClickEnterGame()
    {

        UIManager.instance.HidePanel("SelectModePanel", false);
        OnSureEnter();
    }

    /// <summary>
    /// The picks are written to game data before InitUserData and LoadingInGame run, so loading
    /// sees the chosen hero, pet and assist ids.
    /// </summary>
    public void OnSureEnter()
    {
        //重置pvp数据heroId;
        GameDataManager.setVal(G_DataType.HERO_ID, roleId1);
        GameDataManager.setVal(G_DataType.PET_ID, petId1);
        GameDataManager.setVal(G_DataType.HERO_ID2, roleId2);
        setHelpHeroPetId(petId2);

        Debug.LogError("role1:" + GameDataManager.getCurrentRoleId() + "/pet1:" + petId1 + "/role2:" + roleId2 + "/pet2:" + petId2);
        // pve模式进入前算战斗力
        GameDataManager.setVal(G_DataType.GAME_MODE, 4); //pve
        GameDataManager.setVal(G_DataType.PK_GAME_MODE, -1); 

        DataController.instance.CurSelectGameMode = GameMode.FightPVE;
        DataController.instance.InitUserData(roleId1);
        LoadingInGame.Show(5);
        UIManager.instance.HidePanel("Game_LevelPanel", false);
        UIManager.instance.HidePanel(Name, false);
    }


    #region  解锁 宠物 ，人物

    /// <summary>
    /// 处理角色购买解锁
    /// </summary>
    private void dealUnlockRole(bool force, ItemID mCurSelectRoleId)
    {
        Item roleItem = ItemManager.instance.GetItem(mCurSelectRoleId);
        RoleLevelProperty levelProperty = RoleConfig.getRoleLevelInfo((int)mCurSelectRoleId, 1);

        LogSender.SaveIntentPayInfo(PayReason.ADD, roleItem.itemId, 1, 1, PayPos.Pos_02_UnlockRole);

        ItemID priceItemId = ItemID.NONE;
        int priceItemCount = 0;

        // A coin price takes priority over a diamond price. If the chosen currency is spent, the
        // hero is granted, upgraded to its minimum shown level, its list item is redrawn and a
        // missing model is downloaded.
        PayConfigItem payConig = PayManager.getConfig(levelProperty.payConfigId);
        if (payConig.priceInCoin > 0)
        {
            priceItemId = ItemID.COIN;
            priceItemCount = payConig.priceInCoin;
        }
        else if (payConig.priceInDiamond > 0)
        {
            priceItemId = ItemID.DIAMOND;
            priceItemCount = payConig.priceInDiamond;
        }

        //扣钱
        if (priceItemId != ItemID.NONE)
        {
            if (ItemManager.instance.UseItem(priceItemId, priceItemCount))
            {
                bool tbIsCoin = priceItemId == ItemID.COIN ? true : false;
                SDKManager.instance.sdkInstance.buy("解锁人物", 1, tbIsCoin ? "1" : "2", priceItemCount);

                ItemManager.instance.AddItem(roleItem.itemId, 1);

                //解锁将自动提升到相应等级
                RoleShownConfig config = RoleConfig.getRoleShownConfig(roleItem.itemId);
                ItemManager.instance.UpgradeItemTo(roleItem.itemId, config.minLevel); //这一段用来提升用的，必须放到购买之后

                ReflashBuyHero();

                if (!RoleModelManager.instance.HasRoleModel((int)roleItem.itemId))
                {
                    Download(false, (int)roleItem.itemId);
                }
                return;
            }
        }

        // Reached when there is no coin or diamond price, or when spending it failed. A money
        // price is checked first, so it wins over a currency shortfall.
        int PAYKEY_ACTIVITY = 200;

        if (payConig.priceInMoney > 0)
        {
            // force is true only from RspUnlockRole after a successful payment, so the hero is
            // granted without charging again. If the model already exists, DownFinishToHelp
            // selects it at once.
            if (force)
            {
                ItemManager.instance.AddItem(roleItem.itemId, 1);
                RoleShownConfig config = RoleConfig.getRoleShownConfig(roleItem.itemId);
                ItemManager.instance.UpgradeItemTo(roleItem.itemId, config.minLevel);
                if (!RoleModelManager.instance.HasRoleModel((int)roleItem.itemId))
                {

                    Download(false, (int)roleItem.itemId);
                }
                else
                {
                    DownFinishToHelp();
                }
            }
            else
            {
                PaymentManager.instance.StartUpgrade(PAYKEY_ACTIVITY, 1, (int)roleItem.itemId, RspUnlockRole);
            }
        }
        else if (payConig.priceInCoin > 0)
        {
            UIManager.instance.showAlertTip("金币不足");
            PaymentManager.instance.StartBuyItem(PAYKEY_ACTIVITY, (int)ItemID.COIN, 30000, RspUnlockLackCoinOrDiamond);
        }
        else if (payConig.priceInDiamond > 0)
        {
            UIManager.instance.showAlertTip("钻石不足");
            PaymentManager.instance.StartBuyItem(PAYKEY_ACTIVITY, (int)ItemID.DIAMOND, 70, RspUnlockLackCoinOrDiamond);
        }
    }

    /// <summary>
    /// Without internet only an alert is shown, and UnlockRole/UnlockPet stay set. isEquip is
    /// passed only to the pet download UI.
    /// </summary>
    void Download(bool isPet, int itemId, bool isEquip = false)
    {
        if (!PaymentManager.instance.paymentSdk.isHaveInternet)
        {
            UIManager.instance.showAlertTip("网络异常，模型下载失败！");
        }
        else
        {
            if (isPet)
                 PetDownloadUI.Show((ItemID)itemId, isEquip);
            else
                 RoleDownloadUI.Show((ItemID)itemId);
        }
        
    }

    /// <summary>
    /// After a successful currency purchase, the unlock is retried with force false so the new
    /// balance is charged; on failure the pending hero is cleared.
    /// </summary>
    private void RspUnlockLackCoinOrDiamond(bool ret, int param1, int param2)
    {
        if (ret)
        {
            //购买成功，再来一次
            dealUnlockRole(false, instance.UnlockRole);
        }
        else
        {
            instance.UnlockRole = ItemID.NONE;
        }
    }


    /// <summary>
    /// After a successful payment, force true grants the hero directly, then the matching list item
    /// is redrawn with its new fight value.
    /// </summary>
    private void RspUnlockRole(bool ret, int param1, int param2)
    {
        if (ret)
        {
            //购买成功，再来一次
            dealUnlockRole(true, instance.UnlockRole);
            ReflashBuyHero();
        }
        else
        {
            instance.UnlockRole = ItemID.NONE;
        }
    }



    /// <summary>
    /// 处理精灵碎片
    /// </summary>
    /// <param name="force"></param>
    /// <param name="petId"></param>
    private void dealPay(bool force, ItemID petId)
    {
        // Tries fragments first, then coin or diamond, then a money payment, then buying the
        // missing currency. When no price is configured at all, the pet is granted for free.
        Pet mPetConfig = PetManager.SharedPetManager().getPet(petId);

        int payId = mPetConfig.unlockPayConfigId;
        PayConfigItem payConig = PayConfigManager.getPayConfig(payId);

        //扣除
        //先扣碎片
        if (payConig.buyInFragmentId > 0)
        {
            // A fragment purchase grants the pet, logs the collection, and returns without
            // changing the slot.
            if (ItemManager.instance.UseItem(payConig.buyInFragmentId, payConig.priceInFragment))
            {
                ItemManager.instance.AddItem(petId, 1);

                Item petItem = ItemManager.instance.CloneItem((int)petId);
                // 宠物解锁
                AldeniaManager.instance.logSender.SendCollectInfo(petItem, 9);

                return;
            }
        }

        ItemID priceItemId = ItemID.NONE;
        int priceItemCount = 0;
        if (payConig.priceInCoin > 0)
        {
            priceItemId = ItemID.COIN;
            priceItemCount = payConig.priceInCoin;
        }
        else if (payConig.priceInDiamond > 0)
        {
            priceItemId = ItemID.DIAMOND;
            priceItemCount = payConig.priceInDiamond;
        }


        //扣钱
        if (priceItemId != ItemID.NONE && ItemManager.instance.UseItem(priceItemId, priceItemCount))
        {
            ItemManager.instance.AddItem(petId, 1);
            return;
        }

        // force is true only from OnPayResult after a successful payment, so the pet is granted
        // without charging again.
        if (payConig.priceInMoney > 0)
        {
            if (force)
            {
                ItemManager.instance.AddItem(petId, 1);
                if (!PetModelManager.SharedPetModelManager().HasPetModel(petId))
                {
                    Download(true, (int)petId);
                }
                else
                {
                    DownFinishToHelp();
                }
            }
            else
            {
                LogSender.SaveIntentPayInfo(PayReason.ADD, (int)petId, 1, -1, PayPos.Pos_56_UnlockPet, "解锁宠物ID=" + petId);
                PaymentManager.instance.StartUpgrade(-1, 1, (int)petId, OnPayResult);
            }
        }
        else if (priceItemId != ItemID.NONE)
        {
            // Buys priceInLess of the missing currency; on success, PetUnlockLackCoinOrDiamond
            // retries dealPay with force false.
            LogSender.SaveIntentPayInfo(PayReason.ADD, (int)priceItemId, -1, payConig.priceInLess, PayPos.Pos_04_EquipSkinCoinExpensive);
            PaymentManager.instance.StartBuyItem(-1, (int)priceItemId, payConig.priceInLess, PetUnlockLackCoinOrDiamond);
        }
        else
        {
            ItemManager.instance.AddItem(petId, 1);
        }
    }

    private void OnPayResult(bool result, int param1, int param2)
    {
        if (result)
        {
            dealPay(true, instance.UnlockPet);
            ReflashBuyPet();
        }
        else
        {
            instance.UnlockPet = ItemID.NONE;
        }
    }


    private void PetUnlockLackCoinOrDiamond(bool result, int param1, int param2)
    {
        if (result)
        {
            dealPay(false, instance.UnlockPet);
        }
        else
        {
            instance.UnlockPet = ItemID.NONE;
        }
    }
    /// <summary>
    /// Finds the list item for the pending hero, recomputes its fight and redraws it. It does
    /// nothing when the list is closed and has no children.
    /// </summary>
    private void ReflashBuyHero()
    {
        for (int i = 0; i < HeroContain.transform.childCount; ++i)
        {
            PVEUIPrefabInfo pveInfo = HeroContain.transform.GetChild(i).GetComponent<PVEUIPrefabInfo>();
            if (pveInfo.id == (int)instance.UnlockRole)
            {
                pveInfo.mySelf.fight = (int)(gameInterface.GetFightById((int)instance.UnlockRole));
                HeroContain.transform.GetChild(i).GetComponent<PVEUIPrefabInfo>().Show(pveInfo.mySelf, !isTeachFristEnterPVEUI);
                break;
            }
        }
    }

    /// <summary>
    /// The pet version passes -1 as the role, so the fight value covers the pet alone.
    /// </summary>
    private void ReflashBuyPet()
    {
        for (int i = 0; i < PetContain.transform.childCount; ++i)
        {
            PVEUIPrefabInfo pveInfo = PetContain.transform.GetChild(i).GetComponent<PVEUIPrefabInfo>();
            if (pveInfo.id == (int)instance.UnlockPet)
            {
                pveInfo.mySelf.fight =(int) gameInterface.GetFightById(-1, (int)instance.UnlockPet);
                PetContain.transform.GetChild(i).GetComponent<PVEUIPrefabInfo>().Show(pveInfo.mySelf, !isTeachFristEnterPVEUI);
                break;
            }
        }
    }

    #endregion

    private void UpdatePrefabRoleInfo()
    {
        int count = RoleConfig.RoleCount;
        // 根据类型生成
        GeneratePrefabByType(count, HeroContain.transform, PveUIPrefabType.HERO);
    }
    private void UpdatePrefabPetInfo()
    {
        int count = PetManager.SharedPetManager().GetPetTotalCount();
        // 根据类型生成
        GeneratePrefabByType(count, PetContain.transform, PveUIPrefabType.PET);
    }
    /// <summary>
    /// List ids come from the index: heroes are i+100 and pets are i+31, so hero index 4 is id 104
    /// and pet index 2 is id 33. An owned item gets 出战 and an unowned one gets 助战; an item in
    /// either slot becomes 已出战.
    /// </summary>
    private void GeneratePrefabByType(int cout, Transform parent, PveUIPrefabType type)
    {
        for (int i = 0; i < cout; i++)
        {
            UIPrefabInfoShow model = new UIPrefabInfoShow();
            model.type = type;
            if (type == PveUIPrefabType.HERO)
            {
                model.Id = i+100;//获取id
                model.fight = (int)gameInterface.GetFightById( model.Id);
            }
            else
            {
                model.Id = i + 31;
                model.fight = (int)gameInterface.GetFightById(-1,  model.Id);
            }
            bool isShow = true;
            if (ItemManager.instance.GetItem((ItemID)model.Id).Count > 0)
            {
                model.curState = PveUISelectState.出战;
            }
            else
            {
                model.curState = PveUISelectState.助战;
            }

            // 精灵状态
            if (type == PveUIPrefabType.PET)
            {
                if (!isPetHaveMaster(model.Id)) // 没有主人的话
                {
                    isShow = false;
                }
                // Compares the index against each slot id minus 31, which matches model.Id to the
                // slot. An empty slot gives -32, which matches no index.
                if (i == petId1 - 31 || i == petId2 - 31) // 当前已装备
                {
                    model.curState = PveUISelectState.已出战;
                }
            }
            else if (type == PveUIPrefabType.HERO)
            {
                // Hero index 0 (id 100) never gets a list item.
                if (i == 0)
                {
                    isShow = false;
                }
                if (i == roleId1 - 100 || i == roleId2 - 100) // 当前已装备
                {
                    model.curState = PveUISelectState.已出战;
                }
            }

            if (isShow)
            {
                GameObject prefab = (GameObject)Instantiate(this.prefab);
                prefab.GetComponent<PVEUIPrefabInfo>().Show(model, !isTeachFristEnterPVEUI);
                prefab.transform.parent = parent.transform; ;
                prefab.transform.localScale = Vector3.one;
                prefab.transform.localPosition = Vector3.zero;
                prefab.GetComponent<UIDragScrollView>().scrollView = parent.GetComponent<UIScrollView>();
            }
        }

        // Repositions the grid with keepWithinPanel set false, then puts back its original
        // value.
        UIGrid grid = parent.GetComponent<UIGrid>();
        bool ret = grid.keepWithinPanel;
        grid.keepWithinPanel = false;
        grid.Reposition();
        grid.keepWithinPanel = ret;
    }

    /// <summary>
    /// A pet has a master when any role's shown config (ids 100 up to 100+RoleCount-1) names it as
    /// its pet. The scan stops at the first match.
    /// </summary>
    private bool isPetHaveMaster(int petId)
    {
        for (int i = 0; i < RoleConfig.RoleCount; i++)
        {
            RoleShownConfig pro = RoleConfig.getRoleShownConfig(100 + i);
            if (pro.petId == petId)
                return true;
        }
        return false;
    }

    // Update is called once per frame
    void Update()
    {

    }

}
