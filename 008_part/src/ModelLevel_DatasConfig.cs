/*
 * Holds the numeric type codes that the results panel matches against each mission's Mission_type.
 * It also holds NoteInfo, a serializable helper that shows or hides a message through an
 * LTAnimation when one is set, or else by toggling rlContent.
 */
using UnityEngine;

public class ModelLevel_DatasConfig : MonoBehaviour {
	public const int Condition_Coin = 1;
	public const int Condition_Dis = 2;
	public const int Condition_HP = 3;
	public const int Condition_Kill = 4;
	public const int Condition_EnemyMiss = 5;
	public const int Condition_SurplusTime = 6;


	/// <summary>
	/// Codes are not in suffix order: Mission_Kill7 is 9, Mission_Rune1 starts at 12 after
	/// Mission_HoldOn at 11, and Mission_Kill6 is 17.
	/// </summary>
	public const int Mission_Kill = 3;
	public const int Mission_Kill1 = 4;
	public const int Mission_Kill2 = 5;
	public const int Mission_Kill3 = 6;
	public const int Mission_Kill4 = 7;
	public const int Mission_Kill5 = 8;
	public const int Mission_Kill7 = 9;
    public const int Mission_Rune = 10;
    public const int Mission_Rune1 = 12;
    public const int Mission_Rune2 = 13;
    public const int Mission_Rune3 = 14;
    public const int Mission_Rune4 = 15;
    public const int Mission_Rune5 = 16;
    public const int Mission_HoldOn = 11;
    //  为了造一堆小怪、冰块
    public const int Mission_Kill6 = 17;


    /// <summary>
    /// Names only the first two condition codes.
    /// </summary>
    public static string[] Conditions_All = new string[]{"金币","距离"};
}

[System.Serializable]
public class NoteInfo
{
    public GameObject rlContent;
    public UILabel labMsg;
    public LTAnimation aniam;

    public void show(string msg)
    {
        labMsg.text = msg;
        if (aniam != null)
        {
            // The intro starts only from an outro state, so showing a visible note just updates
            // its text.
            if (aniam.mStatus == LTAnimation.AnimaStatus.Outro_Started || aniam.mStatus == LTAnimation.AnimaStatus.Outro_Finish)
            {
                aniam.startIntro();
            }
        }
        else
        {
            rlContent.SetActive(true);
        }
    }
    public void hide()
    {
        if (aniam != null)
        {
            // Mirrors show: the outro starts only from an intro state, so hiding twice does
            // nothing more.
            if (aniam.mStatus == LTAnimation.AnimaStatus.Intro_Started || aniam.mStatus == LTAnimation.AnimaStatus.Intro_Finish)
            {
                aniam.startOutro();
            }
        }
        else
        {
            rlContent.SetActive(false);
        }
    }
}
