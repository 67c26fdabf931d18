/*
 * Turns the gift packs left or right on a swipe. The direction comes from the first drag event of
 * a touch. The OnPress callback then acts on it and resets the lucky panel's TimeCount.
 */
using UnityEngine;

public class UIChannelActivityLuckyLiBaoDragControll : MonoBehaviour 
{
    bool isTouch = false;

    //拖拽方向判断
    bool isRight = false;
    bool isLeft = false;
    bool isOnDrag = false;

    void OnDrag(Vector2 delta)
    {
        // isTouch locks the direction after the first drag event, even one too small to set a
        // direction.
        if (!isTouch)
        {
            // A delta.x of 0.3 sets no direction, so the pack list does not move.
            if (delta.x > 0.5)
            {
               
                isRight = true;
                isOnDrag = true;
                 
            }
            else if (delta.x < -0.5)
            {
                isLeft = true;
                isOnDrag = true;
             
            }
            isTouch = true;
        }
    }

    void OnPress()
    {
        if (isLeft)
        {
            UIChannelActivityLuckyPanel.instance.DoLiBaoTurnLeft();
            UIChannelActivityLuckyPanel.instance.TimeCount = 0;
        }
        if (isRight)
        {
            UIChannelActivityLuckyPanel.instance.DoLiBaoTurnRight();
            UIChannelActivityLuckyPanel.instance.TimeCount = 0;
        }
       
        // All flags are cleared here, so each swipe turns the packs at most once.
        isTouch = false;
        isLeft = false;
        isRight = false;

    }
}
