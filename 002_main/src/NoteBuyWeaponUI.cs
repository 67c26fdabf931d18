/*
 * Shows a panel offering to unlock the role that owns a given weapon, and runs that unlock. Show
 * opens the panel and stores a close callback. ShowPage subscribes to pay results and item-upgrade
 * events, finds the owning role, and lets Refresh fill the labels from weapon, skill and role pay
 * configs. UnLockRole spends coins or diamonds when the player has enough, and otherwise starts a
 * purchase. A successful purchase comes back through OnPayResult and re-enters the unlock with
 * force set. Back runs the callback, hides the panel and removes both subscriptions.
 */
using UnityEngine;

public class NoteBuyWeaponUI : MonoBehaviour
{
    /// <summary>
    /// Panel name given to UIManager by both ShowPanel and HidePanel, so the two calls always
    /// address the same panel.
    /// </summary>
    private const string Name = "NoteUnlockRoleUI";

    private const int PAY_RESULT_SUCCESS = 1;
    /// <summary>
    /// Request code attached to every purchase this panel starts; it is the only code OnPayResult
    /// acts on.
    /// </summary>
    private const int REQUEST_ROLE_UNLOCK = 510;
    private const int UPGRADE_ID_ROLE = 1;
    private const int SummonFrom_Note_BuyWeapon = 17;

    /// <summary>
    /// Assigned in Awake. Show dereferences it, so the panel object must have awoken before Show
    /// runs.
    /// </summary>
    public static NoteBuyWeaponUI instance;

    private WeaponProperty mWeapon;
    /// <summary>
    /// Role item id resolved from the weapon in ShowPage; Refresh and dealUnlockRole both look up
    /// the role's price through it.
    /// </summary>
    private int curWeaponRoleId;

    public UILabel labTitle;
    public UILabel labSkill;
    public UILabel labPower;
    public UILabel labNextWeapon;
    public UILabel unlockPayLabel;
    public UILabel unlock315Label;

    /// <summary>
    /// Callback passed to Show and invoked by Back before the panel hides; it may be null.
    /// </summary>
    CallBack_Void onCloseEvt;





    void Awake()
    {
        instance = this;
    }


    /// <summary>
    /// The callback is stored before ShowPage runs, so a close triggered while the page is being
    /// built still reaches it.
    /// </summary>
    public static void Show(int weaponId, CallBack_Void callback)
    {
        UIManager.instance.ShowPanel(Name, 2000);
        instance.onCloseEvt = callback;
        instance.ShowPage(weaponId);
    }

    void ShowPage(int weaponId)
    {
        // Both subscriptions are undone only in Back.
        PaymentManager.instance.onPayResult += OnPayResult;
        GameEventDispatcher.addListener("ItemUpgradeEvent", onUpgradeEvent);


		// Must run before Refresh, which reads the role id to find the price.
		curWeaponRoleId = WeaponConfig.FindWeaponOwner (weaponId);


        Refresh(weaponId);
    }

    /// <summary>
    /// Labels show level 1 of the weapon and the name of its next-level weapon. The price comes
    /// from the role's level-1 pay config, checked coin, then diamond, then money, so the first
    /// positive price wins. For example, coin 0 and diamond 50 gives TryShowPaymentNote(label, 50,
    /// 2). If every price is zero the note stays hidden and the caption is left unchanged.
    /// </summary>
    void Refresh(int weaponId)
    {
        mWeapon = WeaponConfig.getWeaponVO(weaponId);
        labTitle.text = mWeapon.weaponName;

        WeaponLevelProperty weaponLevelInfo = WeaponConfig.getWeaponLevelInfo(weaponId, 1);
        labPower.text = "+" + weaponLevelInfo.powerAdd;

        int skillId = mWeapon.skillId;
        SkillProperty skill = SkillConfig.getInstance().getSkill(skillId);
        labSkill.text = skill.skillName;

        WeaponProperty nextWeapon = WeaponConfig.getWeaponVO(mWeapon.nextLevelWeaponId);
        labNextWeapon.text = nextWeapon.weaponName;

        // The whole price section, including unlock315Label, is skipped when unlockPayLabel is not
        // wired.
        if (unlockPayLabel != null)
        {
            unlockPayLabel.gameObject.SetActive(false);
			Item itemRole = ItemManager.instance.GetItem(curWeaponRoleId);
			RoleLevelProperty roleLevelInfo = RoleConfig.getRoleLevelInfo(curWeaponRoleId, 1);
            PayConfigItem config = PayManager.getConfig(roleLevelInfo.payConfigId);
            if (config.priceInCoin > 0)
            {
                
                unlock315Label.text = "购 买";
                DataController.instance.TryShowPaymentNote(unlockPayLabel, config.priceInCoin, 3);
            }
            else if (config.priceInDiamond > 0)
            {
                unlock315Label.text = "购 买";
                DataController.instance.TryShowPaymentNote(unlockPayLabel, config.priceInDiamond, 2);
            }
            else if (config.priceInMoney > 0)
            {
                // For real-money prices the amount goes into the caption and the note is passed 0.
                unlock315Label.text = config.priceInMoney + "元购买";
                DataController.instance.TryShowPaymentNote(unlockPayLabel, 0.0f, 1);
            }
        }
    }




    /// <summary>
    /// Called with force false from the button and with force true only from OnPayResult. Coin is
    /// preferred over diamond; money is not a spendable item here. If UseItem succeeds, the role is
    /// granted, raised to its minimum shown level and reported to the SDK ("1" for coin, "2" for
    /// diamond), and the method returns. Otherwise it falls through to start a purchase.
    /// </summary>
    void dealUnlockRole(bool force)
    {
        Item item = ItemManager.instance.GetItem(curWeaponRoleId);
		RoleLevelProperty roleLevelInfo = RoleConfig.getRoleLevelInfo(curWeaponRoleId, 1);
		LogSender.SaveIntentPayInfo(PayReason.PayReason_SummonWeapon, item.itemId, 1, SummonFrom_Note_BuyWeapon, PayPos.PayPos_Note_BuyWeapon, "");
        ItemID useItemId = ItemID.ItemType_None;
        int useItemCount = 0;
        PayConfigItem payConfig = PayManager.getConfig(roleLevelInfo.payConfigId);
        if (payConfig.priceInCoin > 0)
        {
            useItemId = ItemID.ItemType_Coin;
            useItemCount = payConfig.priceInCoin;
        }
        else if (payConfig.priceInDiamond > 0)
        {
            useItemId = ItemID.ItemType_Diamand;
            useItemCount = payConfig.priceInDiamond;
           
        }
        // Skipped for money-only or unpriced roles, whose useItemId stays None.
        if (useItemId != ItemID.ItemType_None)
        {
            

            if (ItemManager.instance.UseItem(useItemId, useItemCount))
            {
                ItemManager.instance.AddItem(item.itemId, 1);
				RoleShownConfig itemShownLevel = RoleConfig.getRoleShownConfig(item.itemId);
				ItemManager.instance.UpgradeItemTo(item.itemId, itemShownLevel.minLevel);
				UIManager.instance.showAlertTip("解锁 " + item.name + " 成功");
                if (useItemId == ItemID.ItemType_Coin)
                    SDKManager.instance.sdkInstance.buy("解锁人物", 1, "1", useItemCount);
                else
                    SDKManager.instance.sdkInstance.buy("解锁人物", 1, "2", useItemCount);

                return;
            }
        }

		// Reached when the currency is short or the price is in money.
		int requestCode = REQUEST_ROLE_UNLOCK;
        if (payConfig.priceInMoney > 0)
        {
            // With force, payment has already completed, so the role is granted directly. Without
            // force, StartUpgrade begins the payment, and its success returns here via
            // OnPayResult.
            if (force)
            {
                ItemManager.instance.AddItem(item.itemId, 1);
				RoleShownConfig itemShownLevel = RoleConfig.getRoleShownConfig(item.itemId);
				ItemManager.instance.UpgradeItemTo(item.itemId, itemShownLevel.minLevel);
				UIManager.instance.showAlertTip("解锁 " + item.name + " 成功");
            }
            else
            {
				PaymentManager.instance.StartUpgrade(requestCode, UPGRADE_ID_ROLE, item.itemId);
            }
        }
        else if (payConfig.priceInCoin > 0)
        {
            UIManager.instance.showAlertTip("金币不足");
            PaymentManager.instance.StartBuyItem(requestCode, ItemID.ItemType_Coin, payConfig.priceInLess > 0 ? payConfig.priceInLess : 10000);
        }
        else if (payConfig.priceInDiamond > 0)
        {
            UIManager.instance.showAlertTip("钻石不足");
            PaymentManager.instance.StartBuyItem(requestCode, ItemID.ItemType_Diamand, payConfig.priceInLess > 0 ? payConfig.priceInLess : 70);
        }
    }
    /// <summary>
    /// Shared exit for OnClose, Refuse and the upgrade listener. The callback runs before the panel
    /// hides and before the listeners are removed.
    /// </summary>
    void Back()
    {
        if (onCloseEvt != null)
        {
            onCloseEvt();
        }
        UIManager.instance.HidePanel(Name, false);
        PaymentManager.instance.onPayResult -= OnPayResult;
        GameEventDispatcher.removeListener("ItemUpgradeEvent", onUpgradeEvent);
    }

    public void OnClose()
    {
        Back();

    }

    public void Refuse()
    {
        Back();
    }



    public void UnLockRole()
    {
        dealUnlockRole(false);
    }


    /// <summary>
    /// Failures and any request code other than REQUEST_ROLE_UNLOCK are ignored.
    /// </summary>
    public void OnPayResult(int requestCode, int resultCode, int chargeID, bool alreadyAddToUserData)
    {
        if (resultCode != PAY_RESULT_SUCCESS)
        {
            return;
        }

        if (requestCode == REQUEST_ROLE_UNLOCK)
        {
            dealUnlockRole(true);
        }
    }


    /// <summary>
    /// Closes on an upgrade of any item tagged role, not only the one this panel offers. A
    /// non-ItemUpgradeEvent argument makes the cast throw.
    /// </summary>
    public void onUpgradeEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;



        Item item = ItemManager.instance.GetItem(e.itemId);
        if (item.tag == "role")
        {

            Back();
        }
    }
}
