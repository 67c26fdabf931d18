/*
 * The reward box of the anniversary ranking: shows what the place of the box (0: first, 1:
 * second, 2: third) is given at the end of a period, as UIActivityTwoYears grants it.
 */
using UnityEngine;

public class UIActivityBoxTwoYears : MonoBehaviour
{
    public const string c_name = "UIActivityBoxTwoYears";
    private static UIActivityBoxTwoYears instance;

    public UILabel m_labelTitle;
    public UILabel m_labelReward;

    private static readonly string[] s_rewards = new string[] {
        "钻石x5~20\n双倍攻击x10\n一击必杀x5\n金币x5000",
        "钻石x5~10\n双倍攻击x5\n一击必杀x5\n金币x3000",
        "金币x2000\n双倍攻击x5\n一击必杀x2",
    };

    public void Awake()
    {
        instance = this;
    }

    public static void Show(int index)
    {
        UIManager.instance.ShowPanel(c_name, UIManager.instance.GetTopPanelZ() + 500);
        instance.Refresh(index);
    }

    void Refresh(int index)
    {
        m_labelTitle.text = "第" + (index + 1) + "名";
        m_labelReward.text = s_rewards[index];
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(c_name, false);
    }
}
