/*
 * Plain data record of four integer fields describing one double-gift-box entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

class DoubleGiftBoxItem
{
    public int pageId;
    public int giftType;
    public int showRate;
    public int showTime;
}
