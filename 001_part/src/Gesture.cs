/// <summary>
/// Swipe, tap and attack inputs; none is the default zero value.
/// </summary>
public enum Gesture
{
    none,
    up,
    down,
    left,
    right,
    click,
    change,
    jumpattack,  //空中攻击
    leftattack,
    rightattack,
    centerattack
}
