/// <summary>
/// Plain data holder for one gift's configuration fields.
/// </summary>
public class GiftConfigTmp
{
    public int giftId;
    public int type;
    public int pageType;
    public string showMsg;
    public string rewardIds;
    public int isGuide;
}
