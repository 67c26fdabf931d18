/*
 * Tints a UILabel's widget yellow and plays its TweenAlpha, which must exist on the label's
 * object.
 */
using UnityEngine;

    public static partial class Extensions
    {
        public static void SetColorToYellow(this UILabel label){
            label.GetComponent<UIWidget>().color = new Color(1, 1, 0);
            label.gameObject.GetComponent<TweenAlpha>().PlayForward();
        }
    }
