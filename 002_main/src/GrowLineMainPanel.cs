/*
 * Drives the training screen and animates its five grow-value progress bars. Awake creates one
 * GrowProcessAnimControll per GrowType for its GrowValueObj, and Update advances all of them every
 * frame. The static Show depends on the instance that Awake sets. It records where the panel was
 * opened from, re-enables clicks, loads the saved old statuses and then refreshes every label and
 * bar. The old statuses are stored as JSON under one PlayerUtils key, indexed in GrowType order.
 * ShowCheckGrowValueStatus compares them with the current statuses to announce unlocks, then saves
 * the current ones.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The progress bar of one grow value, run from a start (level, fill) to a target (level, fill):
/// the bar fills up to the end of each level passed and restarts from empty on the next one.
/// </summary>
public class GrowProcessAnimControll
{
    /// <summary>
    /// At 2 per second an empty bar fills in half a second, so each level crossed costs about half
    /// a second before the final partial fill.
    /// </summary>
    private const float FILL_PER_SECOND = 2f;

    private GrowValueObj mObj;
    private int mLevel;
    private float mFill;
    private int mTargetLevel;
    private float mTargetFill;

    public GrowProcessAnimControll(GrowValueObj obj)
    {
        mObj = obj;
    }

    /// <summary>
    /// Current and target are set to the same point, so isPlaying stays false until SetTarget moves
    /// the target.
    /// </summary>
    public void SetStart(int level, float fill)
    {
        mLevel = level;
        mFill = fill;
        mTargetLevel = level;
        mTargetFill = fill;
        Show();
    }

    /// <summary>
    /// Nothing is drawn here; Update moves toward the new target. A target at or below the current
    /// point leaves isPlaying false, so the bar never runs backwards.
    /// </summary>
    public void SetTarget(int level, float fill)
    {
        mTargetLevel = level;
        mTargetFill = fill;
    }

    public bool isPlaying()
    {
        return mLevel < mTargetLevel || mFill < mTargetFill;
    }

    public void Update(float deltaTime)
    {
        if (!isPlaying())
            return;
        // Trace: level 2, fill 0.9, target (3, 0.4), deltaTime 0.1. Fill reaches 1.1, the level
        // becomes 3 and the fill resets to 0, dropping the 0.1 overflow. Later frames grow the
        // fill to 0.4 and clamp it there.
        mFill += FILL_PER_SECOND * deltaTime;
        if (mLevel < mTargetLevel)
        {
            if (mFill >= 1)
            {
                mLevel++;
                mFill = 0;
            }
        }
        else if (mFill > mTargetFill)
        {
            // The clamp makes the bar stop exactly on the target fill, which ends isPlaying.
            mFill = mTargetFill;
        }
        Show();
    }

    private void Show()
    {
        mObj.LevelProcess.fillAmount = mFill;
        // mLevel is the zero-based grow level (item level minus one), so adding one shows the
        // item's own level.
        mObj.LevelLabel.text = (mLevel + 1).ToString();
    }
}

/// <summary>
/// The training (grow line) screen: the train level and stars, and per grow value (score, item
/// time, coin, attack, crit) its level, bonus, progress and lock. The right button upgrades every
/// unlocked value at once for coins (GrowLineDataManager.DoOneKeyUpgradeGrowValues, which runs
/// the progress bars in processAnimControllDict). Buying stars opens UIGrowLineBuyRmbStarPanel;
/// when it closes, ShowCheckGrowValueStatus tells which values the new train level unlocked,
/// by comparing with the statuses saved by OldGrowValueStatusSave.
/// </summary>
public class GrowLineMainPanel : MonoBehaviour
{
    public const string Name = "UIGrowLineMainPanel";
    private const string OLD_STATUS_KEY = "GrowValuesOldStatus";

    /// <summary>
    /// Set in Awake; the static Show reaches the panel through it.
    /// </summary>
    public static GrowLineMainPanel instance;

    public UILabel labTrainLevel;
    public UILabel labStarNum;
    public UILabel labExp;
    public UISprite spExpProcess;
    public UILabel labFightPoint;
    public UILabel labOneKeyCoin;
    public GameObject btnOneKeyUpgrade;

    public GrowValueObj scoreObj;
    public GrowValueObj itemTimeObj;
    public GrowValueObj coinObj;
    public GrowValueObj attackObj;
    public GrowValueObj critObj;

    /// <summary>
    /// OnClickOneKeyUpgrade ignores clicks while this is false; Show resets it to true.
    /// </summary>
    [HideInInspector]
    public bool canClick = true;
    public Dictionary<GrowType, GrowProcessAnimControll> processAnimControllDict = new Dictionary<GrowType, GrowProcessAnimControll>();

    private List<GrowValuesStatus> oldStatus = new List<GrowValuesStatus>();
    /// <summary>
    /// OnClose restores the level map only when the panel was not opened from in game.
    /// </summary>
    private bool mIsFromInGame;

    void Awake()
    {
        instance = this;
        processAnimControllDict[GrowType.Score] = new GrowProcessAnimControll(scoreObj);
        processAnimControllDict[GrowType.ItemTime] = new GrowProcessAnimControll(itemTimeObj);
        processAnimControllDict[GrowType.Coin] = new GrowProcessAnimControll(coinObj);
        processAnimControllDict[GrowType.Attack] = new GrowProcessAnimControll(attackObj);
        processAnimControllDict[GrowType.Crit] = new GrowProcessAnimControll(critObj);
    }

    public static void Show(bool isFromInGame)
    {
        UIManager.instance.ShowPanel(Name, 0);
        instance.mIsFromInGame = isFromInGame;
        instance.canClick = true;
        // The old statuses must be loaded before RefreshPage so a later unlock check has a
        // baseline.
        instance.OldGrowValueStatusLoad();
        instance.RefreshPage();
    }

    void Update()
    {
        foreach (GrowProcessAnimControll anim in processAnimControllDict.Values)
        {
            anim.Update(Time.deltaTime);
        }
    }

    private GrowValueObj GetGrowValueObj(GrowType type)
    {
        switch (type)
        {
            case GrowType.Score:
                return scoreObj;
            case GrowType.ItemTime:
                return itemTimeObj;
            case GrowType.Coin:
                return coinObj;
            case GrowType.Attack:
                return attackObj;
            // Any type not listed above, Crit included, falls back to critObj.
            default:
                return critObj;
        }
    }

    private GrowValuesStatus GetGrowValueStatus(int index)
    {
        GrowLineDataManager manager = GrowLineDataManager.instance;
        Item item = ItemManager.instance.GetItem(manager.GrowValueIdList[index]);
        GrowValuesStatus status = new GrowValuesStatus();
        // Training items start at level 1, so status level 0 is the first grow level.
        status.Level = item.Level - 1;
        // The index doubles as the GrowType, which relies on GrowValueIdList following GrowType
        // order.
        status.isLock = manager.IsLockedGrowValue((GrowType)index, status.Level);
        status.Count = item.Count;
        return status;
    }

    private void RefreshPage()
    {
        GrowLineDataManager manager = GrowLineDataManager.instance;
        int trainLevel = manager.GetTrainLevel();
        labTrainLevel.text = trainLevel.ToString();
        labStarNum.text = manager.GetStarNum().ToString();
        labExp.text = manager.GetExpNumByLevel(trainLevel) + "/" + manager.GetExpMaxByLevel(trainLevel);
        spExpProcess.fillAmount = (float)manager.GetExpNumByLevel(trainLevel) / manager.GetExpMaxByLevel(trainLevel);
        labFightPoint.text = manager.GetFightPoint().ToString();

        for (int i = 0; i < manager.GrowValueIdList.Count; ++i)
        {
            GrowType type = (GrowType)i;
            GrowValueObj obj = GetGrowValueObj(type);
            GrowValuesStatus status = GetGrowValueStatus(i);
            // A value counts as maxed only when its grow level equals TRAIN_ITEM_SIZE exactly.
            bool isMax = status.Level == manager.TRAIN_ITEM_SIZE;
            GrowData_DetailConfig config = manager.GetGrowData_DetailConfig(type, status.Level);

            obj.AddValueLabel.text = "+" + config.AddValue;
            obj.LevelMaxObj.SetActive(isMax);
            obj.ProcessBarObj.SetActive(!status.isLock && !isMax);
            obj.UnLockBarObj.SetActive(status.isLock);
            obj.NeedStarNum.text = config.UnLockStarNum.ToString();
            obj.CoinCostNumLabel.text = config.coinCostNum.ToString();
            // Fill is count over NeedUpgradeTime: for example, 3 of 10 gives 0.3. A need of zero
            // or less shows an empty bar instead of dividing by zero.
            processAnimControllDict[type].SetStart(status.Level,
                config.NeedUpgradeTime > 0 ? (float)status.Count / config.NeedUpgradeTime : 0);
        }
        RefreshRightButton();
    }

    public void RefreshRightButton()
    {
        int coin = GrowLineDataManager.instance.GetOneKeyUpgradeNeedCoinAll();
        labOneKeyCoin.text = coin.ToString();
        // A total cost of 0 hides the button.
        btnOneKeyUpgrade.SetActive(coin > 0);
    }

    public void OldGrowValueStatusSave()
    {
        List<GrowValuesStatus> list = new List<GrowValuesStatus>();
        for (int i = 0; i < GrowLineDataManager.instance.GrowValueIdList.Count; ++i)
        {
            list.Add(GetGrowValueStatus(i));
        }
        PlayerUtils.Save(OLD_STATUS_KEY, JsonMapper.ToJson(list));
    }

    public void OldGrowValueStatusLoad()
    {
        // With nothing saved yet, the current statuses are saved first, so no value reads as newly
        // unlocked.
        string json = PlayerUtils.GetString(OLD_STATUS_KEY, "");
        if (string.IsNullOrEmpty(json))
        {
            OldGrowValueStatusSave();
            json = PlayerUtils.GetString(OLD_STATUS_KEY, "");
        }
        oldStatus = JsonMapper.ToObject<List<GrowValuesStatus>>(json);
    }

    /// <summary>Tells which grow values were unlocked since the saved statuses, then saves the new ones.</summary>
    public void ShowCheckGrowValueStatus()
    {
        // Old and current statuses are matched by index. A value alerts only when it changes from
        // locked to unlocked.
        for (int i = 0; i < oldStatus.Count; ++i)
        {
            GrowValuesStatus status = GetGrowValueStatus(i);
            if (oldStatus[i].isLock && !status.isLock)
            {
                UIManager.instance.showAlertTip(GetGrowValueObj((GrowType)i).NameLabel.text + "已解锁");
            }
        }
        // Saving and then reloading makes these statuses the baseline for the next check.
        OldGrowValueStatusSave();
        OldGrowValueStatusLoad();
        RefreshPage();
    }

    public void OnClickOneKeyUpgrade()
    {
        if (!canClick)
            return;
        UIMusicManager.instance.PlayButton(true);
        int coin = GrowLineDataManager.instance.GetOneKeyUpgradeNeedCoinAll();
        // UseItem spends nothing when the player holds too few coins, so the upgrade runs only
        // after the full cost is paid.
        if (ItemManager.instance.UseItem(ItemID.GOLD, coin))
        {
            GrowLineDataManager.instance.DoOneKeyUpgradeGrowValues();
        }
        else
        {
            UIManager.instance.showAlertTip("金币不足");
        }
    }

    public void OnClickBuyStar()
    {
        UIMusicManager.instance.PlayButton(true);
        UIGrowLineBuyRmbStarPanel.Show();
    }

    public void OnClose()
    {
        UIMusicManager.instance.PlayButton(true);
        UIManager.instance.HidePanel(Name, false);
        // The level map is re-shown only when it exists and the panel was opened from outside a
        // game.
        if (!mIsFromInGame && null != ModelLevel_Gamelevel.self)
        {
            ModelLevel_Gamelevel.self.gameObject.SetActive(true);
        }
    }
}
