/*
 * Shows the current online-time reward tier and lets the player claim it. The tier index is the
 * value PlayerUtils.GetInt returns for Online_Reward_Mananger.GetTime(), looked up in the
 * manager's rewardDatas. Show stores the manager on the instance that Awake registered and turns
 * on isUpdate, so Update copies the manager's countdown text into remainTime; normal claims are
 * refused while that label is visible. The double reward is paid with 50 summon stones, a purchase
 * that retries the stone payment on success, or a video. CheckIosHandle, run from OnEnable,
 * decides which of those buttons appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Online_Reward_Panel : MonoBehaviour
{
    private const string Name = "Online_Reward_Panel";

    public List<LevelDropItemUI> normalRewards;
    public List<LevelDropItemUI> doubleRewards;
    public UILabel remainTime;
    public UILabel buyLabel;
    public GameObject not_get, yet_get;
    public GameObject objDoubleReWard;

    private static Online_Reward_Panel _instance;

    /// <summary>
    /// Set by Show and cleared by OnEnable and OnClose; Update reads manager only while it is true.
    /// </summary>
    bool isUpdate = false;
    Online_Reward_Mananger manager;
    /// <summary>
    /// Lists last displayed by RefreshRewards. The claim handlers grant these when set, so the
    /// player receives what was shown.
    /// </summary>
    List<Item> shownRewards;
    List<Item> shownDoubleRewards;

    public GameObject objAndroidVideoBtn;
    public GameObject objIosVideoBtn;
    public GameObject objBuyDoubleBtn;

    public void OnClickClose()
    {
        OnClose();
    }

    private void OnClose()
    {
        isUpdate = false;
        GameDataManager.setVal(G_DataType.GOODS_ID, -3);
        UIManager.instance.HidePanel(Name);
    }

    public static void Show(Online_Reward_Mananger manager, int depth = -1)
    {
        if (depth < 0)
        {
            // A top panel at z -300 gives depth 400.
            depth = (int)Mathf.Abs(UIManager.instance.GetTopPanel().transform.localPosition.z) + 100;
        }
        UIManager.instance.ShowPanel(Name, depth);
        _instance.manager = manager;
        _instance.isUpdate = true;
        _instance.RefreshRewards();
    }

    public void OnClickDoubleRewards()
    {
        dealGetDoubleReward();
    }

    public void OnClickNormalRewards()
    {
        // The label is visible only while the countdown text is not 领取, meaning the time is not
        // up.
        if (remainTime.gameObject.activeSelf)
        {
            UIManager.instance.showAlertTip("时间未到，不可领取");
        }
        else
        {
            // getIndex is the 1-based tier, clamped to the last one: a value of 2 gives the third
            // tier (index 2). It is used only when shownRewards is null.
            int getIndex = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime()) + 1;
            if (getIndex > manager.rewardDatas.Count) getIndex = manager.rewardDatas.Count;
            manager.TrueGetNormalReward();
            List<Item> rewards = shownRewards ?? manager.rewardDatas[getIndex - 1].getRewards();
            GetRewards(rewards);
            RefreshRewards();
            AldeniaManager.instance.logSender.SendTmpLog(-115);
        }
    }

    private void dealGetDoubleReward()
    {
        LogSender.SaveIntentPayInfo(JoySDKEnum.PayReason.KAPP_PAY, 1, GameDataManager.getCurrentRoleId(), -1, api.JoyPayConst.P_POS_DUJ_LXDL, "");//购买
        // Stones are tried first. If UseItem fails a purchase starts, and dealPayBuyResult calls
        // this method again on success.
        if (ItemManager.instance.UseItem(ItemID.SUMMON_STONE, 50))
        {
            int getIndex = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime()) + 1;
            if (getIndex > manager.rewardDatas.Count) getIndex = manager.rewardDatas.Count;
            manager.TryeGetDoubleReward();
            List<Item> rewards = shownDoubleRewards ?? manager.rewardDatas[getIndex - 1].getDoubleRewards();
            GetRewards(rewards);
            RefreshDoubleGet();
            CheckPetFragment();
        }
        else
        {
            LogSender.SaveIntentPayInfo(JoySDKEnum.PayReason.KAPP_PAY, 1,-1,-1,api.JoyPayConst.P_POS_DUJ_LXDL,"dealGetDoubleReward");
            
            PaymentManager.instance.StartBuyItem(100, 1, 70, dealPayBuyResult);
        }
    }
 
    public void dealPayBuyResult(bool isOk,int param2,int  param3)
    {
        if (isOk)
        {
            dealGetDoubleReward();
        }
    }
    void CheckPetFragment()
    {
        string petUnLockStr = "";
        for (int i = 0; i < PetManager.SharedPetManager().GetPetTotalCount(); i++)
        {
            // Pets already owned are skipped. Others unlock when their pay config allows fragment
            // purchase and enough fragments are held; the fragments are spent and all unlocks
            // share one alert.
            if (ItemManager.instance.GetItem(ItemID.FAIRY_1 + i).Count > 0) continue;
            Pet curShowPet = PetManager.SharedPetManager().getPet(ItemID.FAIRY_1 + i);
            PayConfigItem payItem = PayConfigManager.getPayConfig(curShowPet.unlockPayConfigId);
            if (payItem.buyInFragmentId > 0)
            {

                Item frag = ItemManager.instance.GetItem(payItem.buyInFragmentId);
                if (frag.Count >= payItem.priceInFragment)
                {
                    ItemManager.instance.UseItem(frag.itemId, payItem.priceInFragment);
                    ItemManager.instance.AddItem(ItemID.FAIRY_1 + i, 1);
                    petUnLockStr += "碎片集齐，" + curShowPet.m_Name + " 自动解锁\n";
                }
            }
        }
        if (!string.IsNullOrEmpty(petUnLockStr))
        {
            UIManager.instance.showAlertTip(petUnLockStr);
        }
    }

    /// <summary>
    /// Adds every item and shows a single alert listing them; the alert is shown even for an empty
    /// list.
    /// </summary>
    void GetRewards(List<Item> rewards)
    {
        String sb = string.Empty;
        foreach (Item item in rewards)
        {
            ItemManager.instance.AddItem(item.itemId, item.Count);
            sb += "获得" + item.name + " " + item.Count + "个！\n";
        }
        UIManager.instance.showAlertTip(sb);
    }

    void RefreshRewards()
    {
        // 0-based tier, clamped to the last: with 5 tiers, a value of 7 shows index 4.
        int tiredCount = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime());
        if (tiredCount >= manager.rewardDatas.Count) tiredCount = manager.rewardDatas.Count - 1;
        List<Item> rewards = manager.rewardDatas[tiredCount].getRewards();
        shownRewards = rewards;
        for (int i = 0; i < normalRewards.Count; i++)
        {
            // Slots past the reward count are hidden. Rewards past the slot count are not
            // displayed but are still granted from shownRewards.
            if (rewards.Count > i)
            {
                normalRewards[i].rlContent.SetActive(true);
                normalRewards[i].spAutoLogo.SetNameAndAtlas(rewards[i].spriteName);
                normalRewards[i].labNums.text = "X " + rewards[i].Count;
            }
            else
            {
                normalRewards[i].rlContent.SetActive(false);
            }
        }
        rewards = manager.rewardDatas[tiredCount].getDoubleRewards();
        shownDoubleRewards = rewards;
        for (int i = 0; i < doubleRewards.Count; i++)
        {
            if (rewards.Count > i)
            {
                doubleRewards[i].rlContent.SetActive(true);
                doubleRewards[i].spAutoLogo.SetNameAndAtlas(rewards[i].spriteName);
                doubleRewards[i].labNums.text = "X " + rewards[i].Count;
            }
            else
            {
                doubleRewards[i].rlContent.SetActive(false);
            }
        }

        RefreshDoubleGet();

        // The whole double-reward area is hidden whenever UseValidateUI returns true.
        if (AldeniaManager.instance.aldeniaSDK.UseValidateUI())
        {
            objDoubleReWard.SetActive(false);
        }
        else
        {
            objDoubleReWard.SetActive(true);
        }
    }

    void RefreshDoubleGet()
    {
    }

    void Update()
    {
        if (isUpdate)
        {
            string text = manager.remainTime.text;
            if (text != "领取")
            {
                remainTime.gameObject.SetActive(true);
                remainTime.text = text;
            }
            else
            {
                remainTime.gameObject.SetActive(false);
            }
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnEnable()
    {
        isUpdate = false;
        // Each enable clears isUpdate until Show runs again. The label becomes 购买 on the iOS
        // channel or when NeedChangeSummonToUnLock is true, and 领取 otherwise.
        if (GameDataManager.getCurrentChannel() == GameChannel.IOS 
            || ModelLevel_ReadDatas.self.Data_interface.getInterface().NeedChangeSummonToUnLock())
        {
            buyLabel.text = "购买";
        }
        else
        {
            buyLabel.text = "领取";
        }

        CheckIosHandle();
    }
    public static Online_Reward_Panel instance
    {
        get
        {
            return _instance;
        }
    }

    //播放一次安卓视频
    public void OnClickPlayAndroidVideoBtn()
    {
        ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayAndroidVideo(-4, 0, 0, (_result) =>
        {
            // Grants the double reward only when _result is true. Once IsCanPlayAndroidVideo turns
            // false, the buy button replaces the video buttons.
            if (_result)
            {
                //成功播放
                int getIndex = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime()) + 1;
                if (getIndex > manager.rewardDatas.Count) getIndex = manager.rewardDatas.Count;
                manager.TryeGetDoubleReward();
                List<Item> rewards = shownDoubleRewards ?? manager.rewardDatas[getIndex - 1].getDoubleRewards();
                GetRewards(rewards);
                CheckPetFragment();

                if(!ModelLevel_ReadDatas.self.Data_interface.getInterface().IsCanPlayAndroidVideo())
                {
                    objBuyDoubleBtn.SetActive(true);
                    objIosVideoBtn.SetActive(false);
                    objAndroidVideoBtn.SetActive(false);
                }
            }
        });
    }

    /// <summary>
    /// 检查IOS的表现状态GetIsIos()
    /// </summary>
    void CheckIosHandle()
    {
        //设置显示位置 （安卓，ios）
        if (ModelLevel_ReadDatas.self.Data_interface.getInterface().GetIsIos() && ModelLevel_ReadDatas.self.Data_interface.getInterface().GetIsCanShowAd())
        {
            // Exactly one of the three buttons is shown, by priority: iOS with an ad available,
            // then Android or the editor with an Android video available, then the paid button.
            objBuyDoubleBtn.SetActive(false);
            objIosVideoBtn.SetActive(true);
            objAndroidVideoBtn.SetActive(false);
        }
        else if ((Application.platform == RuntimePlatform.Android || Application.isEditor) && ModelLevel_ReadDatas.self.Data_interface.getInterface().IsCanPlayAndroidVideo())
        {
            objBuyDoubleBtn.SetActive(false);
            objIosVideoBtn.SetActive(false);
            objAndroidVideoBtn.SetActive(true);
        }
        else
        {
            objBuyDoubleBtn.SetActive(true);
            objIosVideoBtn.SetActive(false);
            objAndroidVideoBtn.SetActive(false);
        }
    }

    /// <summary>
    /// 点击视频播放按钮
    /// </summary>
    public void OnClickPlayVideoBtn()
    {
        //  播放视频;
        ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayVideo(-4, 0, 0, () =>
        {
            //成功播放
            int getIndex = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime()) + 1;
            // The PlayVideo callback takes no result, so every invocation grants the double
            // reward. Once GetIsCanShowAd turns false, the buy button takes over.
            if (getIndex > manager.rewardDatas.Count) getIndex = manager.rewardDatas.Count;
            manager.TryeGetDoubleReward();
            List<Item> rewards = shownDoubleRewards ?? manager.rewardDatas[getIndex - 1].getDoubleRewards();
            GetRewards(rewards);
            CheckPetFragment();

            if (!ModelLevel_ReadDatas.self.Data_interface.getInterface().GetIsCanShowAd())
            {
                objBuyDoubleBtn.SetActive(true);
                objIosVideoBtn.SetActive(false);
                objAndroidVideoBtn.SetActive(false);
            }


        });
    }
}
