// Stand-in for the engine's (UnityEngine) player loop, time, coroutines, scene loading, logging
// and Application: a fixed 1/30 s frame stepped by the host (start/Host.cs). Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool IsDone { get { return true; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object waitFor;
		internal float resumeAt;
		internal int resumeFrame;
		internal bool finished;
		internal override bool IsDone { get { return finished; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public float progress { get; internal set; }
		public bool isDone { get { return done; } }
		internal override bool IsDone { get { return done; } }
	}

	public static class Time
	{
		public const float Step = 1f / 30f;
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get; internal set; } = Step;
		public static float unscaledDeltaTime { get { return Step; } }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		internal static TextWriter output = Console.Out;
		// Errors the engine itself reports: exceptions thrown out of messages, coroutines and
		// Invoke, and calls it could not make (the code's own LogError calls are not counted).
		internal static int engineErrorCount;

		internal static void LogEngineError(object message) { engineErrorCount++; LogError(message); }

		static void Write(string kind, object message)
		{
			string text = (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace("\n", " | ");
			output.WriteLine("log: " + kind + text);
		}

		public static void Log(object message) { Write("", message); }

		public static void LogWarning(object message) { Write("warning: ", message); }

		public static void LogError(object message) { Write("error: ", message); }

		public static void LogException(Exception e) { LogError(Describe(e)); }

		internal static string Describe(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string frame = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Contains(".cs:")) ?? "";
			return e.GetType().Name + ": " + e.Message + (frame.Length > 0 ? " " + frame : "");
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = 30;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		public static bool isQuitting { get; internal set; }

		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "save");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(Scenes.ByIndex(index)); }

		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(Scenes.ByName(name)); }

		public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
	}

	// The player loop: lifecycle messages, coroutines, Invoke, deferred destroys and scene loads.
	internal static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Component> pendingStart = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static AsyncOperation loadOp;
		static Scenes.Scene loadTarget;
		static readonly Assembly standIn = typeof(Engine).Assembly;

		internal static bool IsStandInType(Type t) { return t.Assembly == standIn; }

		internal static IEnumerable<GameObject> AllObjects()
		{
			var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
			while (stack.Count > 0)
			{
				GameObject g = stack.Pop();
				yield return g;
				for (int i = g.transform.children.Count - 1; i >= 0; i--) stack.Push(g.transform.children[i].go);
			}
		}

		internal static List<GameObject> ActiveObjects() { return AllObjects().Where(g => g.activeState && !g.destroyed).ToList(); }

		// Finds an instance method by name on the type or its bases; params -1 takes any count.
		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.FullName + "." + name + "/" + parameters;
			if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && (parameters < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == parameters));
			methodCache[key] = found;
			return found;
		}

		// Calls a message; with a value it takes the one-parameter form first, then the bare one.
		internal static bool Send(Component c, string message, object value, bool withValue)
		{
			MethodInfo m = withValue && value != null ? FindMethod(c.GetType(), message, 1) : null;
			object[] args = null;
			if (m != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) m = null;
			if (m != null) args = new[] { value };
			else
			{
				m = FindMethod(c.GetType(), message, 0);
				if (m == null && withValue && value == null)
				{
					m = FindMethod(c.GetType(), message, 1);
					if (m != null) args = new object[] { m.GetParameters()[0].ParameterType.IsValueType ? Activator.CreateInstance(m.GetParameters()[0].ParameterType) : null };
				}
			}
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, null);
			}
			catch (Exception e) { Debug.LogEngineError(c.GetType().Name + "." + message + ": " + Debug.Describe(e)); }
			return true;
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.go.building || c.go.isAsset) return;
			if (c.go.activeState) Activate(c);
		}

		static void Activate(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake", null, false);
			}
			if (c is Behaviour b && b.enabled && !c.enabledNotified && c.IsAlive && c.go.activeState)
			{
				c.enabledNotified = true;
				Send(c, "OnEnable", null, false);
				if (!c.started && !pendingStart.Contains(c)) pendingStart.Add(c);
			}
		}

		static void Deactivate(Component c)
		{
			if (!c.enabledNotified) return;
			c.enabledNotified = false;
			Send(c, "OnDisable", null, false);
		}

		// Brings the subtree's lifecycle in line with activeInHierarchy (Awake, OnEnable, OnDisable).
		internal static void Refresh(GameObject g)
		{
			if (g.building) return;
			bool now = !g.isAsset && !g.destroyed && g.ComputedActive;
			bool changed = now != g.activeState;
			g.activeState = now;
			foreach (Component c in g.components.ToArray())
			{
				if (c.destroyed) continue;
				if (now && g.activeState) Activate(c);
				else if (!now) Deactivate(c);
			}
			if (changed && !now) StopCoroutines(null, co => co.owner.go == g);
			foreach (Transform child in g.transform.children.ToArray()) Refresh(child.go);
		}

		internal static void RefreshComponent(Behaviour b)
		{
			if (!b.go.activeState || b.destroyed) return;
			if (b.enabled) Activate(b);
			else Deactivate(b);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.IsAlive || !owner.go.activeState)
			{
				Debug.LogEngineError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if ((ReferenceEquals(owner, null) || co.owner == (object)owner) && match(co)) { co.finished = true; coroutines.Remove(co); }
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e)
			{
				Debug.LogEngineError(co.owner.GetType().Name + " coroutine: " + Debug.Describe(e));
				more = false;
			}
			if (!more) { co.finished = true; coroutines.Remove(co); return; }
			object y = co.routine.Current;
			if (y is IEnumerator nested) y = StartCoroutine(co.owner, nested, null);
			co.waitFor = y;
			co.resumeFrame = Time.frameCount + 1;
			if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
		}

		static bool Ready(Coroutine co)
		{
			if (Time.frameCount < co.resumeFrame) return false;
			if (co.waitFor is WaitForSeconds) return Time.time >= co.resumeAt - 0.0001f;
			if (co.waitFor is YieldInstruction y) return y.IsDone;
			return true;
		}

		internal static void ScheduleDestroy(Object obj, float delay) { pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.go);
				foreach (Component c in g.components.ToArray()) DestroyComponent(c);
				g.destroyed = true;
				g.activeState = false;
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				roots.Remove(g);
			}
			else if (obj is Transform t) DestroyNow(t.go);
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			Deactivate(c);
			if (c.awoken) Send(c, "OnDestroy", null, false);
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, co => true);
				invokes.RemoveAll(i => i.owner == (object)mb);
			}
			pendingStart.Remove(c);
		}

		internal static AsyncOperation RequestLoad(Scenes.Scene scene)
		{
			var op = new AsyncOperation();
			if (scene == null) { Debug.LogError("Scene couldn't be loaded: it is not in Resources/scenes.txt"); return op; }
			loadOp = op;
			loadTarget = scene;
			return op;
		}

		// Loads a scene at once: drops what is not kept, then creates the scene's roots.
		internal static void LoadNow(Scenes.Scene scene)
		{
			foreach (GameObject g in roots.ToArray()) if (!g.dontDestroyOnLoad) DestroyNow(g);
			Application.loadedLevel = scene.index;
			Application.loadedLevelName = scene.name;
			Scenes.Build(scene);
		}

		static void ForEachActive(string message)
		{
			foreach (GameObject g in ActiveObjects())
				foreach (Component c in g.components.ToArray())
					if (g.activeState && c is Behaviour b && b.enabled && c.IsAlive && c.started) Send(c, message, null, false);
		}

		static void RunStarts()
		{
			for (int guard = 0; guard < 10 && pendingStart.Count > 0; guard++)
			{
				bool any = false;
				foreach (Component c in pendingStart.ToArray())
				{
					if (!c.IsAlive) { pendingStart.Remove(c); continue; }
					if (!(c is Behaviour b && b.enabled && c.go.activeState)) continue;
					pendingStart.Remove(c);
					c.started = true;
					any = true;
					Send(c, "Start", null, false);
				}
				if (!any) break;
			}
		}

		// One frame of the player loop.
		internal static void Step()
		{
			Time.frameCount++;
			Time.deltaTime = Time.Step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += Time.Step;
			RunStarts();
			ForEachActive("FixedUpdate");
			Physics.Simulate();
			ForEachActive("Update");
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.at > Time.time + 0.0001f || !invokes.Contains(inv)) continue;
				if (inv.rate > 0) inv.at += inv.rate; else invokes.Remove(inv);
				if (!inv.owner.IsAlive) { invokes.Remove(inv); continue; }
				MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
				if (m == null) { Debug.LogEngineError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
				try { m.Invoke(inv.owner, null); }
				catch (Exception e) { Debug.LogEngineError(inv.owner.GetType().Name + "." + inv.method + ": " + Debug.Describe(e)); }
			}
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.finished && coroutines.Contains(co) && Ready(co)) Advance(co);
			ForEachActive("LateUpdate");
			if (loadOp != null)
			{
				if (loadOp.progress < 0.9f) loadOp.progress = Math.Min(0.9f, loadOp.progress + 0.1f);
				else
				{
					AsyncOperation op = loadOp;
					loadOp = null;
					LoadNow(loadTarget);
					op.progress = 1f;
					op.done = true;
				}
			}
			Input.EndFrame();
			foreach (var d in pendingDestroy.ToArray())
				if (d.Value <= Time.time + 0.0001f) { pendingDestroy.Remove(d); DestroyNow(d.Key); }
		}

		// Drops every object and all loop state (a new host starts from nothing).
		internal static void Reset()
		{
			foreach (GameObject g in roots.ToArray()) DestroyNow(g);
			roots.Clear();
			invokes.Clear();
			coroutines.Clear();
			pendingStart.Clear();
			pendingDestroy.Clear();
			loadOp = null;
			Resources.cache.Clear();
			Time.time = Time.unscaledTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Application.isQuitting = false;
			Debug.engineErrorCount = 0;
		}
	}
}
