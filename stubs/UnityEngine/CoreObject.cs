// Stand-in for the engine's (UnityEngine) object model: Object with its "fake null", GameObject,
// Component, Behaviour and MonoBehaviour with coroutines and Invoke. Not the real engine: the
// player loop that drives it is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }

		public int GetInstanceID() { return id; }

		internal virtual bool IsAlive { get { return !destroyed; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || !o.IsAlive; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return id; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }

		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// In this stub a component or a child object marks its whole root as kept across scene
			// loads, whereas Unity's DontDestroyOnLoad works only on root objects and logs a
			// warning for any other.
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, position, rotation, null); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, null, null); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Instantiate(original, position, rotation, null); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, null, null, parent); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			// Asking for Object or GameObject gives only the active scene GameObjects here,
			// whereas Unity's FindObjectsOfType(typeof(Object)) also returns components and loaded
			// assets.
			if (type == typeof(GameObject) || type == typeof(Object))
				return Engine.ActiveObjects().Cast<Object>().ToArray();
			return Engine.ActiveObjects().SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && c.IsAlive).Cast<Object>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool activeState;
		internal bool isAsset;
		internal bool isPlaceholder;
		internal bool building;
		internal bool dontDestroyOnLoad;
		Transform cachedTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false, null, false) { }

		// building: components are being set up; no lifecycle until it is cleared and refreshed.
		internal GameObject(string name, bool asset, Transform parent, bool building)
		{
			this.name = name;
			isAsset = asset;
			this.building = true;
			cachedTransform = new Transform();
			cachedTransform.go = this;
			components.Add(cachedTransform);
			if (parent != null) cachedTransform.AttachTo(parent);
			else if (!isAsset) Engine.roots.Add(this);
			this.building = building;
			Engine.Refresh(this);
		}

		public Transform transform { get { return cachedTransform; } }

		public GameObject gameObject { get { return this; } }

		public int layer { get; set; }

		public string tag { get; set; } = "Untagged";

		public bool CompareTag(string t) { return tag == t; }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy { get { return !isAsset && IsAlive && ComputedActive; } }

		internal bool ComputedActive
		{
			get { return activeSelfFlag && (cachedTransform.parentT == null || cachedTransform.parentT.go.ComputedActive); }
		}

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (destroyed || activeSelfFlag == value) return;
			activeSelfFlag = value;
			Engine.Refresh(this);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && c.IsAlive) return c;
			// On a placeholder object, a missing component of a type from this assembly is added
			// and returned, whereas Unity's GetComponent never adds a component and gives null
			// when none matches.
			if (isPlaceholder && Engine.IsStandInType(type) && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !destroyed)
				return AddComponent(type);
			return null;
		}

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => c.IsAlive && c.GetType().Name == type);
		}

		public T[] GetComponents<T>() { return components.Where(c => c is T && c.IsAlive).Cast<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !g.activeInHierarchy && !g.isAsset) return;
			if (g.isAsset && !includeInactive && !g.activeSelfFlag) return;
			foreach (Component c in g.components) if (c is T t && c.IsAlive) list.Add(t);
			foreach (Transform child in g.cachedTransform.children.ToArray()) Collect(child.go, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = cachedTransform; t != null; t = t.parentT)
			{
				T c = t.go.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return cachedTransform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (isPlaceholder && !building) Placeholders.Fill(c, 0);
			Engine.ComponentAdded(c);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour || Engine.IsStandInType(c.GetType()))
					received |= Engine.Send(c, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogEngineError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public static GameObject Find(string name)
		{
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			foreach (GameObject g in Engine.ActiveObjects())
			{
				if (slash < 0 && g.name == path) return g;
				if (slash >= 0 && g.name == path.Substring(0, slash))
				{
					Transform t = g.transform.FindExisting(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined simply gives null in this stub, unlike Unity, which throws
		/// when the tag is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Engine.ActiveObjects().FirstOrDefault(g => g.tag == tag); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, enabledNotified, started;

		internal override bool IsAlive { get { return !destroyed && go != null && !go.destroyed; } }

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go?.transform; } }

		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

		public string tag { get { return go.tag; } set { go.tag = value; } }

		public bool CompareTag(string t) { return go.CompareTag(t); }

		public bool active { get { return go.active; } set { go.active = value; } }

		public AudioSource audio { get { return go.audio; } }

		public Animation animation { get { return go.animation; } }

		public Renderer renderer { get { return go.renderer; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }

		public Component GetComponent(Type type) { return go.GetComponent(type); }

		public Component GetComponent(string type) { return go.GetComponent(type); }

		public T[] GetComponents<T>() { return go.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (go != null) Engine.RefreshComponent(this);
			}
		}

		public bool isActiveAndEnabled { get { return enabledFlag && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0) ?? Engine.FindMethod(GetType(), methodName, -1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogEngineError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : new object[0]);
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }

		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, rate = -1 }); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate }); }

		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == (object)this); }

		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }

		public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == (object)this && i.method == methodName); }

		public bool IsInvoking() { return Engine.invokes.Any(i => i.owner == (object)this); }
	}
}
