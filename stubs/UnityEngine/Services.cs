// Stand-in for the engine's (UnityEngine) services: PlayerPrefs (a JSON file), scripted Input with
// KeyCode and Touch, Screen, SystemInfo, LayerMask and the inspector attributes (not the real
// engine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	// Saved in <GAME_DATA_DIR or "save" beside the binaries>/prefs.json: three maps (ints, floats,
	// strings). Read on first use (again when GAME_DATA_DIR changes, or on Reload), written on every
	// Set that changes a value and on Save, so a killed host keeps its values. A key has one type: setting it as another
	// type drops the old value, and Get of another type returns the default, as in the engine.
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
		};

		static Store store;
		static string storePath;

		static string FilePath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "save");
				return Path.Combine(dir, "prefs.json");
			}
		}

		static Store Data
		{
			get
			{
				string path = FilePath;
				if (store == null || path != storePath) Load(path);
				return store;
			}
		}

		static void Load(string path)
		{
			storePath = path;
			store = null;
			try
			{
				if (File.Exists(path)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options);
			}
			catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
			{
				Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message);
			}
			store = store ?? new Store();
			store.ints = store.ints ?? new Dictionary<string, int>();
			store.floats = store.floats ?? new Dictionary<string, float>();
			store.strings = store.strings ?? new Dictionary<string, string>();
		}

		static void Write()
		{
			Store s = Data;
			Directory.CreateDirectory(Path.GetDirectoryName(storePath));
			string temp = storePath + ".tmp";
			File.WriteAllText(temp, JsonSerializer.Serialize(s, options));
			File.Move(temp, storePath, true);
		}

		static void Set<T>(Dictionary<string, T> map, string key, T value)
		{
			Store s = Data;
			if (map.TryGetValue(key, out T old) && Equals(old, value)) return;
			s.ints.Remove(key);
			s.floats.Remove(key);
			s.strings.Remove(key);
			map[key] = value;
			Write();
		}

		static T Get<T>(Dictionary<string, T> map, string key, T defaultValue)
		{
			return key != null && map.TryGetValue(key, out T v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(Data.ints, key, value); }

		public static void SetFloat(string key, float value) { Set(Data.floats, key, value); }

		public static void SetString(string key, string value) { Set(Data.strings, key, value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue) { return Get(Data.ints, key, defaultValue); }

		public static float GetFloat(string key, float defaultValue) { return Get(Data.floats, key, defaultValue); }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue) { return Get(Data.strings, key, defaultValue); }

		public static bool HasKey(string key)
		{
			Store s = Data;
			return key != null && (s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key));
		}

		public static void Save() { Write(); }

		// Drops the values in memory and reads the file again (a restart, for tests).
		internal static void Reload() { Load(FilePath); }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2,
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		internal int fingerId;
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	// Scripted input: nothing is pressed unless the host presses it. A pressed key (or mouse
	// button) is down during the next frame (GetKeyDown and GetKey true), and up during the frame
	// after (GetKeyUp true). A scripted touch is there during the next frame only (a swipe is a
	// Began touch, then an Ended one on a later frame). No tilt and no axes.
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<Touch> touches = new List<Touch>();

		// The pointer stands at the screen's centre until something moves it.
		public static Vector3 mousePosition { get; internal set; } = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static int touchCount { get { return touches.Count; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		public static bool GetKey(KeyCode key) { return down.Contains(key); }

		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }

		public static bool GetMouseButton(int button) { return down.Contains(KeyCode.Mouse0 + button); }

		public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touches.Count) throw new ArgumentException("Index out of bounds.");
			return touches[index];
		}

		public static float GetAxis(string axisName) { return 0f; }

		internal static void PressKey(KeyCode key) { down.Add(key); }

		// The pointer moves to a screen point and the button is pressed.
		internal static void PressMouse(int button, Vector3 position)
		{
			mousePosition = position;
			down.Add(KeyCode.Mouse0 + button);
		}

		internal static void AddTouch(Vector2 position, TouchPhase phase)
		{
			touches.Add(new Touch { fingerId = touches.Count, position = position, phase = phase });
		}

		// Called by the player loop at the end of each frame.
		internal static void EndFrame()
		{
			up.Clear();
			up.UnionWith(down);
			down.Clear();
			touches.Clear();
		}
	}

	// The screen the camera stand-in projects on: 1280 x 720.
	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public static class SystemInfo
	{
		// Stable, so keys that include it (PlayerUtils) find their values on every run.
		public static string deviceUniqueIdentifier { get { return "standin-device"; } }
	}

	// The engine's built-in layers, and the project's named layers at fixed numbers from 8.
	public struct LayerMask
	{
		static readonly string[] names = new string[32];

		static LayerMask()
		{
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			string[] project = { "Player", "Jump", "PVEBoss", "Role", "UI2" };
			for (int i = 0; i < project.Length; i++) names[8 + i] = project[i];
		}

		// -1 for a name no layer has, as in the engine.
		public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(names, layerName); }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
