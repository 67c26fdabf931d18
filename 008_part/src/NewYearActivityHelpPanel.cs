/*
 * Popup offering paid help during the boss fight. The static Show opens the panel, stores the help
 * type and an optional close callback, then fills the title, texts, price note and role image for
 * that type. Accepting routes the type to a payment or level-interface action. Every successful
 * path ends in ActionAfterBuySuccess, which notifies the level and closes, firing the callback
 * once.
 */
using UnityEngine;
using System;

public class NewYearActivityHelpPanel : MonoBehaviour {

    /// <summary>
    /// Set in Awake; Show reaches the panel only through it.
    /// </summary>
    private static NewYearActivityHelpPanel _instance;
    public static NewYearActivityHelpPanel instance { get { return _instance; } }
    public static string Name = "NewYearActivityHelpPanel";

    public UILabel labTitle;
    public UILabel labBtnTxt;
    public UILabel labNoteTxt;
    public UILabel labDescTxt;
    public UILabel labDescTxt2;
    public UISprite spRoleImg;
    public NewYearPurchaseMessage PackMsg;

    private ModelLevel_Game_UI_Connector Inst;
    private NewYearActivityManager mngr;
    private CallBack_Void callFunc;
    private EOcaserHelpType eHelpType;

    void Awake() { _instance = this; }
    /// <summary>
    /// The interface and manager are re-read on every enable and used by ShowPage.
    /// </summary>
    void OnEnable()
    {
        Inst = ModelLevel_ReadDatas.self.Data_interface.getInterface();
        mngr = NewYearActivityManager.instance;
    }

    public static void Show(EOcaserHelpType etype, CallBack_Void call = null)
    {
        // Opening comes first because ShowPage uses instance, Inst and mngr, which Awake and
        // OnEnable set.
        UIManager.instance.ShowPanel(NewYearActivityHelpPanel.Name, 200);

        instance.eHelpType = etype;
        instance.callFunc = call;
        instance.ShowPage();
    }

    private void ShowPage()
    {
        int nCurRoleId = Inst.GetCurRoleID();
        // The price is truncated to whole units, so 5.9 becomes 5, and zero or less blanks the
        // price note.
        int fPrice = (int)mngr.GetOcaserHelpCostPrice(eHelpType);

        labBtnTxt.text = "接受帮助";
        labNoteTxt.text = (fPrice > 0) ? "仅需" + fPrice + "元即可获得" : "";
        labDescTxt2.text = "快来使用吧！";

        // Each help type gets its own description, and None also replaces the second line; a value
        // matching no branch keeps the previous description.
        if (EOcaserHelpType._Beg == eHelpType) labDescTxt.text = "超级觉醒";
        else if (EOcaserHelpType.BuyPet == eHelpType) labDescTxt.text = "召唤熔焰麟";
        else if (EOcaserHelpType.BuyWeapon == eHelpType) labDescTxt.text = "召唤" + ModelLevel_ReadDatas.self.Data_interface.getInterface().GetCurRoleWeaponName();
        else if (EOcaserHelpType.EnchantWeapon == eHelpType) labDescTxt.text = "武器附魔";
        else if (EOcaserHelpType.UpgradePet == eHelpType) labDescTxt.text = "精灵进化";
        else if (EOcaserHelpType.UpgradeWeapon == eHelpType) labDescTxt.text = "武器进化";
        else if (EOcaserHelpType.UpgradeRole == eHelpType) labDescTxt.text = "铠甲满级";
        else if (EOcaserHelpType.None == eHelpType)
        {
            labDescTxt.text = "水晶石";
            labDescTxt2.text = "可以对欧克瑟王产生巨大伤害！";
        }

        // Only role id 105 (105 - 100 == 5) picks the first title; every other id picks the
        // second.
        bool bIsLeft = 5 == nCurRoleId - 100;
        labTitle.text = bIsLeft ? "拿瓦帮助" : "特鲁帮助";
        spRoleImg.atlas = Inst.GetOcaserHelpRoleSpriteAtlas();
        spRoleImg.spriteName = Inst.GetOcaserHelpRoleSpriteName();
    }

    /// <summary>
    /// Hides first, then runs the stored callback once and clears it so a later close cannot repeat
    /// it.
    /// </summary>
    public void OnClose()
    {
        UIManager.instance.HidePanel(NewYearActivityHelpPanel.Name, false);

        if (null != callFunc)
            callFunc();
        callFunc = null;
    }

    public void OnClickAcceptHelp()
    {
        // Each branch reports success through ActionAfterBuySuccess; a failed or cancelled
        // purchase leaves the panel open.
        if (EOcaserHelpType._Beg == eHelpType)
		{
			LogSender.SaveIntentPayInfo(PayReason.BOSS_PAY, GameDataManager.getCurrentRoleId(), 6, 20, PayPos.SuperAwakePage);
			PaymentManager.instance.StartPayByTag(261, "wakeRole", 1, delegate(bool result, int param1, int param2)
			{
				if (result)
				{
					ActionAfterBuySuccess();
				}
			});
		}
        else if (EOcaserHelpType.BuyPet == eHelpType)
        {
            int nPetID = 32;
            // Runs only when item 32 has a count of zero or less; otherwise accepting this type
            // does nothing.
            if (ItemManager.instance.GetItem(nPetID).Count <= 0)
            {
                Pet thisPet = PetManager.SharedPetManager().getPet(ItemID.XINLING);
                PayConfigItem cfgPetPrice = PayConfigManager.getPayConfig(thisPet.unlockPayConfigId);
				LogSender.SaveIntentPayInfo(PayReason.SINGLE_PAY, thisPet.m_PetId, 1, -1, PayPos.SuperAwakePage);
				PaymentManager.instance.StartUpgrade(-1, 1, nPetID, delegate(bool result, int param1, int param2)
				{
					if (result)
					{
						// Grants item 32; activates the pet and refreshes the skill icon only when
						// a game model for pet 32 exists.
						ItemManager.instance.AddItem(32, 1);
						if (PetModelManager.SharedPetModelManager().HasPetGameModel(32))
						{
							ModelLevel_ReadDatas.self.Data_interface.getInterface().ActivePet(32);
							ModelLevel_ReadDatas.self.Data_interface.getInterface().resetPetSKillIconOnly();
						}
						ActionAfterBuySuccess();
					}
				});
            }
        }
        else if (EOcaserHelpType.BuyWeapon == eHelpType)
        {
            // Buying and enchanting the weapon both report through RspBuyWeapon.
            ModelLevel_ReadDatas.self.Data_interface.getInterface().BuyCurRoleWeapon(RspBuyWeapon);
        }
        else if (EOcaserHelpType.EnchantWeapon == eHelpType)
        {
            ModelLevel_ReadDatas.self.Data_interface.getInterface().EnchantCurRoleWeapon(RspBuyWeapon);
        }
        else if (EOcaserHelpType.UpgradePet == eHelpType)
        {
            ModelLevel_ReadDatas.self.Data_interface.getInterface().OneKeyUpgradePet(ActionAfterBuySuccess);
        }
        else if (EOcaserHelpType.UpgradeWeapon == eHelpType)
        {
            ModelLevel_ReadDatas.self.Data_interface.getInterface().OneKeyUpgradeWeapon(ActionAfterBuySuccess);
        }
        else if (EOcaserHelpType.UpgradeRole == eHelpType)
        {
            ModelLevel_ReadDatas.self.Data_interface.getInterface().OneKeyUpgradeRole(ActionAfterBuySuccess);
        }
        else if (EOcaserHelpType.None == eHelpType)
        {
            ModelLevel_ReadDatas.self.Data_interface.getInterface().BuyCrystalStone(PackMsg, ActionAfterBuySuccess);
        }
    }

    /// <summary>
    /// Turns a bool result into ActionAfterBuySuccess, acting only on success.
    /// </summary>
    public void RspBuyWeapon(bool result)
    {
        if (result)
        {
            ActionAfterBuySuccess();
        }
    }

    /// <summary>
    /// Tells the level interface the help finished, then closes, which also fires the stored
    /// callback.
    /// </summary>
    public void ActionAfterBuySuccess()
    {
        ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayOcaserHelpBtnBack_();
        OnClose();
    }
}
