/// <summary>
/// Interface with one method that takes a flag for whether the call comes from the role panel and
/// returns a bool.
/// </summary>
public interface ModelLevel_BigGiftsInterface
{
    bool ShowEnterChooseLevelBigGifts( bool isFromRolePanel );
}
