// Stand-in for the NGUI 3.x UI toolkit's event side (global namespace, as NGUI is): EventDelegate,
// UIButtonColor, UIButton and UICamera. No input is read: the host sends clicks, presses and drags
// through UICamera.Click/Press/Drag (not the real toolkit).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// A callback kept as target + method name (so Instantiate copies it with the target remapped, as
// the engine's serializer does), with the delegate itself cached.
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[NonSerialized] Callback mCachedCallback;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		mCachedCallback = call;
		if (call != null)
		{
			mTarget = call.Target as MonoBehaviour;
			mMethodName = call.Method.Name;
		}
	}

	bool Matches(Callback call)
	{
		if (call == null) return false;
		if (mCachedCallback != null) return mCachedCallback.Equals(call);
		return !ReferenceEquals(mTarget, null) && ReferenceEquals(call.Target, mTarget) && call.Method.Name == mMethodName;
	}

	public bool Execute()
	{
		if (mCachedCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			MethodInfo m = null;
			for (Type t = mTarget.GetType(); t != null && m == null; t = t.BaseType)
				m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null && m.ReturnType == typeof(void))
				mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, m);
		}
		if (mCachedCallback == null) return false;
		mCachedCallback();
		return true;
	}

	// Adds the callback unless the list already holds it.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list)
			if (del != null && del.Matches(callback)) return del;
		var added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].Matches(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	// Runs each delegate in order; a callback may change the list while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
			}
			++i;
		}
	}
}

public class UIButtonColor : MonoBehaviour
{
	// Off when the component is disabled or its collider is; setting it toggles the collider when
	// there is one, else the component.
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = NGUITools.Find<Collider>(gameObject);
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = NGUITools.Find<Collider>(gameObject);
			if (col != null) col.enabled = value;
			else enabled = value;
			OnStateChanged(value);
		}
	}

	internal virtual void OnStateChanged(bool nowEnabled) { }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	[SerializeField] string mNormalSprite;
	bool mInitDone;

	// The sprite shown in the normal state (by default the name the button's sprite had at first).
	public string normalSprite
	{
		get { Init(); return mNormalSprite; }
		set
		{
			Init();
			mNormalSprite = value;
			if (isEnabled) SetSprite(value);
		}
	}

	void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		UISprite sp = NGUITools.Find<UISprite>(gameObject);
		if (sp != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = sp.spriteName;
	}

	internal override void OnStateChanged(bool nowEnabled)
	{
		Init();
		SetSprite(nowEnabled ? mNormalSprite : disabledSprite);
	}

	void SetSprite(string name)
	{
		UISprite sp = NGUITools.Find<UISprite>(gameObject);
		if (sp != null && !string.IsNullOrEmpty(name)) sp.spriteName = name;
	}
}

public class UICamera : MonoBehaviour
{
	static Camera mCurrentCamera;

	// The camera of the last event; before any, the first active UICamera's camera, else Camera.main.
	public static Camera currentCamera
	{
		get
		{
			if (mCurrentCamera != null) return mCurrentCamera;
			foreach (UICamera uc in FindObjectsOfType<UICamera>())
			{
				Camera cam = NGUITools.Find<Camera>(uc.gameObject);
				if (cam != null) return cam;
			}
			return Camera.main;
		}
		set { mCurrentCamera = value; }
	}

	// A tap on the object, as a touch on its collider: nothing when the object is inactive or its
	// collider is disabled (no hit); else the onClick delegates of each enabled UIButton on it, then
	// the OnClick message to all its scripts.
	internal static void Click(GameObject go)
	{
		if (!CanHit(go)) return;
		foreach (UIButton button in go.GetComponents<UIButton>())
			if (button.isEnabled) EventDelegate.Execute(button.onClick);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	// OnPress(bool) (or OnPress()) on the object's scripts.
	internal static void Press(GameObject go, bool pressed)
	{
		if (CanHit(go)) go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
	}

	// OnDrag(Vector2) on the object's scripts.
	internal static void Drag(GameObject go, Vector2 delta)
	{
		if (CanHit(go)) go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}

	static bool CanHit(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider col = NGUITools.Find<Collider>(go);
		return col == null || col.enabled;
	}
}
