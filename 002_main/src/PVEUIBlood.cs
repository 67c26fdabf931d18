/// <summary>
/// Health-bar data. SetDate takes damage from bloodNum, capped at what is left, and adds the amount
/// actually applied to bloodAddToReduce. For example, with 30 left, a hit of 50 applies 30, sets
/// bloodNum to 0 and raises bloodAddToReduce by 30.
/// </summary>
[System.Serializable]
public class PVEUIBlood
{
    public UnityEngine.GameObject totalPanel;
    public UISprite icon;
    public UISprite progress;
    public UILabel blood;
    public int    bloodNum;
    public int    bloodMax;
    public float  bloodShow;
    public float  bloodAddToReduce;
    public void SetDate(int demage)
    {
        if (bloodNum < demage)
        {
            demage = bloodNum;
        }
        bloodAddToReduce += demage;
        bloodNum -= demage;
    }
}
