/*
 * Scales an NGUI sprite to the largest size that fits a frame without changing the sprite's own
 * aspect ratio. FitSpriteSize is given the frame size on each call. UIAutoFitSprite takes the
 * sprite's first size as its frame and reuses that frame on every later name change.
 */
using System;
using UnityEngine;
public class CommTool
{

    public static void FitSpriteSize(UISprite sprite, int nFitW, int nFitH)
    {
        // This resets the sprite to its source size, so the ratio below uses the image's real
        // proportions.
        sprite.MakePixelPerfect();
        int nResW = 0;
        int nResH = 0;
        float fFitRate = (float)nFitW / (float)nFitH;
        float fResRate = (float)sprite.width / (float)sprite.height;
        // A sprite wider than the frame fills the frame's width and its height shrinks. For
        // example, a 100x50 frame and a 200x50 sprite give ratios 2 and 4, so the result is 100 by
        // floor(100/4) = 25.
        if (fResRate > fFitRate)
        {
            nResW = nFitW;
            nResH = (int)Math.Floor((double)(nFitW / fResRate));
        }
        else if (fResRate < fFitRate)
        {
            nResH = nFitH;
            nResW = (int)Math.Floor((double)(nFitH * fResRate));
        }
        else
        {
            nResH = nFitH;
            nResW = nFitW;
        }

        sprite.SetDimensions(nResW, nResH);
    }
}
[Serializable]
public class UIAutoFitSprite
{
    public UISprite sprite;

    int nBegW = 0;
    int nBegH = 0;
    bool bInited = false;
    public void SetNameAndAtlas(string spriteName, UIAtlas atlas = null)
    {
        // The frame is captured only once, before any resizing, so each later call fits into the
        // original size rather than the previous result.
        if(!bInited)
        {
            bInited = true;
            nBegH = sprite.height;
            nBegW = sprite.width;                    
        }
        if(null != atlas)
            sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        sprite.MakePixelPerfect();
        int nResW = 0;
        int nResH = 0;
        float fFitRate = (float)nBegW / (float)nBegH;
        float fResRate = (float)sprite.width / (float)sprite.height;
        if (fResRate > fFitRate)
        {
            nResW = nBegW;
            nResH = (int)Math.Floor((double)(nBegW / fResRate));
        }
        else if (fResRate < fFitRate)
        {
            nResH = nBegH;
            nResW = (int)Math.Floor((double)(nBegH * fResRate));
        }
        else
        {
            nResH = nBegH;
            nResW = nBegW;
        }


        sprite.SetDimensions(nResW, nResH);

    }
}
