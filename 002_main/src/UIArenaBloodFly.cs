/*
 * Renders a damage number as up to three digit sprites and animates it with tweens. Show stores
 * the callback, picks the sprite prefix for the side and starts either the scale step or the fly
 * step. PlayBloodFlyAfterScaleChange carries a scaled number into the fly step, and
 * PlayNumAlphaAfterFly and DestroyAfterShow fade it and remove it.
 */
using UnityEngine;

// 伤害数字飞溅
public class UIArenaBloodFly : MonoBehaviour
{
    public UISprite[] BloodDropSp;   
    public TweenScale BloodScale;
    public TweenPosition BloodFly;
    public TweenAlpha BloodAlpha;
    private CallBack_Void funCallback;
    private bool bIsForSelf;
    private string prevExtra;

    void OnEnable()
    {
    }

    void OnDestroy()
    {
        
    }

    //num代表其数值 isSelf代表是否为本方        
    // 放大效果
    public void Show(int num, bool isSelf, bool playScale, CallBack_Void callback = null)
    {
        // Own-side digits use bare digit names and the other side uses the "BattlePoints_" prefix;
        // the prefix stays stored for later calls.
        prevExtra = isSelf ? "" : "BattlePoints_";
        funCallback = callback;

        if (playScale)
            PlayNumScale(num);          
        else     
            PlayNumFly(num);        
    }

    // 普通数字放大
    public void PlayNumScale(int Num)
    {
        // Here the callback runs before the digits are set; in PlayNumFly it runs after them.
        if (null != funCallback)
            funCallback();
        int temp = Num;
        bool[] isZero = new bool[] { true, true, true };
        // Fills the sprites from the last index back with successive decimal digits, so 45 gives
        // "0", "4", "5"; exactly three sprites are assumed, and 1234 shows only 234.
        for (int i = BloodDropSp.Length - 1; i >= 0; --i)
        {
            BloodDropSp[i].spriteName = prevExtra + (temp % 10).ToString();
            temp = temp / 10;
            isZero[i] = (prevExtra + "0") == BloodDropSp[i].spriteName;
        }
        // Hides leading zeros: for 45, sprite 0 hides while 1 and 2 show, and for 0 all three
        // hide. Sprite 2 reads the state sprite 1 got on the line before, so the order matters.
        BloodDropSp[0].gameObject.SetActive( !isZero[0]);
        BloodDropSp[1].gameObject.SetActive(!isZero[0] || (isZero[0] && !isZero[1]));
        BloodDropSp[2].gameObject.SetActive(BloodDropSp[1].active || (!BloodDropSp[1].active && !isZero[2]));
        BloodFly.ResetToBeginning();
        BloodScale.ResetToBeginning();
        BloodScale.PlayForward();      
    }

    // 数字飞行效果
    public void PlayNumFly(int Num = 0)
    {
        // A negative value skips the digit update and the callback and only restarts the tweens.
        if(0 <= Num)
        {        
        int temp = Num;
        bool[] isZero = new bool[] {true,true,true};
        for (int i = BloodDropSp.Length - 1; i >= 0; --i)
        {
            BloodDropSp[i].spriteName = prevExtra + (temp % 10).ToString();
            temp = temp / 10;
            isZero[i] = (prevExtra + "0") == BloodDropSp[i].spriteName;
            BloodDropSp[i].gameObject.SetActive((prevExtra + "0") != BloodDropSp[i].spriteName);
        }
        // These three lines override the visibility set inside the loop.
        BloodDropSp[0].gameObject.SetActive( !isZero[0]);
        BloodDropSp[1].gameObject.SetActive(!isZero[0] || (isZero[0] && !isZero[1]));
        BloodDropSp[2].gameObject.SetActive(BloodDropSp[1].active || (!BloodDropSp[1].active && !isZero[2]));
        if (null != funCallback)
            funCallback();
        }
        BloodAlpha.ResetToBeginning();
        BloodScale.ResetToBeginning();
        BloodFly.ResetToBeginning();
        BloodFly.PlayForward();       
    }
    
    // 缩放结束后飞行
    public void PlayBloodFlyAfterScaleChange()
    {
        // -1 keeps the digits set by the scale step and does not run the callback again.
        PlayNumFly(-1);
    }   

    //飞行结束后隐去
    public void PlayNumAlphaAfterFly()
    {
        BloodAlpha.ResetToBeginning();
        BloodAlpha.PlayForward();
    }

    public void DestroyAfterShow()
    {
        Destroy(gameObject);
    }
}
