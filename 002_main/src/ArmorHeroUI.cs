/*
 * Plain holder classes that group the NGUI widgets and GameObjects of a role screen: role info and
 * stat levels, upgrade and unlock buttons, wake panel, pet and platform models, top currency bar,
 * effects and guide items. Most are marked Serializable so Unity can show them in the inspector as
 * nested groups whose references are assigned there. ObjectMap and RoleModelInfo are not
 * serializable and are meant to be filled in code at run time. Only GuidItemInfo has behavior: it
 * swaps widget depths to choose which of two overlapping groups draws on top.
 */
using System;
using System.Collections.Generic;
using GameUtil;
using UnityEngine;

/// <summary>
/// One reusable set of level-indicator sprites per stat plus its text labels; RoleInfoItem holds
/// one, and UpgradeItem holds two.
/// </summary>
[Serializable]
public class RolePropertyUI
{
	public List<UISprite> spStarLevel;

	public List<UISprite> spAttackLevel;

	public List<UISprite> spDefenseLevel;

	public List<UISprite> spLifeLevel;

	public RoleUpgradeLabel upgradeLabel;
}
[Serializable]
public class RoleInfoItem
{
	public GameObject rlInfo;

	public UILabel labName;

	public UILabel labDesc;

	public RolePropertyUI property;

	public UISprite spFloag;
}
[Serializable]
public class UpgradeItem
{
	public GameObject rlUpgrade;

	public UILabel labPriceNormal;

	public UISprite spPriceCurrencyNormal;

	public UILabel labNote;

	public UILabel labUpgradePayAnnotate;

	public UILabel labPriceQuick;

	public UISprite spPriceCurrencyQuick;

	public UIButton btnUpgrade;

	public UIButton btnQuickUpgrade;

	public UILabel labRate;

    public UILabel onekeyLabel;

    public UILabel labQuickUpgradePayAnnotate;

	/// <summary>
	/// propertyBefore and propertyAfter are separate instances of the same layout, so current and
	/// upgraded values can be filled and shown side by side.
	/// </summary>
	public RolePropertyUI propertyBefore;

	public RolePropertyUI propertyAfter;
}
[Serializable]
public class RoleUpgradeLabel
{
    public UILabel liftLabel;

    public UILabel attackLabel;

    public UILabel defenseLabel;
}
[Serializable]
public class ButtonAreaItem
{
	public GameObject rlButton;

	public GameObject btnUpgrade;

    public UILabel labUpgrade;


	public GameObject rlNums;

	public UILabel labNums;

	public GameObject btnStartGame;

	public GameObject btnUnlock;

	public UILabel labPriceInMoney;

    public UILabel labUnlockPayAnnotate;

	public UILabel labPrice;

	public UISprite spCurrencyLogo;

	public UILabel labUnlockNote;

	public GameObject btnCallRole;

	public UILabel labCall;

	public GameObject objFinger;

	public GameObject objFingerBg;

    public List<GameObject> effects;

	public GameObject levelup;

	public UILabel wakeLabel;

    public GameObject rlNum;
}
[Serializable]
public class RoleWakePanel
{
    public GameObject wakeContent;

    public GameObject superWakeup;

    public GameObject wakeup;

    public UILabel labSuperWakeupPayAnnotate;

    public UISprite icon;

    public UILabel price;

    public UILabel skillName;

    public UILabel skillText;

    public UILabel powerName;

    public UILabel powerText;

    public UILabel additionName;

    public UILabel additionText;
}
[Serializable]
public class LeftRightItem
{
	public GameObject rlLeft;

	public GameObject rlRight;

	public GameObject rlPetFlag;

	public UISprite spLogo;

    public GameObject rlRoleFlags;

    public List<ItemFlag> RoleFlags;
}
[Serializable]
public class ArrowSelect
{
	public GameObject rlContent;

	public GameObject btnLeft;

	public GameObject btnRight;
}
/// <summary>
/// Not serializable, so Unity never fills it; the constructor takes the object and its animation
/// together and keeps both references as given.
/// </summary>
public class ObjectMap
{
	public GameObject obj;

	public LTAnimation anima;
    public ObjectMap(GameObject obj, LTAnimation anima)
    {
        this.obj = obj;
        this.anima = anima;
    }
}
[Serializable]
public class PetUIInRolePanel
{
	public GameObject rlModelContainer;

	public LTRotateGUI rotateAnima;
}
[Serializable]
public class ItemFlag
{
	public UIButton button;

	public UISprite spLogo;

	public UILabel labDesc;
}
[Serializable]
public class PlatFormInfo
{
	public GameObject rlContent;

	public UISprite spRoleLogo;

	public GameObject rlRoleContainer;

	public LTAnimation anima;

	public UIPosInfo mPosModel;

	public UIPosInfo mPosDefault;
}
/// <summary>
/// Defaults of size 1 with zero rotation and position give a neutral placement until the inspector
/// sets other values; PlatFormInfo keeps one for a model and one for its default.
/// </summary>
[Serializable]
public class UIPosInfo
{
	public int size = 1;

    public Vector3 rotate = Vector3.zero;

    public Vector3 position = Vector3.zero;
}
/// <summary>
/// Built in code rather than in the inspector; isDefault marks whether obj is the default model
/// rather than a specific role's.
/// </summary>
public class RoleModelInfo
{
	public GameObject obj;

	public UIRoleController controller;

	public bool isDefault;
}
[Serializable]
public class TopUIInfo
{
	public GameObject rlContent;

	public UILabel labCoin;

	public UILabel labDiamon;

	public GameObject btnBack;
}
[Serializable]
public class EffectInfo
{
	public GameObject mEffectContainer;

    public GameObject upgradeEffect;

    public GameObject rlBackEffect;
}
[Serializable]
public class ExtraUpdate
{
    public GameObject normalPage;

    public GameObject extraPage;

    public Transform normalPoint;

    public UILabel buyLabel;

    public UILabel labGiftPayAnnotate;

    public GameObject titleObj;

    public UITexture CTCardTexture;

}
[Serializable]
public class GuidItemInfo
{
    public UISprite spBg;

    public UILabel labUpgrade;

    public UILabel labPrice;

    public UISprite spCoin;

    public UISprite spBackBg;

    public UISprite spBackFlag;

    /// <summary>
    /// Raises the upgrade group to depths 10 to 12 and drops the back group to 4 and 5. NGUI draws
    /// a higher depth over a lower one, so spBg at 10 covers spBackBg at 4. Every field must be
    /// assigned; a null one throws at its own line, after earlier depths have already changed.
    /// </summary>
    public void ShowUpgrade()
	{
		try
		{
            this.spBg.depth = 10;
            this.labUpgrade.depth = 11;
            this.labPrice.depth = 11;
            this.spCoin.depth = 12;
            this.spBackBg.depth = 4;
            this.spBackFlag.depth = 5;
		}
		finally
		{
		}
	}

    /// <summary>
    /// Mirror of ShowUpgrade: spBackBg goes to 10 and spBackFlag to 11, above the upgrade group at
    /// 4 and 5. labUpgrade, labPrice and spCoin all get 5, so depth alone does not order them among
    /// themselves.
    /// </summary>
    public void ShowBack()
	{
		try
		{
            this.spBg.depth = 4;
            this.labUpgrade.depth = 5;
            this.labPrice.depth = 5;
            this.spCoin.depth = 5;
            this.spBackBg.depth = 10;
            this.spBackFlag.depth = 11;
		}
		finally
		{
		}
	}
}
[Serializable]
public class CheapBuy
{

    public GameObject cheapBuyObj;

    public UILabel timeLeftLabel;

    public GameObject OldBtnObj;
}
