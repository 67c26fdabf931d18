/*
 * Runs a repeatable daily dungeon tied to one pet. On enable, it fills the labels from the
 * dungeons config, caches the pet's unlock pay-config id, and shows a tip once the player holds
 * enough fragments. Clicking enter stores the activity type and today's attempt number, then opens
 * the dungeon level. enterGame, for that level only, counts the attempt for the day and calls
 * clearCallarixSave on the day's first attempt.
 */
using UnityEngine;

public class Callarix_OneDungeons:Callarix_NormalActivity
{
    private const string CallarixDailyDungeons = "Daily_Dungeons";
    private const ItemID c_callarixPet = ItemID.Ljmen;

    public UILabel process;

    private int unlockPayConfigId = 0;

    private static Callarix_OneDungeons _instance;

    void OnEnable()
    {
        // 0 means the id has not been read yet, so the pet lookup runs once per component.
        if (unlockPayConfigId == 0)
        {
            Pet curPet = PetManager.SharedPetManager().getPet(c_callarixPet);
            unlockPayConfigId = curPet.unlockPayConfigId;
        }
        
        activityName.text = Callarix_ReadDatas.self.callarixExclusiveDungeons.activityName;
        description.text = Callarix_ReadDatas.self.callarixExclusiveDungeons.descUp;
        process.text = Callarix_ReadDatas.self.callarixExclusiveDungeons.descDown;
        logo.mainTexture = Resources.Load("ActivityTexture/UI/" + Callarix_ReadDatas.self.callarixExclusiveDungeons.spriteName) as Texture2D;
        logo.MakePixelPerfect();

        //求出开启精灵所需要的碎片信息
        PayConfigItem curPayConfig = PayConfigManager.getPayConfig(unlockPayConfigId);
        Item curItem = ItemManager.instance.GetItem(curPayConfig.buyInFragmentId);
        // The hit key has no date suffix, so once it is saved as 1 the tip never shows again. For
        // example, holding 10 fragments against a price of 10 shows it once.
        if (curItem.Count >= curPayConfig.priceInFragment && PlayerUtils.GetInt(CallarixActivityPrefix + "Pet_Fragment_Hit", 0) != 1)
        {
            PlayerUtils.Save(CallarixActivityPrefix + "Pet_Fragment_Hit", 1);//已经出现过碎片充足的提示了，下次不用再去判断了
            UIManager.instance.showAlertTip("碎片已经足够，请前往精灵页面兑换专属精灵！");
        }
    }

    public void OnClickEnterDungeons()
    {
        //获取今天第几次来刷
        int times =PlayerUtils.GetInt(CallarixActivityPrefix + CallarixDailyDungeons + GetToday(),0) + 1;
        GameDataManager.setVal(G_DataType.TecnetTmpType, 1);
        GameDataManager.setVal(G_DataType.TecnetTmpIndex, times);//第几次进入的关卡
        int levelID = Callarix_ReadDatas.self.callarixExclusiveDungeons.levelData.id;
        ModelLevel_Gamelevel.self.curSelectLevelId = levelID;
        GameLevelDescUI.Show(levelID, 0);
    }

    public void enterGame(int levelId)
    {
        int info = GameDataManager.getVali(G_DataType.TecnetTmpType, false);
        // Only the dungeon's own level id is counted here. Levels with lower ids are advanced by
        // Callarix_Mission.gameOverSave.
        if (info > 0 && levelId == Callarix_ReadDatas.self.callarixExclusiveDungeons.levelData.id)//代表是从专属任务进入的，而且不是隐藏关结束，则进入专属活动关卡
            completeExclusiveDungeons();

    }

    public void completeExclusiveDungeons()
    {
        int times = PlayerUtils.GetInt(CallarixActivityPrefix + CallarixDailyDungeons + GetToday(), 0) + 1;
        PlayerUtils.Save(CallarixActivityPrefix + CallarixDailyDungeons + GetToday(), times);
        //如果是第一次打过，那么修改存档
        if (times == 1)
        {
            ModelLevel_ReadDatas.self.Data_interface.getInterface().clearCallarixSave();
        }
    }


    public static Callarix_OneDungeons instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }
}
