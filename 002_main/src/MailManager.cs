/*
 * Shows the unread-mail badge and opens the mail page. Awake subscribes to OnMailCountChangeEvent
 * and OnDestroy unsubscribes. Both that event and OnEnable call RefreshMessage, which reads the
 * unread count from the SDK. At zero it hides the badge; otherwise it shows the badge with the
 * number.
 */
using UnityEngine;
using NorteNix.LTUI;

/// <summary>
/// 邮箱按钮
/// </summary>
public class MailManager : MonoBehaviour
{
    /// <summary>
    /// 未读数
    /// </summary>
    public UILabel neverReadNum;
    /// <summary>
    /// 邮箱提示
    /// </summary>
    public GameObject neverReadTip;

    /// <summary>
    /// 当前的未读邮件数量
    /// </summary>
    int curNeverReadNum = 0;

    [ContextMenu("领取物品")]
    public void GetItems()
    {
        AldeniaManager.instance.aldeniaSDK.addUserItem("1_31_1,1_32_1,1_33_1,1_34_1,1_35_1,1_3_5,1_1000_5,1_1002_5,1_2_5000");
    }

    public void OnClickOpenMail() {
		UIMusicManager.instance.PlayButton(true);

        // iOS opens the mail page through the iOS SDK manager, while every other platform shows
        // the SDK's "normal" mail dialog.
        if (DataController.IsIos)
        {
            IOSSDKManager.instance.GetMailPage();
        }
        else
        {
            AldeniaManager.instance.aldeniaSDK.showMailDialogT("normal");
        }
    }

    public void OnMessageCountChange(object sender,GameEvent evt)
    {
        RefreshMessage();
    }

    void RefreshMessage()
    {
        curNeverReadNum = AldeniaManager.instance.aldeniaSDK.getUnReadMailNum();
        // At zero only the badge object is hidden, and the label keeps whatever number it showed
        // last.
        if (curNeverReadNum == 0)
        {
            neverReadTip.SetActive(false);
        }
        else
        {
            neverReadTip.SetActive(true);
            neverReadNum.text = curNeverReadNum.ToString();
        }

        Debug.Log("Mail refresh change! Now message number is " + curNeverReadNum + ".");
    }

    void Awake()
    {
        GameEventDispatcher.addListener("OnMailCountChangeEvent", OnMessageCountChange);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("OnMailCountChangeEvent", OnMessageCountChange);
    }

    void OnEnable()
    {
        //refresh
        RefreshMessage();
    }
}
