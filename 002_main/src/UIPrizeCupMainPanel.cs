/*
 * Drives a 20-entry medal (cup) collection panel along with a few small UI helpers.
 * PrizeCupMainPanel shows the cups on four swipeable pages and marks each cup as done or
 * purchasable. It listens for item-count and pet-upgrade events, and also runs its own payment
 * callbacks; either path refreshes one cup slot, animates the progress bar toward owned cups / 20,
 * and then calls GetReward to grant reward tiers one popup at a time. The shared isPlayingAnim
 * flag blocks clicks, paging and closing while the bar is animating. The remaining classes are a
 * complaint dialog, a weapon-enchant purchase prompt, an effect toggler and an enchant event type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Singleton-style panel: Awake stores the live instance in the static field, and the static Show
/// relies on that field being set.
/// </summary>
public class PrizeCupMainPanel : MonoBehaviour {

    /// <summary>
    /// Both manager references are filled in OnEnable, so any method that reads them before the
    /// first enable would see null.
    /// </summary>
    private PrizeCupDataManager m_PrizeCupMgr;
    private GrowLineDataManager m_GrowDataMgr;

    public static PrizeCupMainPanel instance = null;
    public const string Name = "UIPrizeCupMainPanel";

    public UILabel LabelNumCoin;
    public UILabel LabelNumDiamond;
    /// <summary>
    /// Pet id whose evolution DoPetEvolve started; OnPetUpgraded reacts only to evolve events for
    /// this id.
    /// </summary>
    private int curEvolvePetId = 0;

    /// <summary>
    /// nPageSize is declared but not read here; paging works on the fixed page indices 0 to 3
    /// instead.
    /// </summary>
    private const int nPageSize = 4;
    /// <summary>
    /// Number of cup slots. It also serves as the divisor for progress fractions and anchors the
    /// tail of the icon mapping in OnEnable.
    /// </summary>
    private const int CUP_MAX = 20;

    /// <summary>
    /// Page indicator dots. UpdatePagePoint activates only the dot whose index equals nCurPage.
    /// </summary>
    public GameObject[] Arr04Point;
    private int nCurPage = 0;

    public GameObject[] Arr04PageObj;

    /// <summary>
    /// Per-cup arrays that are indexed together by zero-based cup slot, so they must stay parallel
    /// to PrizeCupDataManager.vecPrizeCupVO.
    /// </summary>
    public GameObject[] Arr20ItemObj;
    public UILabel[] Arr20ItemLabCost;
    public UILabel[] Arr20ItemTitle;
    public TweenScale[] Arr20TweenScale;
    public UISprite[] Arr20ItemIcon;

    public UIAtlas NewPrizeAtlas;

    public GameObject BtnPrev;
    public GameObject BtnNext;

    /// <summary>
    /// Each label in VecCupNeedNum shows the medal count needed for reward tier p, as returned by
    /// getRwdNeedCupNum(p).
    /// </summary>
    public UISprite[] VecPrizeBkgImg;
    public UILabel[] VecCupNeedNum;

    /// <summary>
    /// //为了解决一个完成后有动画，同时出现多个其他完成则会出问题
    /// </summary>
    private bool isPlayingAnim = false;

    /// <summary>
    /// 进度条
    /// </summary>
    public UISprite ProgressBar;
    // 显示UI面板
    public static void Show()
    {
        // 显示UI面板
        UIManager.instance.ShowPanel(Name, 200);
        // Runs after ShowPanel, so the price labels of purchasable cups are rebuilt every time the
        // panel is shown.
        instance.UpdateBtnText();
    }



    void Awake()
    {
        instance = this;
    }

    void OnDisable()
    {
        // Mirrors the two addListener calls in OnEnable, so a hidden panel does not react to item
        // or pet events.
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeListener);

        GameEventDispatcher.removeListener("PetUpgradeEvent", OnPetUpgraded);
    }

    void UpdateTopInfo()
    {
        LabelNumCoin.text = ItemManager.instance.GetItem(ItemID.INGOT).Count.ToString();
        LabelNumDiamond.text = ItemManager.instance.GetItem(ItemID.GOLD).Count.ToString();
    }

    public void OnItemCountChangeListener(object sender, GameEvent evt)
    {
        // Which cup needs a refresh is decided by the item id range. Ids from SHUAIBING up to
        // SHUAIBING plus the pet count count as pets, role ids start at ROLE_MIN, and weapon ids
        // start at WEAPON_MIN. INGOT and GOLD only update the currency labels.
        ItemID itemId = ((ItemCountChangeEvent)evt).itemId;
        Item nItem = ItemManager.instance.GetItem(itemId);
        int nOwnCupNum;
        if (itemId >= ItemID.SHUAIBING && itemId < ItemID.SHUAIBING + PetManager.SharedPetManager().GetPetTotalCount())
        {//收集宝物
            nOwnCupNum = m_PrizeCupMgr.getOwnCupNum(true);

            UpdateItem(1);//注意此处1是数组的索引，勋章2是收集宝物的勋章
            ShowProgressBar(true);
            GetReward();
        }
        else if (itemId >= ItemID.ROLE_MIN && itemId < ItemID.ROLE_MIN + RoleConfig.RoleCount)
        {//解锁角色
            nOwnCupNum = m_PrizeCupMgr.getOwnCupNum(true);
            ShowProgressBar(true);
            GetReward();
        }
        else if (itemId >= ItemID.WEAPON_MIN && itemId < ItemID.WEAPON_MIN + WeaponConfig.WeaponCount)
        {//解锁全部武器
            nOwnCupNum = m_PrizeCupMgr.getOwnCupNum(true);

            // A weapon change can finish either cup 11 or cup 17, so zero-based slots 10 and 16
            // are both refreshed.
            UpdateItem(10);
            UpdateItem(16);

            ShowProgressBar(true);
            GetReward();
        }
        else if (itemId == ItemID.INGOT || itemId == ItemID.GOLD)
        {
            UpdateTopInfo();
        }
    }

    void OnPetUpgraded(object sender, GameEvent evt)
    {
        PetUpgradeEvent petUpgradeEvent = (PetUpgradeEvent)evt;

        // Ignores plain level-ups and evolutions of other pets. curEvolvePetId starts at 0 and is
        // set only in DoPetEvolve.
        if (petUpgradeEvent.isEvolve && petUpgradeEvent.petId == curEvolvePetId)
        {
            RspPetEvolve();
        }
    }

    void UpdateBtnText()
    {
        for (int p = 0; p < Arr20ItemObj.Length; p++)
        {
            // Only cups with CupType 3 get a price text. Labels of all other cups are left
            // untouched.
            bool bFree04 = 3 == m_PrizeCupMgr.vecPrizeCupVO[p].CupType;
            if (bFree04)
                Arr20ItemLabCost[p].text = GetCostDescOfItem(p);
        }
    }

    void OnEnable()
    {
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeListener);

        GameEventDispatcher.addListener("PetUpgradeEvent", OnPetUpgraded);

        m_PrizeCupMgr = PrizeCupDataManager.instance;
        m_GrowDataMgr = GrowLineDataManager.instance;
        nCurPage = 0;

        BtnPrev.gameObject.SetActive(false);
        Arr04PageObj[nCurPage].gameObject.SetActive(true);
        UpdatePagePoint();

        // Icon sprite lists. vectest1 covers the first six slots and the last two, and vectest3
        // covers slots 6 to 17.
        string[] vectest1 = new string[] { "cup_16", "cup_12", "cup_1", "cup_5", "cup_17", "cup_11", "cup_10", "cup_15" };

        string[] vectest3 = new string[] {   "cup_4", "cup_18",
                                               "cup_8",  "cup_7",  "cup_2", "cup_3",
                                             "cup_19",
                                              "cup_6","cup_20",
                                               "cup_13",  "cup_9", "cup_14"};

        // Worked mapping: slot 3 gets vectest1[3]; slot 10 gets vectest3[4]; slot 18 gets
        // vectest1[8 - (20 - 18)] = vectest1[6]; slot 19 gets vectest1[7].
        for (int p = 0; p < Arr20ItemObj.Length; p++)
        {
            Arr20ItemTitle[p].text = m_PrizeCupMgr.vecPrizeCupVO[p].Title;

            if (p < 6)
            {
                Arr20ItemIcon[p].atlas = NewPrizeAtlas;
                Arr20ItemIcon[p].spriteName = vectest1[p];

            }
            else if (p > 17)
            {
                Arr20ItemIcon[p].atlas = NewPrizeAtlas;
                Arr20ItemIcon[p].spriteName = vectest1[vectest1.Length - (CUP_MAX - p)];
            }
            else
            {
                Arr20ItemIcon[p].atlas = NewPrizeAtlas;
                Arr20ItemIcon[p].spriteName = vectest3[p - 6];
            }
        }
        for (int p = 0; p < VecCupNeedNum.Length; p++)
        {

            // Appends the medal-unit suffix to the medal count each reward tier requires.
            VecCupNeedNum[p].text = m_PrizeCupMgr.getRwdNeedCupNum(p).ToString() + "个勋章";
        }
        UpdateTopInfo();
        UpdateItems();
        UpdateReward();
        // Passing false sets the bar instantly without animation, so reopening the panel does not
        // replay the fill.
        ShowProgressBar(false);
        // The panel always reopens on page 0, with every other page hidden and only the Next
        // button visible.
        Arr04PageObj[0].animation.Play("PrizeCupRightIn");
        Arr04PageObj[0].gameObject.SetActive(true);
        Arr04PageObj[1].gameObject.SetActive(false);
        Arr04PageObj[2].gameObject.SetActive(false);
        Arr04PageObj[3].gameObject.SetActive(false);
        BtnPrev.gameObject.SetActive(false);
        BtnNext.gameObject.SetActive(true);
        // Grants any rewards that became available while the panel was closed.
        GetReward();
    }

    void GetReward()
    {
        // Rewards are only granted while the panel is active, because the reward popup chains back
        // into this method.
        if (!gameObject.active)
            return;

        // Checks the four reward tiers in order. For tiers 0 to 2, the first one that is gettable
        // is marked gotten before its popup is shown, and the loop then breaks. Passing GetReward
        // as the popup callback makes the next gettable tier appear only after the current popup
        // closes.
        for (int p = 0; p < 4; p++)
        {
            if (m_PrizeCupMgr.isRwdGettable(p))
            {
                if (p != 3)
                {
                    m_PrizeCupMgr.setRwdGotten(p);

                    List<DropItem> vecDropItem = new List<DropItem>();
                    DropItem dropitem = m_PrizeCupMgr.getPrizeCupReward(m_PrizeCupMgr.getRwdNeedCupNum(p));
                    vecDropItem.Add(dropitem);

                    LevelOverRewardUI.Show(vecDropItem, GetReward, RewardType.PRIZECUP_REWARD);

                    break;
                }
                else
                {
                    // Tier 3 is not marked here. It goes through the SDK's getPuzzlePieceData, and
                    // RspGetRealGift marks it gotten only when ret is true.
                    AldeniaManager.instance.aldeniaSDK.getPuzzlePieceData(RspGetRealGift);
                }
            }
        }
    }

    public void RspGetRealGift(bool ret)
    {
        if (ret)
        {
            m_PrizeCupMgr.setRwdGotten(3);
            LevelOverRewardUI.Show(null, null, RewardType.NORMAL_SHOW);
        }
    }

    public void ShowProgressBar(bool bShowProgressBar)
    {
        if (!gameObject.active)
        {
            return;
        }
        if (bShowProgressBar == true)
        {
            // The coroutine is started by name so that StopCoroutine can cancel it by the same
            // name. A new target therefore restarts the animation from the bar's current fill
            // instead of running two animations at once.
            if (!isPlayingAnim)
                StartCoroutine("updateProgressBarAnim", m_PrizeCupMgr.getOwnCupNum(false) / (float)(20));
            else
            {
                StopCoroutine("updateProgressBarAnim");
                StartCoroutine("updateProgressBarAnim", m_PrizeCupMgr.getOwnCupNum(false) / (float)(20));
            }

        }

        else
        {
            // Instant path: sets the fill directly from the owned medal count.
            ProgressBar.fillAmount = m_PrizeCupMgr.getOwnCupNum(true) / (float)20;
        }
    }

    /// <summary>
    /// Raises fillAmount by 0.01 per frame until it reaches target, and the last step is clamped to
    /// target. Going from 0.25 to 0.30 takes about five frames. When the bar is already at or above
    /// target, the loop does not run and the flag is cleared at once, so the bar never moves down
    /// on this path.
    /// </summary>
    IEnumerator updateProgressBarAnim(float target)
    {
        // While this is true, item clicks, paging, the shop button and closing are all ignored.
        isPlayingAnim = true;
        float value = ProgressBar.fillAmount;

        float backups = value;


        while (value < target)
        {
            value += 0.01f;

            if (value >= target)
            {
                value = target;
            }
            else
            {
                backups += 0.01f;
            }
            ProgressBar.fillAmount = value;
            yield return 1;
        }
        isPlayingAnim = false;
    }

    /// <summary>
    /// Recomputes every slot. The tip sprite shows for purchasable (CupType 3) cups that are not
    /// done, and the stamp shows for done cups. Unlike UpdateItem, this plays no tween and no
    /// sound.
    /// </summary>
    public void UpdateItems()
    {
        for (int p = 0; p < Arr20ItemObj.Length; p++)
        {
            bool bFree20 = false;
            bool bDone = false;

            bFree20 = 3 == m_PrizeCupMgr.vecPrizeCupVO[p].CupType;
            bDone = m_PrizeCupMgr.vecPrizeCupVO[p].IsDone();
            Arr20ItemObj[p].transform.FindChild("SpriteTip").gameObject.SetActive(bFree20 && !bDone);
            Arr20ItemObj[p].transform.FindChild("SpriteStamp").gameObject.SetActive(bDone);

        }
    }
    /// <summary>
    /// Refreshes one zero-based slot, plays its scale tween and, while the panel is active, the
    /// medal sound. Out-of-range indices are ignored.
    /// </summary>
    public void UpdateItem(int index)
    {
        if (index >= 0 && index < Arr20ItemObj.Length)
        {
            bool bFree20 = 3 == m_PrizeCupMgr.vecPrizeCupVO[index].CupType;
            bool bDone = m_PrizeCupMgr.vecPrizeCupVO[index].IsDone();
            Arr20ItemObj[index].transform.FindChild("SpriteTip").gameObject.SetActive(bFree20 && !bDone);
            Arr20ItemObj[index].transform.FindChild("SpriteStamp").gameObject.SetActive(bDone);
            Arr20TweenScale[index].Play();

            if(gameObject.active)UIMusicManager.instance.PlayPrizeCupGotten();
        }
    }
    
    public void UpdateReward()
    {
    }

    public void OnClose()
    {
        // Closing is ignored while the progress bar is animating.
        if (isPlayingAnim)
        {
        }
        else
        {
            nCurPage = 0;

            // Reactivates the level model before hiding this panel.
            ModelLevel_Gamelevel.self.gameObject.SetActive(true);

            UIManager.instance.HidePanel(Name, false);
        }
    }

    public void OnClickShopBuy()
    {
        if (isPlayingAnim == true)
            return;
        UIMusicManager.instance.PlayButton();
        // The camera call here is paired with the front call in OnBackFromShop when the shop
        // returns.
        RoleCamera.instance.back(2);
        ShopUI.Show(null, 1000, OnBackFromShop);
        
    }

    public void OnClickTest()
    {
        // Raises the login-day counter through the data manager and then redraws the cup states.
        m_PrizeCupMgr.TestAddLoginDayMax();
        UpdateItems();
    }

    private void OnBackFromShop()
    {
        RoleCamera.instance.front(4);
    }

    public void OnClickPrev()
    {
        if (isPlayingAnim == true)
            return;
        // Page changes wait until the current page's animation has finished, so rapid presses
        // cannot skip pages or overlap animations.
        if (nCurPage > 0 && !Arr04PageObj[nCurPage].animation.isPlaying)
        {
            Arr04PageObj[nCurPage].animation.Play("PrizeCupRightOut");

            // Previous slides the old page out to the right and the new one in from the right;
            // OnClickNext uses the Left animations. Button visibility is recomputed for pages 0 to
            // 3.
            nCurPage--;
            Arr04PageObj[nCurPage].gameObject.SetActive(true);
            Arr04PageObj[nCurPage].animation.Play("PrizeCupRightIn");
            BtnNext.gameObject.SetActive(nCurPage < 3);
            BtnPrev.gameObject.SetActive(nCurPage > 0);
            UpdatePagePoint();
        }
    }

    public void OnClickNext()
    {
        if (isPlayingAnim == true)
            return;


        if (nCurPage < 3 && !Arr04PageObj[nCurPage].animation.isPlaying)
        {
            Arr04PageObj[nCurPage].animation.Play("PrizeCupLeftOut");

            nCurPage++;
            Arr04PageObj[nCurPage].gameObject.SetActive(true);
            Arr04PageObj[nCurPage].animation.Play("PrizeCupLeftIn");
            BtnNext.gameObject.SetActive(nCurPage < 3);
            BtnPrev.gameObject.SetActive(nCurPage > 0);
            UpdatePagePoint();
        }
    }

    void UpdatePagePoint()
    {
        for (int p = 0; p < Arr04Point.Length; p++)
        {
            Arr04Point[p].gameObject.SetActive(p == nCurPage);
        }
    }

    /// <summary>
    /// Builds the price text for a purchasable cup. index + 1 gives the one-based cup number used
    /// by OnClickItem. Cups that are not CupType 3, or whose number has no case here, get an empty
    /// string.
    /// </summary>
    private string GetCostDescOfItem(int index)
    {
        ChargeItem ci = null;
        PayConfigItem payConfigItem = null;
        chargeConfig config = null;
        int configId = 0;
        WeaponProperty curWeapInfo = null;
        bool bFree20 = 3 == m_PrizeCupMgr.vecPrizeCupVO[index].CupType;
        if (bFree20)
        {
            switch (index + 1)
            {
                case 2:
                    ci = PaymentManager.instance.FindChargeItemByTag("petgift");
                    if (ci != null && ci.content != null && ci.content.Count > 0)
                    {
                        configId = ci.content[0].chargeId;
                        config = PaymentManager.instance.getChargeItem(configId);
                        // Takes the first charge id in the tagged charge item. The label is empty
                        // if the tag, its content or the charge config is missing.
                        return config != null ? config.money + "元购买" : "";
                    }
                    else
                    {
                        return "";
                    }

                case 6:
                    ci = PaymentManager.instance.FindChargeItemByTag("wakeRole");
                    if (ci != null && ci.content != null && ci.content.Count > 0)
                    {
                        configId = ci.content[0].chargeId;
                        config = PaymentManager.instance.getChargeItem(configId);
                        return config != null ? config.money + "元购买" : "";
                    }
                    else
                    {
                        return "";
                    }
                case 7:
                    // Shows the price of the next VIP level, meaning the current level + 1.
                    VIPPanelShowMessage msg = VipManager.instance.getVIPShowMessage((VipManager.instance.getVipLevel() + 1));
                    return msg == null ? "" : msg.price + "元购买";
                case 9:
                    ci = PaymentManager.instance.FindChargeItemByTag("rolegift");
                    if (ci != null && ci.content != null && ci.content.Count > 0)
                    {
                        configId = ci.content[0].chargeId;
                        config = PaymentManager.instance.getChargeItem(configId);
                        return config != null ? config.money + "元购买" : "";
                    }
                    else
                    {
                        return "";
                    }
                case 11:
                    configId = (int)RoleConfig.getRoleWeaponId(GameDataManager.getCurrentRoleId());
                    curWeapInfo = WeaponConfig.getWeaponVO(configId);
                    payConfigItem = PayManager.getConfig(curWeapInfo.callPayConfigId);
                    // Priority order is coin price, then diamond, then money. The first positive
                    // value wins, and the same order is used in cases 12 and 17.
                    if (payConfigItem.priceInCoin > 0)
                    {
                        return payConfigItem.priceInCoin + "金币购买";
                    }
                    else if (payConfigItem.priceInDiamond > 0)
                    {
                        return payConfigItem.priceInDiamond + "钻石购买";
                    }
                    else if (payConfigItem.priceInMoney > 0)
                    {
                        return payConfigItem.priceInMoney + "元购买";
                    }
                    else
                    {
                        return "";
                    }
                case 12:
                    int rid = (int)RoleConfig.getRoleWeaponId(GameDataManager.getCurrentRoleId());
                    // The dictionary is keyed by the current role's weapon id, the same key
                    // RspWeaponEnchant and DoWeaponEnchant use.
                    WeaponEnchantConfig cfg = WeaponEnchantManager.instance.WeaponEnchantConfigDict[rid];
                    WeaponEnchantInfo wei = new WeaponEnchantInfo(cfg);
                    payConfigItem = PayManager.getConfig(wei.SuperEnchantPayId);
                    if (payConfigItem.priceInCoin > 0)
                    {
                        return payConfigItem.priceInCoin + "金币购买";
                    }
                    else if (payConfigItem.priceInDiamond > 0)
                    {
                        return payConfigItem.priceInDiamond + "钻石购买";
                    }
                    else if (payConfigItem.priceInMoney > 0)
                    {
                        return payConfigItem.priceInMoney + "元购买";
                    }
                    else
                    {
                        return "";
                    }
                case 14:
                    int configId2 = 0;

                    // Choosing the pet only for the label. Use the current pet, or the first owned
                    // pet from SHUAIBING through BAIHU, or else SHUAIBING. This differs from
                    // DoPetEvolve, which shows an alert when no pet is owned.
                    int curPetId = GameDataManager.getCurrentPetId();
                    if (curPetId == -1)
                    {
                        for (int i = (int)ItemID.SHUAIBING; i <= (int)ItemID.BAIHU; ++i)
                        {
                            if (ItemManager.instance.GetItem(i).Count > 0)
                            {
                                curPetId = i;
                                break;
                            }
                        }
                        if (-1 == curPetId)
                        {
                            curPetId = (int)ItemID.SHUAIBING;
                        }
                    }

                    Pet m_pet = PetManager.SharedPetManager().getPet((ItemID)curPetId);
                    EvolveInfo info = null;
                    // An owned pet is priced by the evolution data for its current level. An
                    // unowned pet is priced by the level-1 data.
                    if (ItemManager.instance.GetItem(curPetId).Count > 0)
                    {
                        info = PetManager.SharedPetManager().getEvolutionData((ItemID)curPetId, m_pet.m_Level);


                        configId2 = info.quickEvolvePayConfigId;

                    }
                    else
                    {
                        info = PetManager.SharedPetManager().getEvolutionData((ItemID)curPetId, 1);

                        configId2 = info.quickEvolvePayConfigId;
                    }
                    payConfigItem = PayConfigManager.getPayConfig(configId2);

                    // Only a money price is shown for this cup. Coin and diamond prices produce an
                    // empty label.
                    return payConfigItem != null && payConfigItem.priceInMoney > 0 ? payConfigItem.priceInMoney + "元购买" : "";
                case 17:
                    configId = (int)RoleConfig.getRoleWeaponId(GameDataManager.getCurrentRoleId());
                    Item weapon = ItemManager.instance.GetItem(configId);
                    curWeapInfo = WeaponConfig.getWeaponVO(configId);
                    payConfigItem = PayManager.getConfig(curWeapInfo.oneKeyUpgradeConfigId);

                    if (payConfigItem.priceInCoin > 0)
                    {
                        return payConfigItem.priceInCoin + "金币购买";
                    }
                    else if (payConfigItem.priceInDiamond > 0)
                    {
                        return payConfigItem.priceInDiamond + "钻石购买";
                    }
                    else if (payConfigItem.priceInMoney > 0)
                    {
                        return payConfigItem.priceInMoney + "元购买";
                    }
                    else
                    {
                        return "";
                    }
                default:
                    return "";
            }
        }
        else
        {
            return "";
        }
    }

    public void OnClickItem(GameObject obj)
    {
        if (isPlayingAnim == true)
            return;


        // The cup number comes from the last two characters of the clicked object's name, so those
        // characters must be digits. A name ending in "07" gives 7, which reads vecPrizeCupVO[6].
        string strLastTwo = obj.name.Substring(obj.name.Length - 2);
        int nTwo = int.Parse(strLastTwo);
        if (3 == m_PrizeCupMgr.vecPrizeCupVO[nTwo - 1].CupType)
        {
            // Only purchasable cups that are not yet done start an action. Each case below starts
            // a payment or flow, and its callback or item event later refreshes the matching
            // zero-based slot.
            if (m_PrizeCupMgr.vecPrizeCupVO[nTwo - 1].IsDone() == false)
            {
                switch (nTwo)
                {
                    case 2:
                        PetManager.SharedPetManager().mInf.BuyAllPet(PayPos.PET_EVOLVE);
                        break;
                    case 6:
                        DoRoleWakeup();


                        break;

                    case 7:
                        VipManager.instance.BuyVIP(PayReason.SYSTEMPAY, -1, PayPos.PET_EVOLVE, (bool ret, int p1, int p2) =>
                        {
                            // The VIP callback refreshes slot 6, the zero-based position of cup 7,
                            // and then updates the bar and rewards.
                            int nOwnCupNum = m_PrizeCupMgr.getOwnCupNum(true);

                            UpdateItem(6);
                            ShowProgressBar(true);
                            GetReward();
                        });
                        break;

                    case 9:
                        DoUnlockAllRole();

                        break;
                    case 11:

                        DoWeaponBuy();

                        break;
                    case 12:

                        DoWeaponEnchant();

                        break;
                    case 14:
                        DoPetEvolve();
                        break;
                    case 17:
                        DoWeaponEvolve();

                        break;

                    default:
                        break;

                }


            }
        }
    }


    //回调代码
    public void RspBuyRole(bool ret, int param2, int param3)
    {
        if (ret)
        {
            // Called back after the "rolegift" purchase that DoUnlockAllRole starts. It refreshes
            // slot 8, which is cup 9.
            int nOwnCupNum = m_PrizeCupMgr.getOwnCupNum(true);

            UpdateItem(8);

            ShowProgressBar(true);

            GetReward();
        }
    }

    //购买精灵并进化的回调
    public void RspPetEvolve()
    {
        // Reached through OnPetUpgraded once the evolution that DoPetEvolve started has completed.
        // It refreshes slot 13, which is cup 14.
        int nOwnCupNum = m_PrizeCupMgr.getOwnCupNum(true);

        UpdateItem(13);

        ShowProgressBar(true);

        GetReward();

        UIManager.instance.showAlertTip("恭喜你已经完成精灵进化。");
    }

    //武器进阶的回调
    void RspWeaponEnchant(bool ret, int param1, int param2)
    {
        if (ret)
        {
            // Rebuilds the enchant info for the current role's weapon, using the same key as
            // DoWeaponEnchant.
            int nBack = (int)RoleConfig.getRoleWeaponId(GameDataManager.getCurrentRoleId());
            WeaponEnchantConfig cfg = WeaponEnchantManager.instance.WeaponEnchantConfigDict[nBack];
            WeaponEnchantInfo wei = new WeaponEnchantInfo(cfg);

            // Slot 0's level value is overwritten before use. When curUnLockIndex is 0, the item
            // is then upgraded to level 501.
            wei.EnchantLevelValues[0] = 500;

            // Upgrades the enchant item at the current unlock index and then adds one of it. Slot
            // 11, which is cup 12, is refreshed afterwards.
            ItemManager.instance.UpgradeItemTo(wei.EnchantIdList[wei.curUnLockIndex], wei.EnchantLevelValues[wei.curUnLockIndex] + 1);
            ItemManager.instance.AddItem(wei.EnchantIdList[wei.curUnLockIndex], 1);

            int nOwnCupNum = m_PrizeCupMgr.getOwnCupNum(true);

            UpdateItem(11);

            ShowProgressBar(true);

            GetReward();
        }
    }

    /// <summary>
    /// Callback for the "wakeRole" payment started by DoRoleWakeup. It refreshes slot 5, which is
    /// cup 6.
    /// </summary>
    void RspAllRoleUnlock(bool ret, int param1, int param2)
    {
        if (ret == true)
        {
            int nOwnCupNum = m_PrizeCupMgr.getOwnCupNum(true);

            UpdateItem(5);
            ShowProgressBar(true);
            GetReward();
        }
    }

    void DoUnlockAllRole()
    {
        LogSender.SaveIntentPayInfo(PayReason.SYSTEMPAY, -2, -1, -1, PayPos.PET_EVOLVE);
        // The charge tag depends on isCTCard(): cards reporting true use "ct_rolegift", all others
        // use "rolegift". Both routes call back into RspBuyRole.
        if (PaymentManager.instance.paymentSdk.isCTCard())
        {
            PaymentManager.instance.StartPayByTag(460, "ct_rolegift", 1, RspBuyRole);
        }
        else
        {
            PaymentManager.instance.StartPayByTag(460, "rolegift", 1, RspBuyRole);
        }
    }

    void DoRoleWakeup()
    {
        LogSender.SaveIntentPayInfo(PayReason.UPGRADE_ITEM, GameDataManager.getCurrentRoleId(), 6, CUP_MAX, PayPos.PET_EVOLVE);

        PaymentManager.instance.StartPayByTag(261, "wakeRole", 1, RspAllRoleUnlock);
    }

    void DoPetEvolve()
    {
        int configId = 0;
        bool isUnlockPet = false;
        int nLevel = 0;

        // Same pet choice as in GetCostDescOfItem, except that when no pet in SHUAIBING..BAIHU is
        // owned, the player gets an alert and no payment starts.
        int curPetId = GameDataManager.getCurrentPetId();
        if (curPetId == -1)
        {
            for (int i = (int)ItemID.SHUAIBING; i <= (int)ItemID.BAIHU; ++i)
            {
                if (ItemManager.instance.GetItem(i).Count > 0)
                {
                    curPetId = i;
                    break;
                }
            }
            if (-1 == curPetId)
            {
                UIManager.instance.showAlertTip("请先解锁宠物，再进化宠物。");
                return;
            }
        }

        Pet m_pet = PetManager.SharedPetManager().getPet((ItemID)curPetId);
        EvolveInfo info = null;
        // An owned pet pays for a quick evolve to its evolution level + 1. An unowned pet pays its
        // unlock config at level 1, with isUnlockPet set to true.
        if (ItemManager.instance.GetItem(curPetId).Count > 0)
        {
            info = PetManager.SharedPetManager().getEvolutionData((ItemID)curPetId, m_pet.m_Level);

            LogSender.SaveIntentPayInfo(PayReason.UPGRADE_ITEM, curPetId, info.evolveLevel - 1, m_pet.m_Level, PayPos.PET_EVOLVE);
            configId = info.quickEvolvePayConfigId;
            nLevel = info.level + 1;
            isUnlockPet = false;
        }
        else
        {
            LogSender.SaveIntentPayInfo(PayReason.SYSTEMPAY, curPetId, 1, 2, PayPos.PET_EVOLVE);
            configId = m_pet.unlockPayConfigId;
            nLevel = 1;
            isUnlockPet = true;
        }

        PayConfigItem payItem = PayConfigManager.getPayConfig(configId);

        // Set before dealPay so that the PetUpgradeEvent raised by the purchase matches in
        // OnPetUpgraded.
        curEvolvePetId = curPetId;

        PetUpgradeController.dealPay(payItem, (ItemID)curPetId, isUnlockPet, true, false, nLevel);
    }

    void DoWeaponBuy()
    {
        int nBack = (int)RoleConfig.getRoleWeaponId(GameDataManager.getCurrentRoleId());
        LogSender.SaveIntentPayInfo(PayReason.SYSTEMPAY, nBack, 1, 2, PayPos.PET_EVOLVE);


        WeaponProperty vo = WeaponConfig.getWeaponVO(nBack);


        // Completion is not handled here. The weapon item change arrives through
        // ItemCountChangeEvent, which refreshes slots 10 and 16.
        if (WeaponUpgradeController.dealPay(210, false, false, false, true, ref vo))
        {

        }
    }

    void DoWeaponEnchant()
    {
        // Ownership check: the weapon item id is HAMMER offset by role id - 100. A role id of 100
        // checks HAMMER itself, and 101 checks HAMMER + 1.
        if (ItemManager.instance.GetItem((int)ItemID.HAMMER + GameDataManager.getCurrentRoleId() - 100).Count <= 0)
        {
            UIManager.instance.showAlertTip("请先解锁对应的武器，再进行进化。");
            return;
        }
        int nBack = (int)RoleConfig.getRoleWeaponId(GameDataManager.getCurrentRoleId());
        WeaponEnchantConfig cfg = WeaponEnchantManager.instance.WeaponEnchantConfigDict[nBack];
        WeaponEnchantInfo wei = new WeaponEnchantInfo(cfg);

        LogSender.SaveIntentPayInfo(PayReason.WEAPON_ENCHANT, wei.EnchantIdList[0], wei.EnchantIdList[0], 21, PayPos.PET_EVOLVE);

        // Starts a one-step upgrade of the first enchant id. RspWeaponEnchant applies the result
        // when ret is true.
        PaymentManager.instance.StartOneUpgrade(282, wei.EnchantIdList[0], RspWeaponEnchant);
    }

    void DoWeaponEvolve()
    {
        int nBack = (int)RoleConfig.getRoleWeaponId(GameDataManager.getCurrentRoleId());
        Item weapon = ItemManager.instance.GetItem(nBack);
        if (weapon.Count <= 0)
        {
            UIManager.instance.showAlertTip("请先解锁对应的武器，再进行进化。");
            return;
        }

        // The weapon property panel is shown and hidden once before the payment call, without
        // being left on screen.
        UIManager.instance.ShowPanel("WeapPropertyPanel", 0);
        UIManager.instance.HidePanel("WeapPropertyPanel", false);

        LogSender.SaveIntentPayInfo(PayReason.SYSTEMPAY, nBack, 1, 11, PayPos.PET_EVOLVE);

        WeaponProperty vo = WeaponConfig.getWeaponVO(nBack);

        // As with DoWeaponBuy, completion shows up through the weapon item-count event rather than
        // through this return value.
        if (WeaponUpgradeController.dealPay(270, false, false, true, false, ref vo))
        {

        }
    }


    void Update()
    {
        // Input only applies while this panel is the top panel, so keys and swipes do not page it
        // behind a popup.
        if (UIManager.instance.GetTopPanel() != this.gameObject)
            return;

        if (Input.GetKeyDown(KeyCode.A))
        {
            OnClickPrev();
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            OnClickNext();
        }

        int touchCount = Input.touchCount;
        // When no fingers are down, swipe tracking resets, so each new gesture can trigger at most
        // one page turn.
        if (touchCount == 0)
        {
            mouse = Vector2.zero;
            active = true;
            startTouch = false;
        }
        else if (touchCount == 1 && active)
        {
            Touch touch0 = Input.GetTouch(0);

            // A gesture is only tracked if it is first seen in the Began phase. Touches already in
            // progress when tracking resets are ignored.
            if (!startTouch)
            {
                if (touch0.phase == TouchPhase.Began)
                {
                    startTouch = true;
                }
                else
                {
                    startTouch = false;
                    return;
                }
            }
           
            if (mouse != Vector2.zero)
            {
                Vector2 mouseUpdate = touch0.position;

                // The dot product of the unit up vector with the movement direction is the sine of
                // the vertical component. When its absolute value is below 0.6, the motion is
                // mostly horizontal.
                float curAngle = Vector2.Dot(mouseUp, (mouseUpdate - mouse).normalized);

                if (curAngle > -angleValue && curAngle < angleValue)
                {
                    // Distance is measured from where the touch started. Example: a move from
                    // (100,200) to (70,205) gives a dot of about 0.16 and a leftward distance of
                    // 30, which is at least 20, so the panel goes to the next page.
                    if (mouse.x - mouseUpdate.x >= length)
                    {
                        Debug.Log("left!!!!!" + (mouse.x - mouseUpdate.x));
                        OnClickNext();
                        // Clearing active blocks any further page turns until every finger is
                        // lifted.
                        active = false;
                    }
                    else if (mouseUpdate.x - mouse.x >= length)
                    {
                        Debug.Log("right!!!!!" + (mouseUpdate.x - mouse.x));
                        OnClickPrev();
                        active = false;
                    }
                    else
                    {
                     
                    }
                }
                else
                {
                    
                }
            }
            else
            {
                // The first frame of a tracked touch only records its start position. A zero
                // vector serves as the "not recorded" marker.
                mouse = touch0.position;
                
            }
        }
    }

    /// <summary>
    /// Swipe state: mouse holds the touch start position, mouseUp is the reference direction for
    /// the angle test, angleValue is the dot-product limit, and length is the minimum horizontal
    /// travel in pixels.
    /// </summary>
    Vector2 mouse = Vector2.zero;
    Vector2 mouseUp = new Vector2(0, 1);
    private float angleValue = 0.6f;
    private float length = 20;
    bool active = true;
    private bool startTouch = false;
}




//评价
public class UIOnlineComplain : MonoBehaviour
{

    /// <summary>
    /// Despite its name, this is an instance field that holds a reference to itself, not a shared
    /// static.
    /// </summary>
    [HideInInspector]
    public UIOnlineComplain instance;

    [HideInInspector]
    static public string Name = "UIOnlineComplain";


    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public static void Show()
    {
        UIManager.instance.ShowPanel(Name, 2000);
    }

    public void OnCloseClick()
    {
        UIManager.instance.HidePanel(Name, true);
    }
    public void OnComplainClick()
    {
        // Opens the SDK's openKefu screen and then hides this dialog.
        AldeniaManager.instance.aldeniaSDK.openKefu();
        OnCloseClick();
    }

    /// <summary>
    /// Routes the generic close through the same hide path as the close button.
    /// </summary>
    void OnClose()
    {
        OnCloseClick();
    }
}

//武器进阶需要进化
public class UIWeaponEnchantNeedEvoPanel : MonoBehaviour
{
    public const string Name = "UIWeaponEnchantNeedEvoPanel";

    public static UIWeaponEnchantNeedEvoPanel instance;

    public UILabel payLabel;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public static void Show()
    {
        // Refresh runs right after ShowPanel through the static instance, so Awake must have run
        // before Show is called.
        UIManager.instance.ShowPanel(Name, 1500);
        instance.Refresh();
    }

    void Refresh()
    {
        // The price comes from the one-key upgrade config of the weapon currently held by
        // WeaponPropertyPanel. If that config is missing, the label keeps its old text.
        PayConfigItem con = PayConfigManager.getPayConfig(WeaponPropertyPanel.instance.mCurWeapInfo.oneKeyUpgradeConfigId);
        if (con != null)
        {
            // On iOS the label uses the first positive price, checking coin, then diamond, then
            // money. On other platforms it always shows the money price, even when that price is
            // zero.
            if (DataController.IsIos)
            {
                if (con.priceInCoin > 0)
                {
                    payLabel.text = con.priceInCoin + "金币一键进化";
                }
                else if (con.priceInDiamond > 0)
                {
                    payLabel.text = con.priceInDiamond + "钻石一键进化";
                }
                else if (con.priceInMoney > 0)
                {
                    payLabel.text = con.priceInMoney + "元购买一键进化";
                }
                else
                {
                    Debug.LogError("there is wrong !");
                }
            }
            else
            {
                payLabel.text = con.priceInMoney + "元购买一键进化";
            }
        }
    }

    public void OnEvoClick()
    {
        // Hands the purchase to WeaponPropertyPanel's one-key upgrade and closes this prompt.
        WeaponPropertyPanel.instance.OnClickOneKeyUpgrade();
        OnCloseClick();
    }

    public void OnCloseClick()
    {
        UIManager.instance.HidePanel(Name, true);
    }

    void OnClose()
    {
        OnCloseClick();
    }
}



//炸弹附魔需要使用的action
public class WeaponEnchantController:MonoBehaviour
{
    public List<GameObject> EffectList;
    int curIndex=0;

    /// <summary>
    /// Activates effects 0 through showindex and deactivates the rest. With four effects and
    /// showindex 1, entries 0 and 1 are on and 2 and 3 are off. A negative index turns them all
    /// off, and an index past the end turns them all on.
    /// </summary>
    public void SetEnchantShow(int showindex)
    {
        curIndex = showindex;

        for (int p = 0;p< EffectList.Count; p++)
        {
            if(p<=showindex)
            {
                EffectList[p].SetActive(true);
            }
            else
            {
                EffectList[p].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns the index most recently passed to SetEnchantShow, or 0 if it has never been called.
    /// </summary>
    public int GetIndex()
    {
        return curIndex;
    }
}

/// <summary>
/// Game event tagged "WeaponEnchantEvent" that carries the id of the enchanted weapon to its
/// listeners.
/// </summary>
public class WeaponEnchantEvent : GameEvent
{
    public const string EVT_TAG = "WeaponEnchantEvent";

    public int weaponId;

    public WeaponEnchantEvent(int weaponId) : base(EVT_TAG)
    {
        this.weaponId = weaponId;
    }
}
