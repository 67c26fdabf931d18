/*
 * Groups the tweens and the sprite of one reward icon. SetParam sets the sprite, shrinks it to
 * zero scale, points transFrom at the reward container and rewinds the appear tween. SetAppear
 * then plays that tween forward.
 */
using UnityEngine;

[System.Serializable]
public class TreeDropReward
{
    public TweenAlpha tweenGoneAlpha;
    public TweenPosition tweenGonePos;
    public TweenScale tweenAppear;
    public UISprite spIcon;
    public GameObject RewardCntr;
    public Transform transFrom;
    public Transform transTo;
    public void SetParam(string spName, bool bValid)
    {
        spIcon.spriteName = spName;
        // Zero scale keeps the icon invisible until the appear tween plays.
        spIcon.transform.localScale = Vector3.zero;
        transFrom = RewardCntr.transform;
        tweenAppear.ResetToBeginning();
    }

    public void SetAppear() { this.tweenAppear.PlayForward(); }
    public void SetDrop()
    {
    }
    public void SetDisappear()
    {
    }

    void Update()
    {
    }
}
