/// <summary>
/// The voices of the activity levels and panels: Tiao to Cun are the twelve level voices
/// (UIMusicManager.PlayActivityLevelVoice plays them in this order); the tishajuan_UI* and
/// GiftPanel voices are the activity panels' sounds; Null is no sound.
/// </summary>
public enum EActivityVoiceType
{
    Null = -1,
    Tiao = 0,
    Ma,
    Qin,
    Qie,
    Ma2,
    Diao,
    Ma3,
    Cheng,
    Ji,
    Qiu,
    You,
    Cun,
    tishajuan_UIgundong,
    tishajuan_UIsuofang,
    tishajuan_UIchanzi,
    tishajuan_UIzhengzhao,
    tishajuan_UIshuguangchufa,
    eActivityVoiceType_GiftPanel,
}
