/*
 * Shows the awaken and upgrade panel for one role: Initalization picks the role's wing entry,
 * pulls the role camera back and refreshes the page for the role's current level. RefreshPage
 * chooses between the wake view and the level-up view and shows the next level's price from its
 * pay config. Closing restores the camera only if it was pulled back, and clears the static
 * instance.
 */
using UnityEngine;
using game.main;

public class RoleWakeUI : MonoBehaviour
{
    public const string Name = "RoleWakeUI";
    public static RoleWakeUI instance;

    public UIWingIntroduce[] wings;
    public UILabel nameLabel;
    public UILabel descLabel;
    public UIButton wakeButton;

    // 升级界面
    public GameObject wakeUp;
    public GameObject levelUp;
    public UILabel buttonLabel;

    public RoleWalkButtonInfo mButtonInfo;

    void Awake()
    {
        instance = this;
    }

    ItemID curRoleId;
    public void Initalization(ItemID roleId)
    {
        curRoleId = roleId;
        if (RoleCamera.instance != null)
        {
            isCameraBack = RoleCamera.instance.back(2);
        }

        // Role ids map to wings by subtracting 100, e.g. id 102 selects wings[2]; only that wing
        // object stays active.
        int index = (int)roleId - 100;
        nameLabel.text = wings[index].wingName;
        descLabel.text = wings[index].describe;
        for (int i = 0; i < wings.Length; i++)
        {
            wings[i].wing.SetActive(i == index);
        }
        RefreshPage(ItemManager.instance.GetItem(roleId).Level);
    }

    /// <summary>
    /// Set from back(2), so OnClose calls front(4) only when back returned true.
    /// </summary>
    bool isCameraBack = false;

    public void OnClose()
    {
        UIMusicManager.instance.PlayButton(true);
        if (isCameraBack)
        {
            if(RoleCamera.instance!=null)
            RoleCamera.instance.front(4);
        }
        instance = null;
        UIManager.instance.HidePanel(RoleWakeUI.Name, true);
    }

    public void OnClickWakeUp()
    {
        RolePropertyPanel.instance.WakeUpRole();
    }

    public void RefreshPage(int level)
    {
        // Looks up the level after the current one; it is read only in the level 5 and above
        // branch, to price the upgrade.
        RoleLevelProperty levelinfo = RoleConfig.getRoleLevelInfo(curRoleId, level + 1);
        // Wake state 1 takes priority over level; the label text depends on isYunYingShang.
        if (RolePropertyPanel.instance.GetWakeState() == 1)
        {
            wakeUp.SetActive(true);
            levelUp.SetActive(false);
            if (DataController.instance.isYunYingShang())
            {
                buttonLabel.text = "购买超级觉醒";
            }
            else
                buttonLabel.text = "超级觉醒";
        }
        else if (level == 10)
        {
            // Level 10 is the cap: the label shows max level and the button is disabled.
            wakeUp.SetActive(true);
            levelUp.SetActive(false);
            buttonLabel.text = "已 满 级";
            wakeButton.enabled = false;
        }
        else if (level >= 5)
        {
            wakeUp.SetActive(false);
            levelUp.SetActive(true);
            // Exactly level 5 labels the button as awaken, higher levels as upgrade.
            if (level == 5)
            {
                mButtonInfo.desc.text = "觉醒";
            }
            else
            {
                mButtonInfo.desc.text = "升级";
            }

            // 升级消耗
            PayConfigItem payItem = PayManager.getConfig(levelinfo.payConfigId);
            // Coin price wins over diamond, diamond over money; money hides the icon and appends
            // the currency unit, and if all three are zero the button keeps its previous values.
            if (payItem.priceInCoin > 0)
            {
                mButtonInfo.icon.gameObject.SetActive(true);
                mButtonInfo.icon.spriteName = "coin";
                mButtonInfo.price.text = payItem.priceInCoin.ToString();
            }
            else if (payItem.priceInDiamond > 0)
            {
                mButtonInfo.icon.gameObject.SetActive(true);
                mButtonInfo.icon.spriteName = "demon";
                mButtonInfo.price.text = payItem.priceInDiamond.ToString();
            }
            else if (payItem.priceInMoney > 0)
            {
                mButtonInfo.icon.gameObject.SetActive(false);
                mButtonInfo.price.text = payItem.priceInMoney + " 元";
            }
        }
        else
        {
            Debug.LogError("Role Wake UI error");
        }
    }
}

[System.Serializable]
public class UIWingIntroduce
{
    public GameObject wing;
    public string wingName;
    public string describe;
}


[System.Serializable]
public class RoleWalkButtonInfo
{
    public UISprite icon;
    public UILabel price;
    public UILabel desc;
}
