/*
 * Holds editor context-menu actions that change saved progress, items, game data and PVE state
 * directly. Several actions share the itemId and nums fields as their inputs.
 */
using UnityEngine;

public class Testing : MonoBehaviour
{
    public int activityLevel;

    public int itemId;
    public int nums;

    /* 充值成功使用的奖励，注意数量 */
    public string reward = "{\"data\":[\"1_1101_1\" , \"1_1103_1\" , \"1_1104_1\" , \"3_1_14\"],\"status\":1}";

    [ContextMenu("年兽到第三波")]
    public void TestNianShou()
    {
        //前面设置血量为0 是因为在NianShouBossEvent中会重新根据玩法等级设置目标血量阶段，每次玩法等级变化都会有重置
        PlayerUtils.Save("New_Year_Activity_Blood", "0,0,50"); 
    }

    [ContextMenu("解锁关卡到-itemId")]
    public void unlockLevelTo()
    {
        // Only itemId values from 1 to 85 are accepted. The difference is added to the Level item,
        // so a count of 10 with itemId 20 adds 10.
        if (itemId > 0 && itemId < 86)
        {
            int curadd = ItemManager.instance.GetItem(ItemID.Level).Count;
            ItemManager.instance.AddItem(ItemID.Level, itemId - curadd);
        }
    }

    [ContextMenu("设置教学结束")]
    public void SaveLevelTutorial()
    {
        // Writes MD5-encoded keys for indexes -1 through 39, each holding the encoded text
        // "False".
        for (int i = -1; i < 40; i++)
        {
            PlayerPrefs.SetString(MD5Code.Encode("tutorial_endless" + i), MD5Code.Encode("" + false));
        }
    }

    [ContextMenu("清除关卡奖励领取-itemId")]
    public void ClearLevelRewardCollected()
    {
        LittleLevelData llvData = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(itemId);
        // Clears the collected flag for stars 1, 2 and 3 of the level picked by itemId.
        for(int i= 1; i <= 3; i++)
        {
            llvData.SaveCollectedRewardForStar(i,false);
        }
    }

    [ContextMenu("增加物品-itemId-nums")]
    public void AddItem()
    {
        ItemManager.instance.AddItem(itemId, nums);
    }

    [ContextMenu("升级物品-itemId-nums")]
    public void UpgradeItem()
    {
        ItemManager.instance.UpgradeItem(itemId, nums);
    }

    [ContextMenu("关闭音乐")]
    public void CloseMusic()
    {
        LTUIInterface.instance.IsSoundOn = false;

        if (LTUIInterface.instance.IsSoundOn)
        {
            UIBgMusicManager.instance.Play(true);
        }
        else
        {
            UIBgMusicManager.instance.Stop();
        }
    }

    [ContextMenu("模拟服务器给物品")]
    public void GiveUserReward()
    {
         AldeniaManager.instance.aldeniaSDK.giveUserReward(reward);

    }


    [ContextMenu("拾取武器")]
    public void CollectWeapon()
    {

        //测试用直接模拟
        GameDataManager.setVal(G_DataType.GunIdx, itemId);

    }

    [ContextMenu("设置GameData数据")]
    public void SetGameDataValue()
    {
        // itemId is cast to a G_DataType entry, and nums is stored as its value.
        GameDataManager.setVal((G_DataType)itemId, nums);

    }

    [ContextMenu("跳过Boss开场")]
    public void SkipBossMovie()
    {
        PlayerPrefs.SetString(MD5Code.Encode("boss_movie"), MD5Code.Encode("false"));
    }

    [ContextMenu("测试下载人物模型")]
    public void CreateDownloadRole()
    {
    }

    /**
     * 取消教学
     **/
    [ContextMenu("PVE教学不执行")]
    public void PVECancelTeach()
    {
        PlayerPrefs.SetString(MD5Code.Encode("is_teach_pveboss_finish"), MD5Code.Encode("" + true));
        PlayerPrefs.SetString(MD5Code.Encode("is_Frist_Enter_PVEUI"), MD5Code.Encode("" + true));
    }
    /**
     * pve游戏失败
     */
    [ContextMenu("PVE游戏失败")]
    public void PVEGameOver()
    {
        BattlePVEManager.self.GameOver(false, 0.1f);
    }
    /**
	 * 游戏胜利
	 */
    [ContextMenu("PVE游戏胜利")]
    public void PVEGameWin()
    {
        BattlePVEManager.self.GameOver(true, 0.1f);
    }
    [ContextMenu("PVE挑战次数-itemId")]
    public void unlockFightCount()
    {
        // Values of 0 or less leave the PVE fight count unchanged.
        if (itemId > 0)
        {
            PVEFigterManager.FigherCount = itemId;
        }
    }
    /**
     * 射击减血特效
     **/
    public GameObject particleEffect;
    [ContextMenu("测试粒子效果")]
    public void OnReduceBlood()
    {
        // Logs an error and stops when no effect object is assigned.
        if (particleEffect == null)
        {
            Debug.LogError("particleEffect=null");
            return;
        }

        ParticleSystem[] PS = particleEffect.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < PS.Length; i++)
        {
            // Switching emission off and then on leaves every child particle system emitting.
            PS[i].enableEmission = false;
            PS[i].enableEmission = true;
        }
    }


}
