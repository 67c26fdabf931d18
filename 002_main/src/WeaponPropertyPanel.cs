/*
 * Show picks the current role's weapon and hands it to ShowForce, which opens the panel,
 * subscribes OnPayResult, records where the page came from and redraws. RefreshPage is the single
 * redraw step, run after opening and after each one-key upgrade; it recomputes the upgrade step,
 * labels, cheap-offer button and model. OnClose undoes what ShowForce set: it unsubscribes,
 * returns to the caller panel, drops the model and resets the step override before running the
 * saved back callback.
 */
using UnityEngine;

/// <summary>
/// The weapon page: the current role's weapon (or the weapon given to ShowForce) with its level,
/// attack and one-key upgrade price, its model, and an upgrade page and an enchant page. The
/// one-key upgrade goes through WeaponUpgradeController.dealPay (request 270, as the other one-key
/// weapon upgrades); while the page is open a paid request 270 applies it. When the timed cheap
/// offer is on (PlayerUtils "NeedShowCheapBtn"), m_CheapBuy is the offer button shown in place of
/// the buy or the one-key button.
/// On close it shows the panel it was opened from and runs the back callback.
/// </summary>
public class WeaponPropertyPanel : MonoBehaviour
{
    public const string Name = "WeapPropertyPanel";
    /// <summary>
    /// Request code shared by the one-key button's payment and OnPayResult; a paid result with any
    /// other code is ignored by this page.
    /// </summary>
    private const int REQ_ONEKEY_UPGRADE = 270;

    /// <summary>
    /// Set in Awake; ShowForce reads it right after ShowPanel, so it stays null until this
    /// component has woken.
    /// </summary>
    public static WeaponPropertyPanel instance;

    public UILabel labWeaponName;
    public UILabel labLevel;
    public UILabel labAttack;
    public UILabel labOneKeyPrice;
    public UILabel labEnchantFragment;
    public UISprite spWeaponIcon;
    public GameObject rlUpgradePage;
    public GameObject rlEnchantPage;
    public GameObject btnOneKeyUpgrade;
    public GameObject objMaxLevel;
    public GameObject objGuide;
    public GameObject objSnow;
    public Transform modelContainer;

    public GameObject CheapBuy_BuyWeapon;
    public GameObject CheapBuy_OneKey;
    /// <summary>
    /// Rebuilt on each RefreshPage: null when the offer is off, else whichever of the two offer
    /// buttons fits whether the weapon is owned.
    /// </summary>
    [HideInInspector]
    public GameObject m_CheapBuy;

    [HideInInspector]
    public EnterWeaponFrom from;
    [HideInInspector]
    public bool isFromGameLevelNote;
    [HideInInspector]
    public CallBack_Void onBackEvt;
    [HideInInspector]
    public WeaponProperty mCurWeapInfo;
    /// <summary>
    /// When not Step_None it overrides mCurStep in RefreshPage; dealOneKeyUpgrade sets it when the
    /// upgrade swapped the weapon, and OnClose clears it.
    /// </summary>
    [HideInInspector]
    public WeaponUpgradeStep mSencondStep = WeaponUpgradeStep.Step_None;

    private WeaponUpgradeStep mCurStep = WeaponUpgradeStep.Step_None;
    private string fromPanelName;
    private GameObject mWeaponModel;
    /// <summary>
    /// -1 means no model is shown; ShowModel compares this with the weapon id to skip rebuilding
    /// the same model.
    /// </summary>
    private int mModelWeaponId = -1;
    /// <summary>
    /// Lets objSnow be switched on at most once per opening; ClearSnowTag, run on close, rearms it.
    /// </summary>
    private bool bHasShowedSnow = false;

    void Awake()
    {
        instance = this;
    }

    public static void Show(EnterWeaponFrom from, string fromName = null, CallBack_Void onBack = null, bool isGuide = false)
    {
        ShowForce(from, fromName, onBack, isGuide, (int)RoleConfig.getRoleWeaponId(GameDataManager.getCurrentRoleId()));
    }

    public static void ShowForce(EnterWeaponFrom from, string fromName, CallBack_Void onBack, bool isGuide, int weaponId)
    {
        UIManager.instance.ShowPanel(Name, 0);
        // Removing before adding keeps a single subscription when ShowForce runs again while open;
        // a second handler would apply one paid upgrade twice.
        PaymentManager.instance.onPayResult -= instance.OnPayResult;
        PaymentManager.instance.onPayResult += instance.OnPayResult;
        instance.from = from;
        instance.fromPanelName = fromName;
        instance.onBackEvt = onBack;
        instance.mCurWeapInfo = WeaponConfig.getWeaponVO(weaponId);
        instance.objGuide.SetActive(isGuide);
        // RefreshPage runs before the page is chosen, so either page starts from the new weapon's
        // data.
        instance.RefreshPage();
        if (from == EnterWeaponFrom.GameLevelPanel)
            instance.OnClickShowEnchantPage();
        else
            instance.ShowUpgradePage();
    }

    public void RefreshPage()
    {
        checkStep();
        // Example: with the override Step_PreView_NextWeapon and checkStep giving Step_Max, step
        // is the override, so the one-key button stays visible.
        WeaponUpgradeStep step = mSencondStep != WeaponUpgradeStep.Step_None ? mSencondStep : mCurStep;

        labWeaponName.text = mCurWeapInfo.weaponName;
        labLevel.text = mCurWeapInfo.GetLevel() + "/" + mCurWeapInfo.maxLevel;
        labAttack.text = ((int)mCurWeapInfo.GetAttack()).ToString();
        spWeaponIcon.spriteName = mCurWeapInfo.Have() ? mCurWeapInfo.spriteName : mCurWeapInfo.spriteNameAtDisable;

        // An id with no config leaves the price label with its old text; a coin price wins over a
        // diamond one, and a diamond price over money.
        PayConfigItem payConfig = PayConfigManager.getPayConfig(mCurWeapInfo.oneKeyUpgradeConfigId);
        if (payConfig != null)
        {
            if (payConfig.priceInCoin > 0)
                labOneKeyPrice.text = payConfig.priceInCoin + "金币";
            else if (payConfig.priceInDiamond > 0)
                labOneKeyPrice.text = payConfig.priceInDiamond + "钻石";
            else
                labOneKeyPrice.text = payConfig.priceInMoney + "元";
        }
        // Exactly one of the one-key button and the max-level marker is active.
        btnOneKeyUpgrade.SetActive(step != WeaponUpgradeStep.Step_Max);
        objMaxLevel.SetActive(step == WeaponUpgradeStep.Step_Max);

        m_CheapBuy = null;
        if (PlayerUtils.GetInt("NeedShowCheapBtn", 0) == 1)
        {
            m_CheapBuy = mCurWeapInfo.Have() ? CheapBuy_OneKey : CheapBuy_BuyWeapon;
        }
        CheapBuy_BuyWeapon.SetActive(m_CheapBuy == CheapBuy_BuyWeapon);
        CheapBuy_OneKey.SetActive(m_CheapBuy == CheapBuy_OneKey);

        // activeSelf reflects the SetActive just above, so the snow shows only on the first
        // refresh where the one-key button is visible.
        if (!bHasShowedSnow && btnOneKeyUpgrade.activeSelf)
        {
            bHasShowedSnow = true;
            objSnow.SetActive(true);
        }

        ShowModel();
    }

    /// <summary>Works out the current weapon's upgrade step (unlock, upgrade, evolve, max).</summary>
    public void checkStep()
    {
        mCurStep = WeaponUpgradeController.CheckStep(mCurWeapInfo.weaponId);
    }

    public void ClearSnowTag()
    {
        bHasShowedSnow = false;
    }

    private void ShowModel()
    {
        // Same weapon with a live model: nothing to reload.
        if (mWeaponModel != null && mModelWeaponId == mCurWeapInfo.weaponId)
            return;
        DestoryModel();
        // The prefab must exist under Resources/Weapon with the weapon's prefabName.
        mWeaponModel = Instantiate(Resources.Load("Weapon/" + mCurWeapInfo.prefabName, typeof(GameObject))) as GameObject;
        // Parenting first, then resetting local position and scale, puts the model at the
        // container's origin at its own size.
        mWeaponModel.transform.parent = modelContainer;
        mWeaponModel.transform.localPosition = Vector3.zero;
        mWeaponModel.transform.localScale = Vector3.one;
        mModelWeaponId = mCurWeapInfo.weaponId;
    }

    public void DestoryModel()
    {
        if (mWeaponModel != null)
        {
            Destroy(mWeaponModel);
            mWeaponModel = null;
        }
        // Reset even when no model existed, so the next ShowModel always rebuilds.
        mModelWeaponId = -1;
    }

    private void ShowUpgradePage()
    {
        rlUpgradePage.SetActive(true);
        rlEnchantPage.SetActive(false);
    }

    public void OnClickShowEnchantPage()
    {
        rlUpgradePage.SetActive(false);
        rlEnchantPage.SetActive(true);
        // A weapon without an enchant config leaves the fragment label unchanged.
        if (WeaponEnchantManager.instance.WeaponEnchantConfigDict.ContainsKey(mCurWeapInfo.weaponId))
        {
            WeaponEnchantConfig config = WeaponEnchantManager.instance.WeaponEnchantConfigDict[mCurWeapInfo.weaponId];
            labEnchantFragment.text = ItemManager.instance.GetItem(config.costFragmentId).Count.ToString();
        }
    }

    public void OnClickOneKeyUpgrade()
    {
        UIMusicManager.instance.PlayButton(true);
        // false: nothing paid yet; a paid one-key upgrade comes back through OnPayResult with
        // true.
        dealOneKeyUpgrade(false);
    }

    /// <summary>
    /// One-key upgrade of the current weapon; force is true once the purchase has been paid (the
    /// cheap offer's result).
    /// </summary>
    public void dealOneKeyUpgrade(bool force)
    {
        int weaponId = mCurWeapInfo.weaponId;
        // dealPay can replace mCurWeapInfo through ref; the id saved just before detects the swap.
        WeaponUpgradeController.dealPay(REQ_ONEKEY_UPGRADE, force, false, true, false, ref mCurWeapInfo);
        if (mCurWeapInfo.weaponId != weaponId)
            mSencondStep = WeaponUpgradeStep.Step_PreView_NextWeapon;
        RefreshPage();
    }

    /// <summary>A paid one-key upgrade (request 270) is applied as dealPay applies it with force.</summary>
    public void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData)
    {
        if (resultCode == PaymentResultCode.PAYMENT_SUCCESS && requestCode == REQ_ONEKEY_UPGRADE)
            dealOneKeyUpgrade(true);
    }

    public void OnClose()
    {
        UIMusicManager.instance.PlayButton(true);
        // Unsubscribing first stops a late payment result from upgrading a weapon on a closed
        // page.
        PaymentManager.instance.onPayResult -= OnPayResult;
        m_CheapBuy = null;
        if (!string.IsNullOrEmpty(fromPanelName))
        {
            // The level panel is put back at depth -200; any other panel at ShowPanel's default
            // depth.
            if (fromPanelName == "Game_LevelPanel")
                UIManager.instance.ShowPanel(fromPanelName, -200);
            else
                UIManager.instance.ShowPanel(fromPanelName);
        }
        UIManager.instance.HidePanel(Name, false);
        DestoryModel();
        ClearSnowTag();
        mSencondStep = WeaponUpgradeStep.Step_None;
        isFromGameLevelNote = false;
        // The callback is copied and the fields cleared before it runs, so a callback that reopens
        // the page keeps its new onBackEvt and fromPanelName.
        CallBack_Void back = onBackEvt;
        fromPanelName = null;
        onBackEvt = null;
        if (null != back)
        {
            back();
        }
    }
}
