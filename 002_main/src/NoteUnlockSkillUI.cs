/*
 * Shows a panel about a weapon's skill, works out which upgrade step applies, and labels the
 * action button and price to match. Ungrade routes the step to a deal method, which logs the
 * intent and hands off to WeaponUpgradeController.dealPay with a request code. A successful
 * purchase returns through OnPayResult, which maps the code back to the same deal method with
 * force set. Any WeaponUpgradeEvent for a weapon or role closes the panel. When opened from a game
 * run, the run stays paused from ShowPage until OnClose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class NoteUnlockSkillUI : MonoBehaviour
{
    /// <summary>
    /// Panel name shared by ShowPanel and HidePanel.
    /// </summary>
    public const string Name = "NoteUnlockSkillUI";

    private const int PAY_RESULT_SUCCESS = 1;
    /// <summary>
    /// These request codes travel through PaymentManager and come back in OnPayResult, where each
    /// selects its deal method.
    /// </summary>
    private const int REQUEST_WEAPON_UNLOCK = 215;
    private const int REQUEST_WEAPON_UPGRADE = 256;
    private const int REQUEST_WEAPON_ONE_KEY_UPGRADE = 271;
    private const int REQUEST_WEAPON_EVOLUTION = 281;
    private const int SummonFrom_Panel_MainMenu = 11;
    private const int SummonFrom_Panel_Default = 19;

    /// <summary>
    /// Assigned in Awake; static Show needs it to be set first.
    /// </summary>
    public static NoteUnlockSkillUI instance;
    private WeaponProperty mWeapon;
	private int curWeaponRoleId;

    public UILabel labTitle;
    public UILabel labTime;
    public UILabel labPower;
    public UILabel labWeapon;
    public UILabel labRate;
    public UILabel labButtonMsg;
    public UILabel labPayAnnotate;

    CallBack_Void onCloseEvt;




    void Awake()
    {
        instance = this;
    }


    /// <summary>
    /// isFromGameRun defaults to true, so callers pause the run unless they pass false.
    /// </summary>
    public static void Show(int weaponId, CallBack_Void callback = null, bool isFromGameRun = true)
    {
        UIManager.instance.ShowPanel(Name, 1000);
        instance.onCloseEvt = callback;
        instance.ShowPage(weaponId, isFromGameRun);
    }

    /// <summary>
    /// Kept so OnClose resumes the run only when ShowPage paused it.
    /// </summary>
    bool isFromGameRun = false;

    /// <summary>
    /// Random per-weapon percentage, cached for the component's lifetime so reopening the same
    /// weapon shows the same figure. The integer Range(30, 85) yields 30 to 84. For example, the
    /// first show of a weapon draws 57 and stores it; later shows read 57.
    /// </summary>
    Dictionary<int, int> rateMaps = new Dictionary<int, int>();
    void ShowPage(int weaponId, bool isFromGameRun)
    {
        this.isFromGameRun = isFromGameRun;
        if (isFromGameRun)
        {
            LTUIInterface.instance.setGameRunPause(true);
        }

        int rate = 30;
        if (rateMaps.ContainsKey(weaponId))
        {
            rate = rateMaps[weaponId];
        }
        else
        {
            rate = UnityEngine.Random.Range(30, 85);
            rateMaps.Add(weaponId, rate);
        }
        labRate.text = rate + "%";

        // Both subscriptions are removed in OnClose.
        PaymentManager.instance.onPayResult += OnPayResult;
        GameEventDispatcher.addListener("WeaponUpgradeEvent", OnUpgradeEvent);
		curWeaponRoleId = WeaponConfig.FindWeaponOwner (weaponId);
        Refresh(weaponId);
    }


    /// <summary>
    /// Written by RefreshSkillPage and read by Ungrade and dealOneKeyUpgrade.
    /// </summary>
    WeaponUpgradeStep mCurStep = WeaponUpgradeStep.Step_None;
    /// <summary>
    /// The step from CheckStep is overridden in order. Max level gives Max. Otherwise an unlocked
    /// previous weapon gives PreView_NextWeapon. Otherwise, when a previous weapon exists and the
    /// role lacks this weapon, it gives Evolu if that previous weapon is maxed, or
    /// Call_Highest_Weapon if not. In every other case CheckStep's result stands.
    /// </summary>
    void RefreshSkillPage()
    {
        mCurStep = WeaponUpgradeController.CheckStep(mWeapon.weaponId);
        SkillProperty skillProperty = SkillConfig.getInstance().getSkill(mWeapon.skillId);
        // Stays -1 for Upgrade_No_DisplayModel, Max and PreView_NextWeapon, so those steps show no
        // price.
        int payConfigId = -1;
        if (mWeapon.isMaxLevel())
        {
            mCurStep = WeaponUpgradeStep.Step_Max;
        }
        else
        {

            bool preWeaponLocked = WeaponConfig.isPreWeaponLock(mWeapon.weaponId);
            if (!preWeaponLocked)
            {
                mCurStep = WeaponUpgradeStep.Step_PreView_NextWeapon;
            }
            else
            {
                int preWeaponId = WeaponConfig.preWeaponId(mWeapon.weaponId);
                if (preWeaponId > 0 && !WeaponConfig.IsRoleHasWeapon(mWeapon.weaponId))
                {
                    WeaponProperty preWeapon = WeaponConfig.getWeaponVO(preWeaponId);
                    if (preWeapon.isMaxLevel())
                    {
                        mCurStep = WeaponUpgradeStep.Step_Evolu;
                    }
                    else
                    {
                        mCurStep = WeaponUpgradeStep.Step_Call_Highest_Weapon;
                    }
                }
            }

        }

        if (labPayAnnotate != null)
        {
            labPayAnnotate.gameObject.SetActive(false);
        }
        switch(mCurStep)
        {
            case WeaponUpgradeStep.Step_None:
                // NeedChangeSummonToUnLock switches from the summon caption to the buy/unlock
                // pair. Between those two, the SDK's validate UI or the channel flag selects the
                // first.
                if (DataController.instance.NeedChangeSummonToUnLock())
                {
                    labButtonMsg.text = (AldeniaManager.instance.aldeniaSDK.UseValidateUI() || PetManager.SharedPetManager().IsOppoChannel) ? "购买" : "解锁";
                }
                else
                    labButtonMsg.text = "召唤";
                payConfigId = mWeapon.callPayConfigId;
                break;
            case WeaponUpgradeStep.Step_Upgrade_DisplayModel:
                labButtonMsg.text = "强化";
                WeaponLevelProperty currentLevel = WeaponConfig.getWeaponLevelInfo(mWeapon.weaponId, -1);
                payConfigId = currentLevel.payConfigId;
                break;
            case WeaponUpgradeStep.Step_Upgrade_No_DisplayModel:
                labButtonMsg.text = "强化";
                break;
            case WeaponUpgradeStep.Step_Evolu:
                if (DataController.instance.NeedChangeSummonToUnLock())
                {
                    labButtonMsg.text = (AldeniaManager.instance.aldeniaSDK.UseValidateUI() || PetManager.SharedPetManager().IsOppoChannel) ? "购买" : "解锁";
                }
                else
                    labButtonMsg.text = "召唤";

                payConfigId = mWeapon.callPayConfigId;
                break;
            case WeaponUpgradeStep.Step_Max:
                labButtonMsg.text = "确 定";
                break;
            case WeaponUpgradeStep.Step_PreView_NextWeapon:
                 labButtonMsg.text = "确 定";
                break;
            case WeaponUpgradeStep.Step_Call_Highest_Weapon:
                labButtonMsg.text = "一键进化";
                // One-key evolution is priced from the previous weapon's one-key config, matching
                // dealOneKeyUpgrade, which pays against that weapon.
                int thePreWeaponId = WeaponConfig.preWeaponId(mWeapon.weaponId);
                WeaponProperty thePreWeapon = WeaponConfig.getWeaponVO(thePreWeaponId);
                payConfigId = thePreWeapon.oneKeyUpgradeConfigId;
                break;
        }

        string note = "";
        // Price priority is coin, then diamond, then money. Only the money case prefixes the
        // caption: priceInMoney 6 and caption X give "6元购买X".
        if (payConfigId > 0)
        {
            PayConfigItem config = PayConfigManager.getPayConfig(payConfigId);
            if (config.priceInCoin > 0)
            {
                note = config.priceInCoin + "金币";
                DataController.instance.TryShowPaymentNote(labPayAnnotate, config.priceInCoin, 3);
            }
            else if (config.priceInDiamond > 0)
            {
                note = config.priceInDiamond + "钻石";
                DataController.instance.TryShowPaymentNote(labPayAnnotate, config.priceInDiamond, 2);
            }
            else if (config.priceInMoney > 0)
            {
                note = config.priceInMoney + "元购买";
                DataController.instance.TryShowPaymentNote(labPayAnnotate, 0.0f, 1);
                labButtonMsg.text = note + labButtonMsg.text;
            }
        }


        // Level argument -1 is the same one dealUpgrade passes; power and cooldown come from that
        // level entry.
        WeaponLevelProperty weaponLevelInfo = WeaponConfig.getWeaponLevelInfo(mWeapon.weaponId, -1);
        labPower.text = "+" + weaponLevelInfo.powerAdd;

        int skillId = mWeapon.skillId;
        SkillProperty skill = SkillConfig.getInstance().getSkill(skillId);
        labTitle.text = skill.skillName;

        labTime.text = weaponLevelInfo.cdTimes + "秒";
        labWeapon.text = mWeapon.weaponName;
    }


    /// <summary>
    /// Max and PreView_NextWeapon close through OnClose, which does not invoke the stored callback.
    /// </summary>
    public void Ungrade()
    {
        switch (mCurStep)
        {
            case WeaponUpgradeStep.Step_Call_Highest_Weapon:
                {
                    dealOneKeyUpgrade();
                    break;
                }
            case WeaponUpgradeStep.Step_Evolu:
                {
                    dealEvolution();
                    break;
                }
            case WeaponUpgradeStep.Step_Max:
                {
                    OnClose();
                    break;
                }
            case WeaponUpgradeStep.Step_None:
                {
                    dealUnLock();
                    break;
                }
            case WeaponUpgradeStep.Step_PreView_NextWeapon:
                OnClose();
                break;
            case WeaponUpgradeStep.Step_Upgrade_DisplayModel:
                {
                    dealUpgrade();
                    break;
                }
            case WeaponUpgradeStep.Step_Upgrade_No_DisplayModel:
                {
                    dealUpgrade();
                    break;
                }
        }
    }

    /// <summary>
    /// mWeapon must be set before RefreshSkillPage, which reads it throughout.
    /// </summary>
    void Refresh(int weaponId)
    {
        mWeapon = WeaponConfig.getWeaponVO(weaponId);
        RefreshSkillPage();
    }


    

    /// <summary>
    /// force is false from the button and true from OnPayResult; only this path sets the unlock
    /// flag.
    /// </summary>
    void dealUnLock(bool force = false)
    {
        LogSender.SaveIntentPayInfo(PayReason.PayReason_SummonWeapon, mWeapon.weaponId, 1, SummonFrom_Panel_Default, PayPos.PayPos_Note_CallForm, "");
        dealPay(mWeapon.weaponId, REQUEST_WEAPON_UNLOCK, force, false, false, true);
    }

    void dealUpgrade(bool force = false)
    {
        WeaponLevelProperty level = WeaponConfig.getWeaponLevelInfo(mWeapon.weaponId, -1);
        // Logs the upgrade about to happen: alreadyUpgradeTimes 2 is logged as 3.
        LogSender.SaveIntentPayInfo(PayReason.PayReason_UpgradeWeapon, mWeapon.weaponId, mWeapon.GetLevel(), level.alreadyUpgradeTimes + 1, PayPos.PayPos_Note_CallForm, "");
        dealPay(mWeapon.weaponId, REQUEST_WEAPON_UPGRADE, force, false, false);
    }
    /// <summary>
    /// Logs the next weapon as the summon target but pays against the current weapon with the
    /// evolution flag.
    /// </summary>
    void dealEvolution(bool force = false)
    {
        WeaponProperty weapon = WeaponConfig.getWeaponVO(mWeapon.weaponId);
        LogSender.SaveIntentPayInfo(PayReason.PayReason_SummonWeapon, weapon.nextLevelWeaponId, 1, SummonFrom_Panel_Default, PayPos.PayPos_Note_CallForm, "");
        dealPay(weapon.weaponId, REQUEST_WEAPON_EVOLUTION, force, true, false);
    }
    /// <summary>
    /// In the Call_Highest_Weapon step, the target is the previous weapon, matching how
    /// RefreshSkillPage priced it.
    /// </summary>
    void dealOneKeyUpgrade(bool force = false)
    {
        int weaponId = -1;
        if (mCurStep == WeaponUpgradeStep.Step_Call_Highest_Weapon)
            weaponId = WeaponConfig.preWeaponId(mWeapon.weaponId);
        else
            weaponId = mWeapon.weaponId;
        WeaponProperty weapon = WeaponConfig.getWeaponVO(weaponId);
        LogSender.SaveIntentPayInfo(PayReason.PayReason_SummonWeapon, weapon.nextLevelWeaponId, 1, SummonFrom_Panel_MainMenu, PayPos.PayPos_Note_CallForm, "");
        dealPay(weapon.weaponId, REQUEST_WEAPON_ONE_KEY_UPGRADE, force, false, true);
    }

    /// <summary>
    /// Re-reads the weapon config by id, passes it by ref, and returns the controller's result.
    /// </summary>
    bool dealPay(int weaponId, int requestCode, bool force, bool evolution, bool oneKey, bool unlock = false)
    {
        WeaponProperty weapon = WeaponConfig.getWeaponVO(weaponId);
        bool consumeCoin = WeaponUpgradeController.dealPay(requestCode, force, evolution, oneKey, unlock, ref weapon, null);

        return consumeCoin;
    }

    /// <summary>
    /// Hides the panel, removes the subscriptions, and resumes the run only if ShowPage paused it;
    /// onCloseEvt is not called here.
    /// </summary>
    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
        PaymentManager.instance.onPayResult -= OnPayResult;
        GameEventDispatcher.removeListener("WeaponUpgradeEvent", OnUpgradeEvent);
        if(isFromGameRun)
        {
            LTUIInterface.instance.setGameRunPause(false);
        }
    }



    /// <summary>
    /// Runs the callback first, then closes; Refuse comes through here.
    /// </summary>
    void Back()
    {
        if (onCloseEvt != null)
        {
            onCloseEvt();
        }
        OnClose();
    }


    public void Refuse()
    {
        Back();
    }

    /// <summary>
    /// Ignores items not tagged weapon or role. When the shown item is a weapon and a different one
    /// was upgraded, mWeapon switches to it only if both share an owner, and the skill sound plays
    /// either way. Example: showing A, B of the same owner upgrades, so mWeapon becomes B, B's
    /// skill plays, the page refreshes, and the panel closes. The panel closes after any event that
    /// passes the tag check.
    /// </summary>
    public void OnUpgradeEvent(object sender, GameEvent evt)
    {
		WeaponID i = ((WeaponUpgradeEvent)evt).weaponId;
		int weaponId = (int)i;
		Item item = ItemManager.instance.GetItem( weaponId);
        if (item.tag != "weapon" && item.tag != "role")
        {
            return;
        }
		Item mWeaponItem = ItemManager.instance.GetItem (mWeapon.weaponId);
		if (mWeaponItem.tag == "weapon") {
			//将当前武器技进化成另一个武器的技能
			if (weaponId != mWeapon.weaponId) {
				//另一个武器是同一个人物的武器
				if (WeaponConfig.FindWeaponOwner (weaponId) == WeaponConfig.FindWeaponOwner (mWeapon.weaponId)) {
					mWeapon = WeaponConfig.getWeaponVO(weaponId);
				}
				UIMusicManager.instance.PlaySkill(mWeapon.skillId, true);
			}
		}
        if(weaponId == mWeapon.weaponId)
        {
            RefreshSkillPage();
        }
        OnClose();
    }

    /// <summary>
    /// Unknown codes and failed results are ignored.
    /// </summary>
    public void OnPayResult(int requestCode, int resultCode, int chargeID, bool alreadyAddToUserData)
    {
        if(resultCode != PAY_RESULT_SUCCESS)
        {
            return;
        }

        switch(requestCode)
        {
            case REQUEST_WEAPON_UNLOCK:
                dealUnLock(true);
                break;
            case REQUEST_WEAPON_UPGRADE:
                dealUpgrade(true);
                break;
            case REQUEST_WEAPON_EVOLUTION:
                dealEvolution(true);
                break;
            case REQUEST_WEAPON_ONE_KEY_UPGRADE:
                dealOneKeyUpgrade(true);
                break;
        }
    }
}
