/*
 * Charges for game actions and runs a death screen where the player revives by tapping a button.
 * NewPayManager handles unlocking roles, one-key role wake-up, weapon unlock/evolve/upgrade, pet
 * unlock/upgrade and resurrection. Each of these first spends in-game currency; if that fails, it
 * starts a real-money payment or a currency top-up through PaymentManager. The request's arguments
 * are kept in static fields, so the payment callback can call the same deal method again with
 * force set to true, which applies the effect without charging. New_ClickResurrectionUI counts
 * taps against a timer and revives the player, or opens a gift purchase at a server-set tap. The
 * static newReeurrectionTimes counter limits how often ShowPreDieUI opens the panel.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class NewPayManager : MonoBehaviour
{
    /// <summary>
    /// CurSelectRoleId and unlockRoleBack keep the last role request so the payment callbacks can
    /// replay it. A second request made before the callback arrives overwrites them.
    /// </summary>
    private static int CurSelectRoleId = 0;
    private static CallBack_Void_B unlockRoleBack = null;
    private static CallBack_Void_B roleWakeUpBack = null;
    private static int CurSelectWeaponId = 0;
    /// <summary>
    /// Only OnPayCheapBuyWeaponResult reads this, as the weapon to upgrade with the unlock flag
    /// set.
    /// </summary>
    private static WeaponID wId = WeaponID.无;
    private static CallBack_Void_B weaponPayBack = null;
    private static int CurSelectPetId = 0;
    /// <summary>
    /// The t_ fields keep every dealPetPay argument, so OnPayResult and OnPayCheapCallPetResult can
    /// replay the same pet request with force true.
    /// </summary>
    private static CallBack_Void_B t_call = null;
    private static PayConfigItem t_config = null;
    private static bool t_unlcok = false;
    private static bool t_quick = false;
    private static bool t_evolve = false;
    private static int t_tolevel = 0;
    /// <summary>
    /// Kept so that OnPayForResurrect can pass the same callback back into dealResurrectPay.
    /// </summary>
    private static CallBack_Void_B resurrect_call = null;

    /// <summary>
    /// Coin or diamond is tried first; on success the role is added, raised to its minLevel,
    /// call(true) fires and the method returns. Otherwise a money price either unlocks directly
    /// when force is set or starts a payment. When only a currency price exists, a top-up purchase
    /// is opened instead.
    /// </summary>
    public static void dealUnlockRole(int id, bool force, CallBack_Void_B call)
    {
        CurSelectRoleId = id;
        unlockRoleBack = call;
        Item item = ItemManager.instance.GetItem(id);
        RoleLevelProperty info = RoleConfig.getRoleLevelInfo(id, 1);
        LogSender.SaveIntentPayInfo(PayReason.进行购买, item.itemId, 1, 1, PayPos.人物系统, "");
        ItemID buyKey = ItemID.无;
        int buyValue = 0;
        // The price comes from the role's level-1 entry. Coin wins over diamond, so a config with
        // both prices only ever charges ItemID.金币.
        PayConfigItem pcfg = PayManager.getConfig(info.payConfigId);
        if (pcfg.priceInCoin > 0)
        {
            buyKey = ItemID.金币;
            buyValue = pcfg.priceInCoin;
        }
        else if (pcfg.priceInDiamond > 0)
        {
            buyKey = ItemID.钻石;
            buyValue = pcfg.priceInDiamond;
        }
        if (buyKey != ItemID.无)
        {
            // UseItem's boolean result is the only affordability test here; when it is false,
            // control falls through to the money and top-up branches.
            if (ItemManager.instance.UseItem(buyKey, buyValue))
            {
                // The third argument tells the SDK which currency was spent: "1" for coin, "2" for
                // diamond.
                SDKManager.instance.sdkInstance.buy("解锁人物", 1, buyKey == ItemID.金币 ? "1" : "2", buyValue);
                ItemManager.instance.AddItem(item.itemId, 1); //解锁战士
                RoleShownConfig config = RoleConfig.getRoleShownConfig(item.itemId);
                // The role is added and then upgraded to RoleShownConfig.minLevel, so a new role
                // starts at that level.
                ItemManager.instance.UpgradeItemTo(item.itemId, config.minLevel); //升级该战士
                if (call != null)
                {
                    call(true);
                }
                return;
            }
        }
        // Every PaymentManager call in this method is sent with request code 200.
        int requestCode = 200;
        // The money price is checked before the shortfall branches. A config with both a money
        // price and a coin price therefore goes to real-money payment when coin is short, not to a
        // coin top-up.
        if (pcfg.priceInMoney > 0)
        {

            // force skips any charge. The callbacks in this class pass true only after their
            // payment has succeeded.
            if (force)
            {
                ItemManager.instance.AddItem(item.itemId, 1); //解锁战士
                RoleShownConfig config = RoleConfig.getRoleShownConfig(item.itemId);
                ItemManager.instance.UpgradeItemTo(item.itemId, config.minLevel); //升级该战士
                if (call != null)
                {
                    call(true);
                }
            }
            else
            {
                PaymentManager.instance.StartUpgrade(requestCode, 1, item.itemId, RspUnlockRole);
            }
        }
        else if (pcfg.priceInCoin > 0)
        {
            UIManager.instance.showAlertTip("金币不足");
            // The top-up is a fixed 30000 whatever the price is. RspUnlockLackCoinOrDiamond then
            // retries with force false, so the bought currency is spent on the unlock.
            PaymentManager.instance.StartBuyItem(requestCode, (int)ItemID.金币, 30000, RspUnlockLackCoinOrDiamond);

        }
        else if (pcfg.priceInDiamond > 0)
        {
            UIManager.instance.showAlertTip("钻石不足");
            // A fixed 70 of ItemID.钻石 is bought, and the retry goes through the same callback as
            // the coin case.
            PaymentManager.instance.StartBuyItem(requestCode, (int)ItemID.钻石, 70, RspUnlockLackCoinOrDiamond);
        }
    }

    /// <summary>
    /// force stays false on this retry because the role still has to be paid for out of the
    /// topped-up currency.
    /// </summary>
    static void RspUnlockLackCoinOrDiamond(bool ret, int param1, int param2)
    {
        if (ret)
        {
            dealUnlockRole(CurSelectRoleId, false, unlockRoleBack);
        }
    }

    /// <summary>
    /// After a successful money payment the replay uses force true, so nothing is charged twice. A
    /// false ret does nothing, and unlockRoleBack is not called.
    /// </summary>
    static void RspUnlockRole(bool ret, int param1, int param2)
    {
        if (ret)
        {
            dealUnlockRole(CurSelectRoleId, true, unlockRoleBack);
        }
    }

    /// <summary>
    /// Does the same as RspUnlockRole, but first marks the warrior gift as bought in
    /// UIBigGiftsManager.
    /// </summary>
    static void OnPayCheapUnLockResult(bool ret, int param2, int param3)
    {
        if (ret)
        {
            UIBigGiftsManager.instance.MarkBuyWarriorGift();
            dealUnlockRole(CurSelectRoleId, true, unlockRoleBack);
        }
    }

    //一键升级人物
    public static void dealOneKeyWakeUp(int id, bool force, CallBack_Void_B call)
    {
        // Follows the same currency-then-money flow as dealUnlockRole, priced by the role's
        // wakeUpPayConfigId.
        CurSelectRoleId = id;
        roleWakeUpBack = call;
        Item item = ItemManager.instance.GetItem(id);
        RoleShownConfig config = RoleConfig.getRoleShownConfig(id);
        PayConfigItem pcfg = PayManager.getConfig(config.wakeUpPayConfigId);
        LogSender.SaveIntentPayInfo(PayReason.一键升级, item.itemId, 5, 20, PayPos.人物系统, "");
        ItemID buyKey = ItemID.无;
        int buyValue = 0;

        if (pcfg.priceInCoin > 0)
        {
            buyKey = ItemID.金币;
            buyValue = pcfg.priceInCoin;
        }
        else if (pcfg.priceInDiamond > 0)
        {
            buyKey = ItemID.钻石;
            buyValue = pcfg.priceInDiamond;
        }

        if (buyKey != ItemID.无)
        {
            if (ItemManager.instance.UseItem(buyKey, buyValue))
            {
                // Raises the role by 6 - Level levels, so it lands at level 6. For example, a
                // level-2 role gets UpgradeItem(id, 4).
                ItemManager.instance.UpgradeItem(id, (6 - item.Level));
                if (buyKey == ItemID.金币)
                    SDKManager.instance.sdkInstance.buy("一键解锁人物", 1, "1", buyValue);
                else
                    SDKManager.instance.sdkInstance.buy("一键解锁人物", 1, "2", buyValue);
                if (call != null)
                {
                    call(true);
                }
                return;
            }
        }

        // 261 is used for the currency top-ups; the money branch passes the same value as a
        // literal with tag "wakeRole".
        int requestCode = 261;
        if (pcfg.priceInMoney > 0)
        {
            if (force)
            {
                ItemManager.instance.UpgradeItem(id, (6 - item.Level));
                if (call != null)
                {
                    call(true);
                }
            }
            else
            {
                PaymentManager.instance.StartPayByTag(261, "wakeRole", 1, OnPayRoleOneKeyWakeUpResult);
            }
        }
        else if (buyKey == ItemID.金币)
        {
            // buyKey is set whenever the config has a coin or diamond price, so these branches run
            // only after UseItem failed. The top-up calls pass no callback, so the wake-up is not
            // retried by itself.
            UIManager.instance.showAlertTip("金币不足");
            PaymentManager.instance.StartBuyItem(requestCode, ItemID.金币, 10000);
        }
        else if (buyKey == ItemID.钻石)
        {
            UIManager.instance.showAlertTip("钻石不足");
            PaymentManager.instance.StartBuyItem(requestCode, ItemID.钻石, 70);
        }
    }

    /// <summary>
    /// Marks the warrior gift as bought, then replays the stored wake-up with force true.
    /// </summary>
    static void OnPayRoleCheapOneKeyWakeUpResult(bool result, int param2, int param3)
    {
        if (result)
        {
            UIBigGiftsManager.instance.MarkBuyWarriorGift();
            dealOneKeyWakeUp(CurSelectRoleId, true, roleWakeUpBack);
        }
    }

    /// <summary>
    /// Replays the wake-up from CurSelectRoleId and roleWakeUpBack with force true, so nothing is
    /// charged again.
    /// </summary>
    static void OnPayRoleOneKeyWakeUpResult(bool result, int param2, int param3)
    {
        if (result)
        {
            dealOneKeyWakeUp(CurSelectRoleId, true, roleWakeUpBack);
        }
    }

    /// <summary>
    /// Returns true when the effect was applied in this call, either paid in currency or forced.
    /// Returns false when a payment or top-up was started, or when the config has no price at all.
    /// </summary>
    public static bool dealWeaponPay(int requestCode, int id, WeaponPayByType type, bool force, CallBack_Void_B call)
    {
        CurSelectWeaponId = id;
        weaponPayBack = call;
        WeaponProperty weaponVO = WeaponConfig.getWeaponVO(id);
        PayConfigItem payConfig = null;
        if (type == WeaponPayByType.武器进化)
        {
            // Evolution is priced by the weapon it turns into, not by the current one.
            WeaponProperty nextWeaponVO = WeaponConfig.getWeaponVO(weaponVO.nextLevelWeaponId);
            payConfig = PayManager.getConfig(nextWeaponVO.callPayConfigId);
        }
        else if (type == WeaponPayByType.武器一键升级)
        {
            payConfig = PayManager.getConfig(weaponVO.oneKeyUpgradeConfigId);
        }
        else if (type == WeaponPayByType.武器解锁)
        {
            payConfig = PayManager.getConfig(weaponVO.callPayConfigId);
        }
        else
        {
            WeaponLevelProperty property = WeaponConfig.getWeaponLevelInfo(weaponVO.weaponId);
            payConfig = PayManager.getConfig(property.payConfigId);
        }
        ItemID costKey = ItemID.无;
        int costValue = 0;
        if (payConfig.priceInCoin > 0)
        {
            costKey = ItemID.金币;
            costValue = payConfig.priceInCoin;
        }
        else if (payConfig.priceInDiamond > 0)
        {
            costKey = ItemID.钻石;
            costValue = payConfig.priceInDiamond;
        }
        if (costKey != ItemID.无)
        {
            if (ItemManager.instance.UseItem(costKey, costValue))
            {
                if (type == WeaponPayByType.武器一键升级)
                {
                    // weaponVO moves to the next-level entry, but QuickUpgradeWeapon is given the
                    // original id saved in srcWeaponId.
                    int srcWeaponId = weaponVO.weaponId;
                    weaponVO = WeaponConfig.getWeaponVO(weaponVO.nextLevelWeaponId);
                    WeaponConfig.QuickUpgradeWeapon(((WeaponID)srcWeaponId));
                    if (costKey == ItemID.金币)
                        SDKManager.instance.sdkInstance.buy("一键升级武器", 1, "1", costValue);
                    else
                        SDKManager.instance.sdkInstance.buy("一键升级武器", 1, "2", costValue);
                }
                else
                {
                    if (type == WeaponPayByType.武器进化)
                    {
                        // weaponVO is replaced by the evolved weapon, so the UpgradeWeapon call
                        // below acts on the new weapon id.
                        weaponVO = WeaponConfig.getWeaponVO(weaponVO.nextLevelWeaponId);
                        if (costKey == ItemID.金币)
                            SDKManager.instance.sdkInstance.buy("进化武器", 1, "1", costValue);
                        else
                            SDKManager.instance.sdkInstance.buy("进化武器", 1, "2", costValue);
                    }
                    else
                    {

                        if (type == WeaponPayByType.武器解锁)
                        {
                            if (costKey == ItemID.金币)
                                SDKManager.instance.sdkInstance.buy("召唤武器", 1, "1", costValue);
                            else
                                SDKManager.instance.sdkInstance.buy("召唤武器", 1, "2", costValue);

                            // On the currency path only unlock calls call(true). Evolve, plain
                            // upgrade and one-key upgrade return true without calling it.
                            if (null != call)
                                call(true);
                        }
                        else
                        {
                            if (costKey == ItemID.金币)
                                SDKManager.instance.sdkInstance.buy("升级武器", 1, "1", costValue);
                            else
                                SDKManager.instance.sdkInstance.buy("升级武器", 1, "2", costValue);
                        }
                    }
                    // The second argument is true for unlock and evolution, and false for a plain
                    // level upgrade.
                    WeaponConfig.UpgradeWeapon(((WeaponID)weaponVO.weaponId), type == WeaponPayByType.武器解锁 || type == WeaponPayByType.武器进化);
                    if (null != WeaponPropertyPanel.instance)
                    {
                        // When the property panel is open and was entered from GameLevelPanel, it
                        // switches to the enchant page after the change.
                        if (WeaponPropertyPanel.instance.from == EnterWeaponFrom.GameLevelPanel)
                            WeaponPropertyPanel.instance.OnClickShowEnchantPage();
                    }
                }
                return true;
            }
        }
        if (payConfig.priceInMoney > 0)
        {
            if (force)
            {
                // The forced path applies the same effects as the currency path but sends no SDK
                // purchase report, and it calls call for every type.
                if (type == WeaponPayByType.武器一键升级)
                {
                    int srcWeaponId = weaponVO.weaponId;
                    weaponVO = WeaponConfig.getWeaponVO(weaponVO.nextLevelWeaponId);
                    WeaponConfig.QuickUpgradeWeapon(((WeaponID)srcWeaponId));
                }
                else
                {
                    if (type == WeaponPayByType.武器进化)
                    {
                        weaponVO = WeaponConfig.getWeaponVO(weaponVO.nextLevelWeaponId);
                    }
                    WeaponConfig.UpgradeWeapon(((WeaponID)weaponVO.weaponId), type == WeaponPayByType.武器解锁 || type == WeaponPayByType.武器进化);
                }
                if (null != call)
                    call(true);
                return true;
            }
            else
            {
                // Only one-key upgrade registers a replay callback, OnPayOneKeyUpResult, which
                // uses request code 270. The other types start StartUpgrade with no callback.
                if (type == WeaponPayByType.武器一键升级)
                {
                    LogSender.SaveIntentPayInfo(PayReason.进行购买, weaponVO.nextLevelWeaponId, 1, 11, PayPos.武器升级处按钮进行一键升级, "");
                    PaymentManager.instance.StartOneUpgrade(requestCode, 1100, OnPayOneKeyUpResult);
                }
                else
                {
                    PaymentManager.instance.StartUpgrade(requestCode, 1, 1100);
                }
                return false;
            }
        }
        else if (payConfig.priceInCoin > 0)
        {
            UIManager.instance.showAlertTip("金币不足");
            // The top-ups are fixed amounts (10000 coin, 70 diamond) and have no callback, so the
            // method returns false and nothing is retried.
            PaymentManager.instance.StartBuyItem(requestCode, ItemID.金币, 10000);
            return false;
        }
        else if (payConfig.priceInDiamond > 0)
        {
            UIManager.instance.showAlertTip("钻石不足");
            PaymentManager.instance.StartBuyItem(requestCode, ItemID.钻石, 70);
            return false;
        }
        // This line is reached only when the config has no coin, diamond or money price; nothing
        // is applied.
        return false;
    }

    static void OnPayCheapBuyWeaponResult(bool result, int param2, int param3)
    {
        if (result)
        {
            UIBigGiftsManager.instance.MarkBuyWarriorGift();
            // wId is upgraded with the unlock flag set.
            WeaponConfig.UpgradeWeapon(wId, true);
        }
    }

    static void OnPayCheapOneKeyUpResult(bool result, int param2, int param3)
    {
        if (result)
        {
            UIBigGiftsManager.instance.MarkBuyWarriorGift();
            // Marks the warrior gift as bought, then replays the one-key upgrade with force true.
            dealWeaponPay(270, CurSelectWeaponId, WeaponPayByType.武器一键升级, true, weaponPayBack);
        }
    }

    static void OnPayOneKeyUpResult(bool result, int param2, int param3)
    {
        if (result)
        {
            // Replays the stored one-key upgrade with force true, so the weapon is upgraded
            // without another charge.
            dealWeaponPay(270, CurSelectWeaponId, WeaponPayByType.武器一键升级, true, weaponPayBack);
        }
    }

    public static bool dealPetPay(PayConfigItem config, int id, bool unlock, bool quick, bool evolve, int toLevel, bool force, CallBack_Void_B call)
    {
        // Payment is tried in three tiers, in order: fragments (buyInFragmentId and
        // priceInFragment), then coin or diamond, then money.
        CurSelectPetId = id;
        t_config = config;
        t_unlcok = unlock;
        t_quick = quick;
        t_evolve = evolve;
        t_tolevel = toLevel;
        t_call = call;

        Pet pet = PetManager.SharedPetManager().getPet(((ItemID)id));
        if (config.buyInFragmentId > 0)
        {
            if (ItemManager.instance.UseItem(config.buyInFragmentId, config.priceInFragment))
            {
                // In the fragment tier, an unlock also sends a collect log with code 9. An upgrade
                // here moves the pet by toLevel - m_Level whatever quick is; for example, level 3
                // to toLevel 5 calls UpgradePet(id, 2).
                if (unlock)
                {
                    ItemManager.instance.AddItem(id, 1);
                    Item itemInfo = ItemManager.instance.CloneItem(id);
                    AldeniaManager.instance.logSender.SendCollectInfo(itemInfo, 9);
                }
                else
                {
                    PetManager.SharedPetManager().UpgradePet(((ItemID)id), (toLevel - pet.m_Level));
                }

                if (call != null)
                {
                    call(true);
                }
                return true;
            }
        }
        ItemID buyKey = ItemID.无;
        int buyValue = 0;
        if (config.priceInCoin > 0)
        {
            buyKey = ItemID.金币;
            buyValue = config.priceInCoin;
        }
        else if (config.priceInDiamond > 0)
        {
            buyKey = ItemID.钻石;
            buyValue = config.priceInDiamond;
        }

        if (buyKey != ItemID.无)
        {
            if (ItemManager.instance.UseItem(buyKey, buyValue))
            {
                // An unlock adds the pet item. Otherwise quick jumps straight to toLevel, and a
                // plain upgrade adds exactly one level.
                if (unlock)
                {
                    ItemManager.instance.AddItem(id, 1); //解锁宠物
                }
                else
                {
                    if (quick)
                        PetManager.SharedPetManager().QuickUpgradePet(((ItemID)id), toLevel);
                    else
                        PetManager.SharedPetManager().UpgradePet(((ItemID)id), 1); //升级宠物
                }
                if (call != null)
                {
                    call(true);
                }
                return true;
            }
        }
        if (config.priceInMoney > 0)
        {
            if (force)
            {
                // The effects match the currency tier, but no charge is taken.
                if (unlock)
                {
                    ItemManager.instance.AddItem(id, 1); //解锁宠物
                }
                else
                {
                    if (quick)
                        PetManager.SharedPetManager().QuickUpgradePet(((ItemID)id), toLevel);
                    else
                        PetManager.SharedPetManager().UpgradePet(((ItemID)id), 1); //升级宠物
                }
                if (call != null)
                {
                    call(true);
                }
                return true;
            }
            else
            {
                if (unlock)
                {
                    // The cheap gift offer is used when the saved key NeedShowCheapBtn is 1 and
                    // UIPetMain reports the cheap buy as showing. Its callback clears that key.
                    if (PlayerUtils.GetInt("NeedShowCheapBtn", 0) == 1 && UIPetMain.instance.isCheapBuyShow())
                    {
                        // The pay position is offset by pet id: id 31 logs PayPos.战斗外宠物购买项目43, id
                        // 32 the next enum value, and so on.
                        LogSender.SaveIntentPayInfo(PayReason.进行购买, id, 1, -1, PayPos.战斗外宠物购买项目43 + id - 31, "");

                        PaymentManager.instance.StartPayByTag(-1, "warriorgift", 1, OnPayCheapCallPetResult);
                    }
                    else
                    {
                        LogSender.SaveIntentPayInfo(PayReason.进行购买, id, 1, -1, PayPos.宠物系统, "解锁宠物ID=" + id);
                        PaymentManager.instance.StartUpgrade(-1, 1, id, OnPayResult);
                    }
                }
                else if (quick)
                {
                    LogSender.SaveIntentPayInfo(PayReason.进行购买, id, 1, -1, PayPos.宠物系统, "解锁宠物ID=" + id);
                    PaymentManager.instance.StartOneUpgrade(-1, id, OnPayResult);
                }
                else if (evolve)
                {
                }
                // An evolve request, or any money request that is neither an unlock nor quick,
                // starts no payment and returns false.
                return false;
            }
        }
        else
        {
            if (buyKey != ItemID.无)
            {
                // With no money price and currency short, a top-up of priceInLess starts. The
                // replay passes force true, but with no money price force has no effect, so the
                // bought currency is spent in the coin or diamond tier.
                LogSender.SaveIntentPayInfo(PayReason.进行购买, (int)buyKey, -1, config.priceInLess, PayPos.人物已经解锁时直接花钱升级, "");
                PaymentManager.instance.StartBuyItem(-1, (int)buyKey, config.priceInLess, OnPayResult);
            }
            else
            {
                // With no price of any kind, the effect is applied free and the method returns
                // true.
                if (unlock)
                {
                    ItemManager.instance.AddItem(id, 1); //解锁宠物
                }
                else
                {
                    if (quick)
                        PetManager.SharedPetManager().QuickUpgradePet(((ItemID)id), toLevel);
                    else
                        PetManager.SharedPetManager().UpgradePet(((ItemID)id), 1); //升级宠物
                }
                if (call != null)
                {
                    call(true);
                }
                return true;
            }
            return false;
        }

    }

    static void OnPayResult(bool result, int param1, int param2)
    {
        if (result)
        {
            // Replays the saved pet request with force true.
            dealPetPay(t_config, CurSelectPetId, t_unlcok, t_quick, t_evolve, t_tolevel, true, t_call);
        }
    }

    static void OnPayCheapCallPetResult(bool result, int param2, int param3)
    {
        if (result)
        {
            PetManager.SharedPetManager().mInf.MarkBuyWarriorGift();
            // Resets the flag so the cheap offer is no longer chosen in dealPetPay.
            PlayerUtils.Save("NeedShowCheapBtn", 0);
            dealPetPay(t_config, CurSelectPetId, t_unlcok, t_quick, t_evolve, t_tolevel, true, t_call);
        }
    }

    public static void dealResurrectPay(CallBack_Void_B call)
    {
        // A revive costs a fixed 50 of ItemID.钻石. A successful charge adds 1 to G_DataType.复活标记,
        // the same mark OnResurrectSuccess sets.
        resurrect_call = call;

        if (ItemManager.instance.UseItem(ItemID.钻石, 50))
        {
            SDKManager.instance.sdkInstance.buy("死亡复活", 1, "2", 50);
            GameDataManager.addVal(G_DataType.复活标记, 1);

            if (call != null)
            {
                call(true);
            }
        }
        else
        {
            // Starts a purchase with request code 450 and item 1, amount 70. Its callback runs
            // dealResurrectPay again.
            PaymentManager.instance.StartBuyItem(450, 1, 70, OnPayForResurrect);
        }
    }

    static void OnPayForResurrect(bool result, int param1, int param2)
    {
        // This ignores result and calls dealResurrectPay again with the stored callback.
        dealResurrectPay(resurrect_call);
    }
}

/// <summary>
/// UIManager opens and closes this panel by the name in Name; Awake puts the live panel in
/// instance.
/// </summary>
public class New_ClickResurrectionUI : MonoBehaviour
{
    /// <summary>
    /// The same tag is used to check whether the gift was already bought and to start its purchase.
    /// </summary>
    public static string giftTag = "warriorgift";
    public const string Name = "Panel_NewResurrectionUI";
    public static New_ClickResurrectionUI instance;
    //点击计数
    public float limitClickTimes = 30f;
    //时间限制
    public float limitTime = 5f;
    bool isOutOfTime = false;

    //通过服务器配置控制是否弹出充值界面，以及配置充值界面弹出概率
    public bool is_ShowDeadGiftBox = false;
    public int m_ShowDeadGiftBoxTimes = 0; //显示次数
    public int m_ShowDeadGiftBoxProbability = 0;  //出现概率
    /// <summary>
    /// The tap index at which the gift purchase opens, read in OnEnable from the second DeadGiftBox
    /// field. It is -1 when that setting is missing, a value ClickCount never reaches.
    /// </summary>
    public int m_ShowDeadGiftBoxClickCount = 0;
    bool isPopedCharge = false;

    //Label添加时间
    public UILabel timerlabel;
    //人物类型
    public UILabel RoleTypeLabel;

    //fillUI显示，为红色边缘，与计数点击联动
    public UISprite fillcontent;
    public UILabel fillamountPercent;
    public UISprite warningMask;

    //心跳效果加在这里

    public TweenScale heart_TW_Scale;
    int DeadGiftBoxShowTimes = 0;
    int passedTime = 0;

    /// <summary>
    /// Taps so far, reset in OnEnable and compared against limitClickTimes in Update.
    /// </summary>
    int ClickCount;
    /// <summary>
    /// Counts down to the next heartbeat speed change, which happens once per second.
    /// </summary>
    float changeCurveTimeBetween = 1f;
    bool isRessurectionFailed = false;

    public UISprite fillContent_Front;
    //触摸指引
    public GameObject fingerguide;

    public UILabel m_BtnLab;
    //滴度礼包提示
    public UILabel m_DribbletGiftLab;

    //新的复活次数
    private static int newReeurrectionTimes = 0;
    

    public static bool ShowPreDieUI()
    {
        // The panel opens only if the server flag is on (default true), the giftTag charge item
        // exists and has never been paid for, and the role check and IsShowDeadGiftBox both pass.
        bool result = ServerData.GetBoolParam("isOpenClickResurrection", true);
        if (result)
        {
            ChargeItem item = PaymentManager.instance.FindChargeItemByTag(giftTag);
            if (item == null)
            {
                result = false;
            }
            else if (PaymentManager.instance.GetPaySuccessTimes(item.content[0].chargeId) > 0)
            {
                // A successful payment against the gift's first content chargeId turns the panel
                // off.
                result = false;
            }
        }


        //加入试玩期间复活设置
        bool is_TestTime = true;
        int roleId = GameDataManager.getCurrentRoleId();
        // Role 100 at level 1 or below gets no panel.
        if (roleId == 100)
        {
            int level = ItemManager.instance.GetItem(roleId).Level;
            if (level <= 1)
            {
                is_TestTime = false;
            }
        }


        if (result && is_TestTime && IsShowDeadGiftBox(newReeurrectionTimes))
        {
            UIManager.instance.ShowPanel(Name);
            return true;
        }
        else
        {
            return false;
        }
    }
    //判断是否弹出礼包
    public static bool IsShowDeadGiftBox(int _showTimes)
    {
        // Any recorded charge at all blocks the panel; it is logged as an error first.
        if (PaymentManager.instance.getChargeCount() > 0)
        {
            Debug.LogError(PaymentManager.instance.getChargeCount());
            return false;
        }

        string str = ServerData.GetStringParam("DeadGiftBox", "");
        if (string.IsNullOrEmpty(str))
        {
            return false;
        }
        
        // DeadGiftBox is read as underscore-separated integers: field 0 is the chance, field 1 the
        // gift tap index, and field 2 the most showings. int.Parse throws on a non-number, and
        // indexing throws if there are fewer than three fields.
        string[] splitstr = str.Split('_');
        if (int.Parse(splitstr[0]) <= 0
            || int.Parse(splitstr[1]) <= 0)
        {
            return false;
        }


        // For example, with "30_10_3" the panel can appear while _showTimes is 0, 1 or 2, since
        // OnEnable adds one per showing.
        if (_showTimes >= int.Parse(splitstr[2]))
        {
            return false;
        }

        // The roll gives 0 to 99, and the test uses <=, so a chance of 30 passes on 31 of 100
        // values and 99 or more always passes.
        int Rate = UnityEngine.Random.Range(0, 100);
        if (Rate <= int.Parse(splitstr[0]))
        {
            return true;
        }
        return false;
    }

    void Awake()
    {
        // Replaced each time a panel wakes, so it points at the latest one.
        instance = this;
    }
    //计算第几次出现概率
    public int ShowDeadGiftBoxClickTimes()
    {
        string str = ServerData.GetStringParam("DeadGiftBox", "");
        if (string.IsNullOrEmpty(str))
        {
            return -1;
        }
        string[] splitstr = str.Split('_');
        // Returns only field 1, with no check for a positive value; the caller compares it
        // directly against ClickCount.
        return int.Parse(splitstr[1]);
    }

    void OnEnable()
    {
        // Every showing resets the labels, the counters and the flags, so each death screen starts
        // fresh.
        if (m_DribbletGiftLab != null)
            m_DribbletGiftLab.gameObject.SetActive(false);
        if (m_BtnLab != null)
            m_BtnLab.text = "复  活";

        m_ShowDeadGiftBoxClickCount = ShowDeadGiftBoxClickTimes();

        isOutOfTime = false;
        isRessurectionFailed = false;
        isPopedCharge = false;
        //复活显性话控制
        newReeurrectionTimes++;

        heart_TW_Scale.duration = 1f;
        // Pads the seconds to two digits: a limitTime of 5 gives 5/10 = 0.5, so "00:05"; 12 gives
        // "00:12".
        if ((limitTime / 10) >= 1)
        {
            timerlabel.text = "00:" + limitTime;
        }
        else
        {
            timerlabel.text = "00:0" + limitTime;
        }

        fillContent_Front.fillAmount = 0;
        ClickCount = 0;
        timer = 0;

        // A server value overrides the tap limit and is saved for later sessions. A value of -1
        // means the server gave none, so the last saved value is used, defaulting to 20.
        limitClickTimes = ServerData.GetIntParam("ClickLimitCounts", -1);

        if (limitClickTimes == -1)
        {
            limitClickTimes = PlayerUtils.GetInt("ClickLimitCounts", 20);
        }
        else
        {
            PlayerUtils.Save("ClickLimitCounts", limitClickTimes);
        }
        // Update's countdown starts only once this flag is set.
        isStartTiming = true;
        RoleTypeLabel.text = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId()).name;
    }

    public void fillBtn()
    {
        // The fill grows by thirds of limitClickTimes, adding 0.5, then 0.3, then 0.2 in total.
        // With 30 taps, each of the first 10 adds 0.05, the next 10 add 0.03, and the last 10 add
        // 0.02.
        if( ClickCount < (int)(limitClickTimes / 3))
            fillContent_Front.fillAmount += 0.5f / (limitClickTimes / 3);
        else if (ClickCount >= (int)(limitClickTimes / 3) && ClickCount < (int)(limitClickTimes / 3) * 2)
            fillContent_Front.fillAmount += 0.3f / (limitClickTimes / 3);
        else if (ClickCount >= (int)(limitClickTimes / 3) * 2)
            fillContent_Front.fillAmount += 0.2f / (limitClickTimes / 3);

        // One tap before the gift index, the gift hint appears and the button label switches, so
        // the next tap is the purchase.
        if (ClickCount == m_ShowDeadGiftBoxClickCount - 1 && m_DribbletGiftLab != null)
        {
            m_DribbletGiftLab.gameObject.SetActive(true);
            m_BtnLab.text = "购  买";
        }


        if (ClickCount == m_ShowDeadGiftBoxClickCount)
        {
            // Time.timeScale 0 makes Time.deltaTime 0, so Update's countdown stops during the
            // purchase until OnBuyGiftResult sets it back to 1.
            Time.timeScale = 0;
            LogSender.SaveIntentPayInfo(PayReason.进行购买, -200, -1, 1, PayPos.死亡复活, "");
            PaymentManager.instance.StartPayByTag(-1, giftTag, 1, OnBuyGiftResult);

            if (m_DribbletGiftLab != null)
            {
                m_DribbletGiftLab.gameObject.SetActive(false);
                m_BtnLab.text = "复  活";
            }
        }

        // The counter goes up after the checks, so those checks see the 0-based index of the
        // current tap.
        ClickCount++;
    }

    void OnBuyGiftResult(bool result, int param1, int param2)
    {
        // timeScale is set back whatever the result, so a failed or cancelled purchase resumes the
        // countdown.
        Time.timeScale = 1f;
        if (result)
        {
            // Entry 4's Items is a comma list of "id_count" pairs. For example, "1_2,3_4" grants
            // two of item 1 and four of item 3, each shown in the alert.
            string str = UIBigGiftsManager.SharedUIBigGiftsManager().bigGiftsOtherConfigDict[4].Items;
            string str_alert = "获得勇士礼包\n";
            foreach (string s in str.Split(','))
            {
                string[] data = s.Split('_');
                BigGiftsItem item = new BigGiftsItem();
                item.ItemId = int.Parse(data[0]);
                item.Num = int.Parse(data[1]);

                str_alert = str_alert + ItemManager.instance.GetItem(item.ItemId).name + " x " + item.Num + "\n";
                ItemManager.instance.AddItem(item.ItemId, item.Num);
            }
            UIManager.instance.showAlertTip(str_alert);

            onSuccess();
        }
    }

    IEnumerator m_timer(int _limitTime)
    {
        yield return new WaitForSeconds(1f);
        // Adds one to passedTime after one second; leftTime stays local to the coroutine.
        passedTime += 1;
        int leftTime = _limitTime - passedTime;
    }

    float timer = 0;
    bool isStartTiming = false;
    void Update()
    {
        if (isStartTiming == true)
        {
            timer += Time.deltaTime;
            
            // Uses floor(limitTime - timer + 1). For example, with limitTime 5 and timer 0.2,
            // floor(5.8) = 5 is shown as "00:05".
            if ((Math.Floor(limitTime - timer + 1) / 10) >= 1)
            {
                timerlabel.text = "00:" + Math.Floor(limitTime - timer + 1);

            }
            else
            {
                timerlabel.text = "00:0" + Math.Floor(limitTime - timer + 1);
            }

            //fill
            float leftTime = limitTime - timer;

            // The ring and the percent both show the fraction of time left; the percent is cut
            // down to a whole number.
            fillcontent.fillAmount = leftTime/limitTime;
            fillamountPercent.text = ((int)((leftTime/limitTime) * 100)).ToString()+"%";

            //心跳
            changeCurveTimeBetween -= Time.deltaTime;
            if (changeCurveTimeBetween <= 0f)
            {
                // Once per second the heartbeat gets shorter as time passes: 2 s into a 5 s limit
                // gives a duration of 0.6 s.
                heart_TW_Scale.duration = (1f - timer / limitTime)*1f;
                changeCurveTimeBetween = 1f;
            }
            if (leftTime < 3)
            {
                // Under 3 seconds left, the warning mask pulses with alpha |sin(leftTime × 3)|.
                float cycle = 3f;
                warningMask.gameObject.SetActive(true);
                warningMask.color = new Color(1, 1, 1, Mathf.Abs(Mathf.Sin(leftTime * cycle)));
            }
        }

        // This runs every frame even when timing is off, so the result checks below always see a
        // current isOutOfTime.
        if (timer < limitTime)
        {
            isOutOfTime = false;
        }
        else
        {
            warningMask.gameObject.SetActive(false);
            isOutOfTime = true;
        }

        // Success needs the tap limit reached before time runs out. The limitClickTimes > 0 test
        // stops a zero limit from reviving with no taps.
        if (isOutOfTime == false && ClickCount >= limitClickTimes && limitClickTimes > 0)
        {

            onSuccess();
        }
        else if ((isOutOfTime == true && ClickCount < limitClickTimes) || isRessurectionFailed == true)
        {
            // Fails once time runs out short of the taps, or once a failure has already been
            // flagged.
            OnFailed();
        }
    }


    public void onSuccess()
    {
        UIManager.instance.showAlertTip("恭喜复活成功！");
        OnResurrectSuccess();
        OnClose();
    }

    public void OnFailed()
    {
        // The flag makes Update keep sending this panel to OnFailed.
        isRessurectionFailed = true;
        UIManager.instance.showAlertTip("复活失败");

        ShowDieUI();
        OnClose();
    }

    void ShowDieUI()
    {
        // Shows the normal death note UI with ShowReason.Resurrect.
        NoteUpgradeUI.Show(NoteUIType.Random, -1, true, null, ShowReason.Resurrect);
    }
    void OnResurrectSuccess()
    {
        // Sets the revive mark, revives through LTUIInterface, and adds one to the day's count.
        GameDataManager.addVal(G_DataType.复活标记, 1);
        LTUIInterface.instance.getInterface().Revive();
        DataController.AddTimesForDay(1);
    }

    void OnClose()
    {
        // Hides the panel by Name. The next ShowPanel triggers OnEnable, which resets the state.
        UIManager.instance.HidePanel(Name);
    }
}
