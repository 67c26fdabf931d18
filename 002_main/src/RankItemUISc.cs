/*
 * Fills one leaderboard row from a user record: top ranks show a medal sprite, other ranks show
 * the number as text, and name and score go into labels.
 */
using UnityEngine;
using game.main;

public class RankItemUISc : MonoBehaviour
{
    public UILabel labRank;
    public UISprite spRank;
    public UILabel labName;
    public UILabel labScore;
    public UISprite spBg;
    public UISprite spBG2;

    AldeniaUserInfo mInfo;


    public void BindInfo(AldeniaUserInfo info)
    {
        mInfo = info;
        // Ranks above 3 show the number in a label and hide the sprite; both branches set the same
        // backgrounds.
        if (info.rank > 3)
        {
            spBg.spriteName = "select_bg";
            spBG2.spriteName = "selecttitle_bg";
            spRank.gameObject.SetActive(false);
            labRank.gameObject.SetActive(true);
            labRank.text = info.rank.ToString();
        }
        else 
        {
            spBg.spriteName = "select_bg";
            spBG2.spriteName = "selecttitle_bg";
            spRank.gameObject.SetActive(true);
            labRank.gameObject.SetActive(false);
            // The sprite name is built from the rank, so rank 2 selects rank_2.
            spRank.spriteName = "rank_" + info.rank;
        }

        labScore.text = info.score;
        labName.text = info.nickName;
    }
}
