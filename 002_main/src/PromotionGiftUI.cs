/*
 * Shows a gift panel whose true result grants each role item that has no count and raises any role
 * below its shown minimum level. Continuing opens the pet gift panel while some pets are unowned,
 * then hides this panel. Show depends on the static instance that Awake assigns.
 */
using UnityEngine;
using System;

[Serializable]
public class PromotionUIItem
{
    public Transform rectTrans;
    public Vector2 nonePos;
}

public class RoleDoubleGiftUI : UIPackageBase
{
    public const string c_name  = "RoleDoubleGiftUI";
    public void Awake()
    {
        instance = this;
    }

    static RoleDoubleGiftUI instance = null;
    static CallBack_Void_B et;
    public static void Show()
    {
        // Places the panel 1500 above the current top panel's z value.
        UIManager.instance.ShowPanel(c_name, UIManager.instance.GetTopPanelZ() + 1500);
        instance.init(c_name, true, -1, "rolegift", (result) =>{
            if (result)
            {
                for (int i = 0; i < RoleConfig.RoleCount; ++i)
                {
                    // Role item IDs are the loop index plus 100, so index 2 reads ItemID 102.
                    Item roleItem = ItemManager.instance.GetItem((ItemID)(i+100));
                    RoleShownConfig roleShown = RoleConfig.getRoleShownConfig(roleItem.itemId);
                    if (roleItem.Count <= 0)
                    {
                        ItemManager.instance.AddItem(roleItem.itemId, 1);
                    }
                    if (roleItem.Level < roleShown.minLevel)
                    {
                        ItemManager.instance.UpgradeItemTo(roleItem.itemId, roleShown.minLevel);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Reports true once every role is owned.
    /// </summary>
    protected override bool isGet()
    {
        return RoleConfig.hasOwnedAllRole();
    }
    public void OnContinueClick()
    {
        // The pet panel is shown before this one is hidden.
        if (!PetManager.SharedPetManager().hasOwnedAllPet())
        {
            PetDoubleGiftUI.Show();
        }
        UIManager.instance.HidePanel(c_name, false);
    }
}
