// Stand-in for the NGUI 3.x UI toolkit's widgets (global namespace, as NGUI is): UIRect, UIWidget,
// UIBasicSprite, UISprite, UILabel, UITexture, UIPanel, UIAtlas, UISpriteData and UIDrawCall.Clipping.
// They hold their state (text, sprite name, atlas, colour, depth, size, fill, clip range); nothing
// is drawn (not the real toolkit).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public Transform cachedTransform { get { return transform; } }

	public GameObject cachedGameObject { get { return gameObject; } }

	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mDepth;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;
	[SerializeField] Texture mTexture;
	[SerializeField] AspectRatioSource mKeep = AspectRatioSource.Free;
	[SerializeField] float mAspectRatio = 1f;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = Math.Max(value, 2);
			if (mKeep == AspectRatioSource.BasedOnWidth) mHeight = Math.Max(Mathf.RoundToInt(mWidth / mAspectRatio), 2);
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = Math.Max(value, 2);
			if (mKeep == AspectRatioSource.BasedOnHeight) mWidth = Math.Max(Mathf.RoundToInt(mHeight * mAspectRatio), 2);
		}
	}

	// Choosing a source other than Free keeps the current width/height ratio from then on.
	public AspectRatioSource keepAspectRatio
	{
		get { return mKeep; }
		set
		{
			mKeep = value;
			if (value != AspectRatioSource.Free && mHeight > 0) mAspectRatio = (float)mWidth / mHeight;
		}
	}

	public virtual Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	public void SetDimensions(int w, int h)
	{
		mWidth = Math.Max(w, 2);
		mHeight = Math.Max(h, 2);
		if (mKeep != AspectRatioSource.Free) mAspectRatio = (float)mWidth / mHeight;
	}

	public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] Color mEffectColor = Color.black;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
}

public class UITexture : UIWidget
{
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

	// Centre (x, y) and size (z, w) of the clip region, in the panel's local space.
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }

	// How far the view has scrolled (SpringPanel moves the panel and shifts this the other way).
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	public float width { get { return mClipping != UIDrawCall.Clipping.None ? mClipRange.z : Screen.width; } }

	public float height { get { return mClipping != UIDrawCall.Clipping.None ? mClipRange.w : Screen.height; } }
}

[Serializable]
public class UISpriteData
{
	public string name = "";
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value ?? new List<UISpriteData>(); } }
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}
