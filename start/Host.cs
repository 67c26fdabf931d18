// The host: boots scene 0 in the engine stand-in, steps frames and runs the typed commands of
// DESIGN.md (tap, click, type, key, wait, show, quit) and a finger's swipe on the screen (swipe).
// The start and the tests both drive it.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Among the commands, only wait, key and swipe step frames; tap, click and type act on the current
/// frame without advancing the game.
/// </summary>
public class Host
{
	readonly TextWriter output;

	public Host(TextWriter output)
	{
		// The invariant culture keeps parsing of typed numbers and printing of results such as
		// "waited 0.5 s" the same on every machine; the default-thread setting also covers threads
		// started later.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		this.output = output;
		Debug.output = output;
		// The engine reset and the PlayerPrefs reload come before scene 0 loads, so that scene's
		// startup code sees the state they set up.
		Engine.Reset();
		PlayerPrefs.Reload();
		Engine.LoadNow(Scenes.ByIndex(0));
	}

	/// <summary>Errors the engine reported: exceptions out of the game's code, calls it could not make.</summary>
	public int EngineErrorCount { get { return Debug.engineErrorCount; } }

	public void Wait(float seconds)
	{
		// Seconds become whole frames: a wait under half a step runs no frame, and Math.Round
		// rounds halves to even, so 2.5 steps gives 2 frames; a negative wait runs none.
		int frames = (int)Math.Round(seconds / Time.Step);
		// Stepping stops early once the game has asked to quit.
		for (int i = 0; i < frames && !Application.isQuitting; i++) Engine.Step();
	}

	// Runs one typed command and prints what it did; false once the session should end.
	public bool Run(string line)
	{
		// Empty entries are dropped, so runs of spaces don't matter; a blank line or one starting
		// with # is skipped and keeps the session going.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		// rest keeps the spacing inside the arguments, so paths with spaces reach show and click
		// whole.
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "quit":
				output.WriteLine("bye");
				return false;
			case "wait":
				if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) { output.WriteLine("wait takes a number of seconds"); break; }
				Wait(seconds);
				output.WriteLine("waited " + seconds + " s; scene " + Application.loadedLevel + " " + Application.loadedLevelName);
				break;
			case "show":
				output.Write(Show(rest));
				break;
			case "tap":
				Tap(words.Skip(1).ToArray());
				break;
			case "click":
			{
				GameObject go = FindPath(rest);
				if (go == null) { output.WriteLine("no active object at " + rest); break; }
				UICamera.Click(go);
				output.WriteLine("clicked " + PathOf(go.transform));
				break;
			}
			case "type":
			{
				// The first word after "type" is the field's path and everything after it is the
				// text, so "type Root/Name hello world" sets "hello world"; with no path word,
				// input stays null and words[1] is never read.
				GameObject go = words.Length > 1 ? FindPath(words[1]) : null;
				UIInput input = go == null ? null : go.GetComponents<UIInput>().FirstOrDefault();
				if (input == null) { output.WriteLine("no input field at " + (words.Length > 1 ? words[1] : "")); break; }
				input.value = rest.Substring(words[1].Length).Trim();
				output.WriteLine("typed \"" + input.value + "\" into " + PathOf(go.transform));
				break;
			}
			case "key":
				// Key names match without regard to case ("key escape" gives Escape), and one
				// frame is stepped so the game's Update sees the press.
				if (words.Length < 2 || !Enum.TryParse(words[1], true, out KeyCode key)) { output.WriteLine("no key " + rest); break; }
				Input.PressKey(key);
				Engine.Step();
				output.WriteLine("pressed " + key);
				break;
			case "swipe":
			{
				float[] p = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
				if (p.Length != 4 || p.Any(float.IsNaN)) { output.WriteLine("swipe takes two screen points: X1 Y1 X2 Y2"); break; }
				// A finger down at the first point, moved over eight frames to the second, lifted there.
				for (int i = 0; i <= 9; i++)
				{
					// i runs 0 to 9, so i = 8 and 9 both sit at the end point: "swipe 0 0 80 0"
					// puts the finger at x 0, 10, ... 80, then lifts it at 80.
					Input.AddTouch(Vector2.Lerp(new Vector2(p[0], p[1]), new Vector2(p[2], p[3]), Math.Min(i, 8) / 8f), i == 0 ? TouchPhase.Began : i == 9 ? TouchPhase.Ended : TouchPhase.Moved);
					Engine.Step();
				}
				output.WriteLine("swiped " + rest);
				break;
			}
			default:
				output.WriteLine("unknown command " + words[0] + " (tap, click, type, key, swipe, wait, show, quit)");
				break;
		}
		// False also when the game itself asked to quit during the command, not only after "quit".
		return !Application.isQuitting;
	}

	void Tap(string[] args)
	{
		string target = args.Length > 0 ? args[0] : "";
		// Splitting at the last dot lets the class part contain dots; a dot at index 0 means there
		// is no class name.
		int dot = target.LastIndexOf('.');
		if (dot <= 0) { output.WriteLine("tap takes Class.Method"); return; }
		string cls = target.Substring(0, dot), method = target.Substring(dot + 1);
		Type type = Placeholders.FindType(cls);
		if (type == null) { output.WriteLine("no class " + cls); return; }
		string[] values = args.Skip(1).ToArray();
		MethodInfo m = null;
		// Base types are searched only when no declared match is found; among matches in one type,
		// the one with the fewest parameters wins, and every parameter past the given values must
		// be optional.
		for (Type t = type; t != null && m == null; t = t.BaseType)
			m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Where(x => x.Name == method && x.GetParameters().Length >= values.Length && x.GetParameters().Skip(values.Length).All(p => p.IsOptional))
				.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
		if (m == null) { output.WriteLine("no method " + cls + "." + method + " taking " + values.Length + " argument(s)"); return; }
		// An instance method runs on whichever object of the type FindObjectOfType returns.
		Object instance = m.IsStatic ? null : Object.FindObjectOfType(type);
		if (!m.IsStatic && instance == null) { output.WriteLine("no active " + cls); return; }
		try
		{
			// Parameters past the typed values take their declared defaults.
			object[] parameters = m.GetParameters().Select((p, i) => i < values.Length ? Convert(values[i], p.ParameterType) : p.DefaultValue).ToArray();
			object result = m.Invoke(m.IsStatic ? null : instance, parameters);
			// A returned enumerator is started as a coroutine on the instance, so its body runs
			// over later frames; for a static method there is no instance to start it on.
			if (result is IEnumerator routine && instance is MonoBehaviour mb) mb.StartCoroutine(routine);
			output.WriteLine("tapped " + cls + "." + method + (m.ReturnType == typeof(void) || result is IEnumerator ? "" : " = " + result));
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
		{
			output.WriteLine("tap " + cls + "." + method + ": bad argument (" + e.Message + ")");
		}
		catch (TargetInvocationException e)
		{
			output.WriteLine("tap " + cls + "." + method + " failed: " + Debug.Describe(e));
		}
	}

	static object Convert(string value, Type type)
	{
		// Enum values match without regard to case.
		if (type.IsEnum) return Enum.Parse(type, value, true);
		// An object argument (a button's own object, as its wiring passes it) is named by its path.
		if (type == typeof(GameObject)) return FindPath(value) ?? throw new ArgumentException("no active object at " + value);
		// Other types convert with the invariant culture, so "3.5" parses as a float everywhere.
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	// Finds an active object whose path from its root ends with the given path; a last name's `#n`
	// takes the n-th of the matches (1-based, in the order `show` lists them).
	static GameObject FindPath(string path)
	{
		// The leading slash keeps "Button" from matching "MyButton"; "Panel/Button#2" becomes
		// "/Panel/Button" with n = 2, so the second match is returned.
		string wanted = "/" + path.Trim().Trim('/');
		int hash = wanted.LastIndexOf('#'), n = 1;
		// A # counts only after the last slash and only when digits follow it; otherwise it stays
		// part of the name.
		if (hash > wanted.LastIndexOf('/') && int.TryParse(wanted.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out n)) wanted = wanted.Substring(0, hash);
		return Engine.ActiveObjects().Where(g => ("/" + PathOf(g.transform)).EndsWith(wanted, StringComparison.Ordinal)).Skip(n - 1).FirstOrDefault();
	}

	/// <summary>
	/// The path runs from the root down, names joined by slashes, and is the form FindPath matches
	/// against.
	/// </summary>
	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	// The active objects under the roots (or under a path), a line each, indented by depth.
	public string Show(string path)
	{
		var text = new StringBuilder();
		text.AppendLine("scene " + Application.loadedLevel + " " + Application.loadedLevelName);
		if (path.Length > 0)
		{
			GameObject go = FindPath(path);
			if (go == null) text.AppendLine("no active object at " + path);
			else Describe(go.transform, 0, text);
		}
		else
			foreach (GameObject g in Engine.roots.ToArray()) if (g.activeInHierarchy) Describe(g.transform, 0, text);
		return text.ToString();
	}

	static void Describe(Transform t, int depth, StringBuilder text)
	{
		text.Append(new string(' ', depth * 2)).Append(t.name);
		// Types that Engine.IsStandInType picks out are left off the class list.
		string classes = string.Join(" ", t.gameObject.GetComponents<Component>().Where(c => !Engine.IsStandInType(c.GetType())).Select(c => c.GetType().Name));
		if (classes.Length > 0) text.Append(" [").Append(classes).Append(']');
		foreach (Component c in t.gameObject.GetComponents<Component>())
		{
			// Line breaks in label text are escaped so each object stays on one output line.
			if (c is UILabel label) text.Append(" label=\"").Append(label.text.Replace("\n", "\\n")).Append('"');
			if (c is UISprite sprite)
			{
				text.Append(" sprite=\"").Append(sprite.spriteName).Append('"');
				// The fill is printed only when it is below 1, with two decimals.
				if (sprite.fillAmount < 1f) text.Append(" fill=").Append(sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
			}
			if (c is UIProgressBar bar) text.Append(" value=").Append(bar.value.ToString("0.00", CultureInfo.InvariantCulture));
			if (c is UIInput input) text.Append(" input=\"").Append(input.value).Append('"');
		}
		text.AppendLine();
		// A child whose own active flag is off is left out together with everything under it.
		foreach (Transform child in t) if (child.gameObject.activeSelf) Describe(child, depth + 1, text);
	}
}
