/// <summary>
/// 欢乐连击
/// </summary>
public class Callarix_Exclusive_HappyHit
{


    public string activityName;
    public string spriteName;

    public string descUp;
    public string descDown;
    /// <summary>
    /// Copies only the activity name, the sprite name and the upper and lower description texts
    /// from the shared data record.
    /// </summary>
    public Callarix_Exclusive_HappyHit(Callarix_DatasClass datas)
    {



        activityName = datas.activityName;
        spriteName = datas.spriteName;



        descUp = datas.descUp;

        descDown = datas.descDown;

    }
}
