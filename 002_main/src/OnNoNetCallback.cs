/*
 * Implements the UI callbacks by forwarding them to UIManager. A no-network note opens the notice
 * panel with one button and a fixed message. RankUI is always shown at depth 200, whatever depth
 * is passed.
 */
using UnityEngine;
using NorteNix.LTUI;
using LConnect;

public class OnNoNetCallback : UIInf {
    public void showNotePanel(NOTE_FROM from, NOTE_REASON reason, string data) {
        // Every other reason is ignored and shows nothing.
        if (reason == NOTE_REASON.NOTE_NO_NET) {
            UIManager.instance.ShowPanel(UIName.NoticeUI);
            NoticeUI.instance.setOnNoticeEvent(null);
            NoticeUI.instance.SetModel(NoticePanelType.SingleButon, -1);
            NoticeUI.instance.SetMessage("网络无连接！", "确 定");
        }
    }

    public void ShowAlertTip(string message) {
        UIManager.instance.showAlertTip(message);
    }

    public void ShowPanel(string panelName, int depth = 0) {
        if (panelName == "RankUI")
        {
            UIManager.instance.ShowPanel(panelName, 200);
        }else{
            UIManager.instance.ShowPanel(panelName,  depth);
        }//end if
    }

    public GameObject getPanel(string panelName) {
        return UIManager.instance.GetPanel(panelName);
    }
}//end
