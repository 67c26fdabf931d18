/*
 * The channel activity screen: shows the open activity of the default config
 * (ChannelActivityDefaultConfigList, the lowest sequenceId with isOpen 1) with its picture. Its
 * pages: the mystery egg (a ten-draw of the advanced egg, repeated by Retry), the lucky wheel
 * (opened once its pictures are loaded; Show(true) goes straight to it) and a "more" page
 * opened through the SDK.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIChannelActivityMainPanel : MonoBehaviour
{
    public const string Name = "UIChannelActivityMainPanel";
    public static UIChannelActivityMainPanel instance;

    public UITexture ActivityTexture;
    public UILabel ActivityLabel;
    public GameObject objMystery;
    public GameObject objLucky;
    public GameObject objMore;
    public GameObject objLoading;

    private ChannelActivityConfig mConfig;

    void Awake()
    {
        instance = this;
    }

    public static void Show(bool isGoLucky)
    {
        UIManager.instance.ShowPanel(Name, UIManager.instance.GetTopPanelZ() + 500);
        instance.RefreshPage(isGoLucky);
    }

    void RefreshPage(bool isGoLucky)
    {
        UIChannelActivityManager manager = UIChannelActivityManager.instance;
        mConfig = null;
        foreach (ChannelActivityConfig config in manager.ChannelActivityDefaultConfigList)
        {
            if (config.isOpen == 1 && (mConfig == null || config.sequenceId < mConfig.sequenceId))
                mConfig = config;
        }
        int type = mConfig == null ? -1 : mConfig.ActivityType;
        objMystery.SetActive(type == (int)ChannelActivityType.Mystery);
        objLucky.SetActive(type == (int)ChannelActivityType.Lucky);
        objMore.SetActive(type == (int)ChannelActivityType.More);
        objLoading.SetActive(false);
        ActivityLabel.text = manager.ActivityLabelText;
        ActivityTexture.gameObject.SetActive(false);
        if (mConfig != null && !string.IsNullOrEmpty(mConfig.ImgUrl))
        {
            StopCoroutine("LoadActivityImage");
            StartCoroutine("LoadActivityImage");
        }
        if (isGoLucky)
        {
            OnClickLucky();
        }
    }

    IEnumerator LoadActivityImage()
    {
        WWW www = new WWW(mConfig.ImgUrl);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            ActivityTexture.mainTexture = www.texture;
            ActivityTexture.gameObject.SetActive(true);
        }
    }

    /// <summary>Loads the wheel's prizes and their pictures; the wheel opens when they are in.</summary>
    public void OnClickLucky()
    {
        List<LuckyWheelConfig> list = new List<LuckyWheelConfig>();
        FileUtil.loadConfig<List<LuckyWheelConfig>>("LuckyWheelConfigList", ref list);
        Dictionary<int, LuckyWheelConfig> dict = new Dictionary<int, LuckyWheelConfig>();
        foreach (LuckyWheelConfig config in list)
        {
            dict[config.sequenceId] = config;
        }
        objLoading.SetActive(true);
        UIChannelActivityManager.instance.GetLuckyImages(dict);
    }

    public void DoDownloadAllResourcesSuccess()
    {
        objLoading.SetActive(false);
        UIChannelActivityLuckyPanel.Show();
    }

    public void OnClickMystery()
    {
        OnGetEgg(false);
    }

    /// <summary>
    /// The activity's ten-draw of the advanced egg, for the fragments of a pet as the pet egg
    /// draws them; its rewards go back to this activity.
    /// </summary>
    public void OnGetEgg(bool force)
    {
        OpenEggParam param = Callarix_PetEgg.PetEggParam(OpenEggFrom.LevelMap);
        OpenEggUI.Show(param);
        if (EggRewardUI.instance != null)
            EggRewardUI.instance.isChannelActivity = true;
        OpenEggUI.instance.OnGetEgg(EggType.Advanced, force);
    }

    public void Retry(bool force)
    {
        OnGetEgg(force);
    }

    public void OnClickMore()
    {
        AldeniaManager.instance.aldeniaSDK.openOldRank("", mConfig.moreUrl);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
