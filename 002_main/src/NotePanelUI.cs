/*
 * Shows a text panel for either About or Help. Show stores the requested type and opens the panel.
 * OnEnable then sets both titles and fills the body from the inspector strings on iOS or from the
 * payment SDK on other platforms.
 */
using UnityEngine;

public class NotePanelUI : MonoBehaviour
{
    public const string Name = "NotePanelUI";

    /// <summary>
    /// Static so Show can set it before the panel instance becomes active; OnEnable reads it, so
    /// Show must run first.
    /// </summary>
    private static NoteType mType;
    public UILabel labTitle;
    public UILabel labTitleBg;
    public UILabel labNote;

    public string IosAboutString = "";
    public string IosHelpString = "";

    public static void Show( NoteType type)
    {
        mType = type;
        UIManager.instance.ShowPanel(Name, 0);
    }

    public void OnEnable()
    {
        // Any type other than About or Help leaves the body empty and the titles unchanged.
        string content = "";

        switch (mType)
        {
            case NoteType.About:
                labTitle.text = "关 于";
                labTitleBg.text = "关 于";
                if (DataController.IsIos)
                {
                    content = IosAboutString;
                }
                else
                {
                    content = PaymentManager.instance.paymentSdk.getAbout();
                }
                break;
            case NoteType.Help:
                labTitle.text = "帮 助";
                labTitleBg.text = "帮 助";
                if (DataController.IsIos)
                {
                    content = IosHelpString;
                }
                else
                {
                    content = PaymentManager.instance.paymentSdk.getHelp();
                }
                break;
        }       

        labNote.text = content;
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
