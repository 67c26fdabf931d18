// Stand-in for the NGUI 3.x UI toolkit's layout and input pieces (global namespace, as NGUI is):
// UIGrid, UIScrollView, UIDragScrollView, UICenterOnChild, SpringPanel, UIProgressBar, UISlider,
// UIScrollBar, UIInput, NGUITools and NGUIDebug. Grids lay out their children, spring panels move
// over frames; nothing is drawn or read from a touch screen (not the real toolkit).
using System;
using System.Collections.Generic;
using UnityEngine;

// Lays its active children out in rows of maxPerLine (0: one row), cellWidth apart, rows cellHeight
// down; on Start, and on the Update after repositionNow is set.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool keepWithinPanel;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits;

	public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }

	public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	public UIPanel panel { get { return NGUITools.Find<UIPanel>(gameObject); } }
}

public class UIDragScrollView : MonoBehaviour
{
	[SerializeField] UIScrollView mScrollView;

	// Set in the scene, else the scroll view above it (on a placeholder with none, a blank child).
	public UIScrollView scrollView
	{
		get
		{
			if (mScrollView == null && gameObject != null)
				mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject) ?? NGUITools.PlaceholderField<UIScrollView>(this, "scrollView");
			return mScrollView;
		}
		set { mScrollView = value; }
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;

	// Springs the panel above so that the target comes to the centre of its view.
	public void CenterOn(Transform target)
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null || target == null) return;
		Transform pt = panel.cachedTransform;
		Vector3 offset = pt.InverseTransformPoint(target.position);
		offset.x -= panel.clipRange.x + panel.clipOffset.x;
		offset.y -= panel.clipRange.y + panel.clipOffset.y;
		offset.z = 0f;
		UIScrollView sv = NGUITools.Find<UIScrollView>(panel.gameObject);
		if (sv != null)
		{
			if (!sv.canMoveHorizontally) offset.x = 0f;
			if (!sv.canMoveVertically) offset.y = 0f;
		}
		SpringPanel.Begin(panel.cachedGameObject, pt.localPosition - offset, springStrength);
	}
}

// Moves its object's local position toward target a bit each frame (unscaled time), shifting the
// panel's clip offset the other way, and disables itself on arrival.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = NGUITools.Find<SpringPanel>(go);
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		int ms = Mathf.RoundToInt(Mathf.Min(Time.unscaledDeltaTime, 1f) * 1000f);
		float k = 1f - (float)Math.Pow(1f - Mathf.Clamp01(0.001f * strength), ms);
		Vector3 after = Vector3.Lerp(before, target, k);
		bool arrived = (target - after).sqrMagnitude < 0.01f;
		if (arrived) after = target;
		t.localPosition = after;
		UIPanel panel = NGUITools.Find<UIPanel>(gameObject);
		if (panel != null)
		{
			Vector3 moved = after - before;
			panel.clipOffset = new Vector2(panel.clipOffset.x - moved.x, panel.clipOffset.y - moved.y);
		}
		if (arrived) enabled = false;
	}
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
	[SerializeField] float mSize = 1f;

	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}

// A text field: its label shows the value, or defaultText while the value is empty. The default
// text is the label's text when the input first needs it.
public class UIInput : MonoBehaviour
{
	[SerializeField] UILabel mLabel;
	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";
	bool mInitDone;

	// Set in the scene, else the first label below (on a placeholder with none, a blank child).
	public UILabel label
	{
		get
		{
			if (mLabel == null && gameObject != null)
			{
				UILabel[] below = GetComponentsInChildren<UILabel>(true);
				mLabel = below.Length > 0 ? below[0] : NGUITools.PlaceholderField<UILabel>(this, "label");
			}
			return mLabel;
		}
		set { mLabel = value; }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			Init();
			mValue = value ?? "";
			UpdateLabel();
		}
	}

	public string text { get { return value; } set { this.value = value; } }

	public string defaultText
	{
		get { Init(); return mDefaultText; }
		set
		{
			Init();
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	void Start() { Init(); }

	void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		if (label != null && string.IsNullOrEmpty(mDefaultText)) mDefaultText = label.text;
	}

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}

public static class NGUITools
{
	// Sets the layer of the object and of everything below it.
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
	}

	// A new empty child of parent, on its layer.
	public static GameObject AddChild(GameObject parent)
	{
		var go = new GameObject();
		if (parent != null) Attach(go, parent);
		return go;
	}

	// A copy of prefab under parent, at the parent's origin, unrotated, unscaled, on its layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		if (go != null && parent != null) Attach(go, parent);
		return go;
	}

	static void Attach(GameObject go, GameObject parent)
	{
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	// A new child "Sprite" carrying a UISprite of the atlas, drawn above the widgets already there.
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Math.Max(depth, w.depth);
		GameObject child = AddChild(go);
		child.name = "Sprite";
		UISprite sprite = child.AddComponent<UISprite>();
		sprite.depth = depth + 1;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	// The first T on the object or above it.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = Find<T>(t.gameObject);
			if (comp != null) return comp;
		}
		return null;
	}

	// The first live T on the object, or null: unlike GetComponent it never adds one to a placeholder.
	internal static T Find<T>(GameObject go) where T : class
	{
		if (go == null) return null;
		T[] found = go.GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}

	// What the placeholder rules give a scene-set field that is empty: on a placeholder object, a
	// blank child named after the field carrying the component; otherwise null.
	internal static T PlaceholderField<T>(Component owner, string field) where T : Component
	{
		if (owner == null || owner.gameObject == null || !owner.gameObject.isPlaceholder) return null;
		return Placeholders.Blank(field, owner.transform).gameObject.AddComponent<T>();
	}
}

public static class NGUIDebug
{
	public static void Log(params object[] objs)
	{
		var parts = new List<string>();
		foreach (object o in objs ?? new object[0]) parts.Add(o == null ? "Null" : o.ToString());
		Debug.Log(string.Join(", ", parts));
	}
}
