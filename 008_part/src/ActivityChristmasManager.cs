/*
 * Defines the tree activity's three tool item IDs and its tuning values, plus the serializable
 * ChristmasTool entry, which spends one tool item and refreshes its count label.
 * ActivityChristmasManager is a singleton set in Awake. AddTool maps a tool type to one of the
 * fixed item IDs, and nCurrTreePower persists through PlayerUtils.
 */
using UnityEngine;

[System.Serializable]
public class ChristmasTool
{
    public int ItemID;
    public UILabel labNum;
    public GameObject actObj;
    public bool UseTool(ETreeToolEffectType effType,string strExtra)
    {
        // With no tool left, this opens the main panel's package view instead and returns false.
        if (ItemManager.instance.GetItem((ItemID)this.ItemID).Count  < 1) 
        {
            ActivityChristmasMainPanel.instance.OnClickOpenPackage();
            return false;
        }
        // The page log is sent before UseItem, so it is sent even when UseItem then fails.
        AldeniaManager.instance.logSender.SendPageLog(false, "植树节界面", strExtra, "");
        if (ItemManager.instance.UseItem((ItemID)this.ItemID, 1))
        {
            // The label is only updated after a successful use, and shows the remaining count.
            this.labNum.text = "x " + ItemManager.instance.GetItem((ItemID)this.ItemID).Count;
            return true;
        }
        return false;
    }
}

public class ActivityChristmasManager : MonoBehaviour
{
    private static ActivityChristmasManager _instance;
    public static ActivityChristmasManager instance
    {
        get { return ActivityChristmasManager._instance; }
    }

    public const int ConstBucketID = 1320;
    public const int ConstMagnifierID = 1321;
    public const int ConstSpadeID = 1322;
    void Awake()
    {
        ActivityChristmasManager._instance = this;
    }
	
    public int TreePowerStart = 10;
    [HideInInspector] public int nCurrTreePower
    {
        // TreePowerStart is returned only while nothing has been saved under this key.
        get { return PlayerUtils.GetInt("2015_new_year_tree_power", TreePowerStart); }
        set { PlayerUtils.Save("2015_new_year_tree_power", value); }
    }
    public int TreePowerIncreaseSpeed;
    public int TreePowerDecreaseSpeed;
    public int TreePowerMax;
    public int BucketPowerAdd;
    public int MagnifierPowerAdd;
    public int SpadePowerAdd;

    public int ConstCoinNumPerPower;
    public int TreeToolDropRation;
    public int TreeToolDispatchRateBucket;
    public int TreeToolDispatchRateMagnifier;
    public int TreeToolDispatchRateSpade;

    public bool isItemIDbeTool(int itemId)
    {
        // True only for item IDs 1320, 1321 and 1322.
        return ConstBucketID == itemId || ConstMagnifierID == itemId || ConstSpadeID == itemId;
    }

    /// <summary>
    /// Any tool type other than the three handled ones adds nothing.
    /// </summary>
    public void AddTool(ETreeToolType eType, int count)
    {
        if (ETreeToolType.TreeToolBucket == eType)
            ItemManager.instance.AddItem((ItemID)ActivityChristmasManager.ConstBucketID, count);
        else if (ETreeToolType.TreeToolMagnifier == eType)
            ItemManager.instance.AddItem((ItemID)ActivityChristmasManager.ConstMagnifierID, count);
        else if (ETreeToolType.TreeToolSpade == eType)
            ItemManager.instance.AddItem((ItemID)ActivityChristmasManager.ConstSpadeID, count);
    }
}
