// Stand-in for what the engine reads from scene and prefab files, which this project does not
// have: blank placeholder objects built from the plain descriptions Resources/scenes.txt and
// Resources/prefabs.txt (DESIGN.md, "blank placeholders"), Resources.Load, and Instantiate's copy.
// Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static string ResourcesDir { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type t)) return t;
			try { Assembly.Load("Game"); } catch (Exception) { }
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			t = assemblies.Select(a => a.GetType(name, false)).FirstOrDefault(x => x != null)
				?? assemblies.Where(a => a.GetName().Name == "Game").Append(typeof(Engine).Assembly).SelectMany(a => a.GetTypes()).FirstOrDefault(x => x.Name == name);
			types[name] = t;
			return t;
		}

		// A blank child placeholder named `name` under `parent`.
		internal static Transform Blank(string name, Transform parent)
		{
			var g = new GameObject(name, false, parent, false) { isPlaceholder = true };
			return g.transform;
		}

		// A placeholder with the named component classes, still being built (no lifecycle yet).
		static GameObject Create(string name, IEnumerable<string> classes, Transform parent, bool asset)
		{
			var g = new GameObject(name, asset, parent, true) { isPlaceholder = true };
			foreach (string cls in classes)
			{
				Type t = FindType(cls);
				if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogWarning("placeholder " + name + ": no component class " + cls + " in the build"); continue; }
				g.AddComponent(t);
			}
			return g;
		}

		internal static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}

		// Fills a project component's serialized fields as a scene file would: object references
		// with children named after the field, strings "", arrays and lists empty, [Serializable]
		// classes with a new instance filled the same way (its objects under a child named after it).
		// A field given a value by its description (also null) is left as given; a field whose type
		// the object itself carries takes that component.
		internal static void Fill(object target, int depth, HashSet<KeyValuePair<object, string>> given = null)
		{
			if (target is Component c && !Engine.IsStandInType(c.GetType())) FillFields(target, () => c.transform, depth, given);
		}

		static void FillFields(object target, Func<Transform> under, int depth, HashSet<KeyValuePair<object, string>> given = null)
		{
			if (depth > 3) return;
			foreach (FieldInfo f in AllFields(target.GetType()).Where(Serialized))
			{
				if (f.GetValue(target) != null && !(f.GetValue(target) is Object o && !o)) continue;
				if (given != null && given.Contains(new KeyValuePair<object, string>(target, f.Name))) continue;
				Type ft = f.FieldType;
				object value = null;
				if (ft == typeof(string)) value = "";
				else if (ft.IsArray) value = ft.GetArrayRank() == 1 ? Array.CreateInstance(ft.GetElementType(), 0) : null;
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
				else if (f.IsDefined(typeof(HideInInspector))) { }
				else if (ft == typeof(GameObject)) value = (under().FindExisting(f.Name) ?? Blank(f.Name, under())).go;
				else if (ft == typeof(Transform)) value = under().FindExisting(f.Name) ?? Blank(f.Name, under());
				else if (typeof(Component).IsAssignableFrom(ft))
				{
					Transform described = under().FindExisting(f.Name);
					Component own = described == null ? under().go.components.FirstOrDefault(c => (object)c != target && ft.IsInstanceOfType(c)) : null;
					Component found = described?.go.components.FirstOrDefault(c => ft.IsInstanceOfType(c)) ?? own;
					if (found != null) value = found;
					else if (!ft.IsAbstract && !HasAncestorWith(under(), ft))
					{
						Transform child = described ?? Blank(f.Name, under());
						child.go.building = true;
						Component c = child.go.AddComponent(ft);
						if (!Engine.IsStandInType(ft)) FillFields(c, () => child, depth + 1);
						child.go.building = false;
						value = c;
					}
				}
				else if (typeof(Object).IsAssignableFrom(ft))
				{
					if (!ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
						value = Activator.CreateInstance(ft);
					if (value is Object art) art.name = f.Name;
				}
				else if (ft.IsClass && !Engine.IsStandInType(ft) && ft.IsDefined(typeof(SerializableAttribute)) && ft.GetConstructor(Type.EmptyTypes) != null)
				{
					value = Activator.CreateInstance(ft);
					Transform group = null;
					FillFields(value, () => group ?? (group = under().FindExisting(f.Name) ?? Blank(f.Name, under())), depth + 1);
				}
				if (value != null) f.SetValue(target, value);
			}
		}

		static bool HasAncestorWith(Transform t, Type type)
		{
			for (; t != null; t = t.parentT) if (t.go.components.Any(c => type.IsInstanceOfType(c))) return true;
			return false;
		}

		internal static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		// Reads a description file: blocks headed by a line "[key]" (scenes.txt: "[index name]")
		// and lines "name: Class Class", indented by two spaces a level for children.
		internal static Dictionary<string, List<string>> ReadBlocks(string file)
		{
			var blocks = new Dictionary<string, List<string>>();
			string path = Path.Combine(ResourcesDir, file);
			if (!File.Exists(path)) return blocks;
			List<string> current = null;
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.TrimEnd();
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
				if (line.StartsWith("[") && line.EndsWith("]")) blocks[line.Substring(1, line.Length - 2).Trim()] = current = new List<string>();
				else current?.Add(line);
			}
			return blocks;
		}

		// Builds the objects of a block's lines; returns the top-level ones. An object's line is
		// "Name: Class Class key=value ..." (tag, layer, pos, active, size, trigger); a line ".field =
		// value" (or ".Class.field", "+=" to append) under it is the inspector's value of a field.
		internal static List<GameObject> Build(IEnumerable<string> lines, bool asset)
		{
			var made = new List<GameObject>();
			var stack = new List<GameObject>();
			var all = new List<GameObject>();
			var values = new List<KeyValuePair<GameObject, string>>();
			var inactive = new List<GameObject>();
			foreach (string line in lines)
			{
				int level = (line.Length - line.TrimStart().Length) / 2;
				if (line.TrimStart().StartsWith("."))
				{
					values.Add(new KeyValuePair<GameObject, string>(stack[level - 1], line.Trim().Substring(1)));
					continue;
				}
				string[] parts = line.Trim().Split(new[] { ':' }, 2);
				List<string> words = parts.Length > 1 ? Words(parts[1]) : new List<string>();
				while (stack.Count > level) stack.RemoveAt(stack.Count - 1);
				Transform parent = stack.Count > 0 ? stack[stack.Count - 1].transform : null;
				GameObject g = Create(parts[0].Trim(), words.Where(w => !w.Contains("=")), parent, asset);
				foreach (string w in words.Where(w => w.Contains("="))) SetProperty(g, w.Substring(0, w.IndexOf('=')), w.Substring(w.IndexOf('=') + 1), inactive);
				if (parent == null) made.Add(g);
				stack.Add(g);
				all.Add(g);
			}
			var given = new HashSet<KeyValuePair<object, string>>();
			foreach (var v in values) SetField(v.Key, v.Value, made, given);
			// Fields are filled once every described object stands, so a field can take the
			// described child named after it (and the subclass on it).
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray()) Fill(c, 0, given);
			foreach (GameObject g in inactive) g.activeSelfFlag = false;
			foreach (GameObject g in all) g.building = false;
			return made;
		}

		static void SetProperty(GameObject g, string key, string value, List<GameObject> inactive)
		{
			switch (key)
			{
				case "tag": g.tag = value; break;
				case "layer": g.layer = int.TryParse(value, out int n) ? n : LayerMask.NameToLayer(value); break;
				case "pos": g.transform.localPosition = (Vector3)Parse(value, typeof(Vector3), g.transform, null); break;
				case "active": if (value == "false") inactive.Add(g); break;
				case "size": Collider(g).size = (Vector3)Parse(value, typeof(Vector3), g.transform, null); break;
				case "center": Collider(g).center = (Vector3)Parse(value, typeof(Vector3), g.transform, null); break;
				case "trigger": (g.GetComponents<Collider>().FirstOrDefault() ?? Collider(g)).isTrigger = value == "true"; break;
				default: Debug.LogWarning("placeholder " + g.name + ": no property " + key); break;
			}
		}

		static BoxCollider Collider(GameObject g) { return g.GetComponents<BoxCollider>().FirstOrDefault() ?? g.AddComponent<BoxCollider>(); }

		// ".field = value", ".Class.field = value" or ".field += element" on the object's component
		// that has the serialized field.
		static void SetField(GameObject g, string text, List<GameObject> block, HashSet<KeyValuePair<object, string>> given)
		{
			int eq = text.IndexOf('=');
			bool append = eq > 0 && text[eq - 1] == '+';
			string name = text.Substring(0, append ? eq - 1 : eq).Trim(), value = text.Substring(eq + 1).Trim();
			string cls = name.Contains('.') ? name.Substring(0, name.IndexOf('.')) : null;
			if (cls != null) name = name.Substring(cls.Length + 1);
			foreach (Component c in g.components)
			{
				if (cls != null && c.GetType().Name != cls) continue;
				FieldInfo f = AllFields(c.GetType()).FirstOrDefault(x => x.Name == name && Serialized(x));
				if (f == null) continue;
				Func<string, Type, object> parse = (v, t) => Parse(v, t, g.transform, block);
				object result = append ? Append(f.GetValue(c), f.FieldType, value, parse) : parse(value, f.FieldType);
				f.SetValue(c, result);
				given.Add(new KeyValuePair<object, string>(c, name));
				return;
			}
			Debug.LogWarning("placeholder " + g.name + ": no serialized field " + name);
		}

		static object Append(object list, Type type, string value, Func<string, Type, object> parse)
		{
			Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			var items = new List<object>();
			if (list is IEnumerable old) foreach (object o in old) items.Add(o);
			items.Add(parse(value, element));
			return MakeList(type, items);
		}

		static object MakeList(Type type, List<object> items)
		{
			if (type.IsArray)
			{
				Array a = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			var list = (IList)Activator.CreateInstance(type);
			foreach (object o in items) list.Add(o);
			return list;
		}

		// A value of the notation: null, @path (a described object: under this one, else from a
		// root), $path (a prefab or other asset, as Resources.Load gives it), [a, b] (array or list),
		// {field=value, ...} (a [Serializable] record), (x, y, z) (a vector, a color, or a rotation as
		// its angles in degrees), "text", or a plain number, bool, enum member or string.
		static object Parse(string text, Type type, Transform at, List<GameObject> block)
		{
			text = text.Trim();
			if (text == "null") return null;
			if (text.StartsWith("$") && typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
				return Resources.Load(text.Substring(1), type);
			if (text.StartsWith("@") || text.StartsWith("$"))
			{
				GameObject target = text[0] == '$' ? Resources.Load(text.Substring(1)) as GameObject : Lookup(text.Substring(1), at, block);
				if (target == null) { Debug.LogWarning("placeholder " + at.name + ": no object " + text); return null; }
				if (type == typeof(GameObject) || type == typeof(Object)) return target;
				Component c = target.GetComponent(type);
				if (c == null) Debug.LogWarning("placeholder " + at.name + ": " + text + " carries no " + type.Name);
				return c;
			}
			if (text.StartsWith("["))
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				return MakeList(type, Split(text.Substring(1, text.Length - 2)).Select(v => Parse(v, element, at, block)).ToList());
			}
			if (text.StartsWith("{"))
			{
				object record = Activator.CreateInstance(type);
				foreach (string pair in Split(text.Substring(1, text.Length - 2)))
				{
					int eq = pair.IndexOf('=');
					FieldInfo f = AllFields(type).FirstOrDefault(x => x.Name == pair.Substring(0, eq).Trim());
					if (f == null) { Debug.LogWarning("placeholder " + at.name + ": " + type.Name + " has no field " + pair.Substring(0, eq)); continue; }
					f.SetValue(record, Parse(pair.Substring(eq + 1), f.FieldType, at, block));
				}
				return record;
			}
			if (text.StartsWith("("))
			{
				float[] n = Split(text.Substring(1, text.Length - 2)).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
				if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
				if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
				if (type == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
				return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
			}
			if (text.StartsWith("\"")) text = text.Substring(1, text.Length - 2);
			if (type == typeof(string)) return text;
			if (type.IsEnum) return Enum.Parse(type, text);
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		static GameObject Lookup(string path, Transform at, List<GameObject> block)
		{
			Transform found = at.FindExisting(path);
			if (found != null) return found.go;
			string first = path.Split('/')[0], rest = path.Contains('/') ? path.Substring(first.Length + 1) : null;
			foreach (GameObject root in (block ?? new List<GameObject>()).Concat(Engine.roots))
				if (root.name == first && root.IsAlive)
				{
					found = rest == null ? root.transform : root.transform.FindExisting(rest);
					if (found != null) return found.go;
				}
			return null;
		}

		// Splits an object line's classes and key=value words at spaces and commas outside brackets.
		static List<string> Words(string text)
		{
			var words = new List<string>();
			int depth = 0, start = 0;
			for (int i = 0; i <= text.Length; i++)
			{
				char ch = i < text.Length ? text[i] : ' ';
				if ("[{(".IndexOf(ch) >= 0) depth++;
				else if ("]})".IndexOf(ch) >= 0) depth--;
				else if ((ch == ' ' || ch == ',') && depth == 0)
				{
					if (i > start) words.Add(text.Substring(start, i - start));
					start = i + 1;
				}
			}
			return words;
		}

		// Splits a list's text at its top-level commas.
		static List<string> Split(string text)
		{
			var parts = new List<string>();
			int depth = 0, start = 0;
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char ch = text[i];
				if (ch == '"') quoted = !quoted;
				else if (quoted) continue;
				else if ("[{(".IndexOf(ch) >= 0) depth++;
				else if ("]})".IndexOf(ch) >= 0) depth--;
				else if (ch == ',' && depth == 0) { parts.Add(text.Substring(start, i - start).Trim()); start = i + 1; }
			}
			if (text.Trim().Length > 0) parts.Add(text.Substring(start).Trim());
			return parts;
		}
	}

	internal static class Scenes
	{
		internal class Scene { public int index; public string name; public List<string> lines; }

		static List<Scene> All()
		{
			return Placeholders.ReadBlocks("scenes.txt").Select(kv =>
			{
				string[] head = kv.Key.Split(new[] { ' ' }, 2);
				return new Scene { index = int.Parse(head[0]), name = head.Length > 1 ? head[1].Trim() : head[0], lines = kv.Value };
			}).ToList();
		}

		internal static Scene ByIndex(int index) { return All().FirstOrDefault(s => s.index == index); }

		internal static Scene ByName(string name) { return All().FirstOrDefault(s => s.name == name); }

		// The scene's objects are all active (as GameObject.Find sees them) before the first Awake.
		internal static void Build(Scene scene)
		{
			List<GameObject> roots = Placeholders.Build(scene.lines, false);
			foreach (GameObject g in roots)
				foreach (Transform t in g.GetComponentsInChildren<Transform>(true)) t.go.activeState = t.go.ComputedActive;
			foreach (GameObject g in roots) Engine.Refresh(g);
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>
		/// The untyped Load looks the path up as a GameObject, whereas Unity's Resources.Load(path)
		/// returns the asset at the path whatever its type.
		/// </summary>
		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		// A prefab path gives a blank placeholder asset with the classes prefabs.txt names for it;
		// any other asset (texture, clip ...) is a blank object named after the path's last part.
		public static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			if (cache.TryGetValue(key, out Object found) && found) return found;
			string last = path.Substring(path.LastIndexOf('/') + 1);
			Object asset;
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				Placeholders.ReadBlocks("prefabs.txt").TryGetValue(path, out List<string> lines);
				// A path that prefabs.txt does not describe still gives a blank placeholder named
				// after the path's last part, and a constructible non-component type gives a new
				// blank object. Unity's Resources.Load instead returns null when no asset lies at
				// the path.
				asset = Placeholders.Build(lines ?? new List<string> { last + ":" }, true)[0];
				((GameObject)asset).name = last;
			}
			else if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null && !typeof(Component).IsAssignableFrom(type))
				asset = (Object)Activator.CreateInstance(type);
			else return null;
			asset.name = last;
			cache[key] = asset;
			return asset;
		}

		/// <summary>
		/// Nothing is unloaded, and the operation comes back already done with progress 1. Unity
		/// instead frees assets that nothing references, finishing over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true, progress = 1f }; }
	}

	// Instantiate: copies the hierarchy and the serialized fields, remapping references inside it.
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			GameObject clone = CopyTree(source, null, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			clone.name = source.name + "(Clone)";
			if (parent != null) clone.transform.SetParent(parent, false);
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			foreach (GameObject g in map.Values.OfType<GameObject>()) g.building = false;
			Engine.Refresh(clone);
			return original is GameObject ? clone : (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(source.name, false, parent, true) { isPlaceholder = source.isPlaceholder, layer = source.layer, tag = source.tag };
			g.activeSelfFlag = source.activeSelfFlag;
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || !c.IsAlive) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = g;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children.ToArray()) CopyTree(child.go, g.transform, map);
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			bool standIn = Engine.IsStandInType(from.GetType());
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !standIn && !Placeholders.Serialized(f)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, standIn));
				}
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
		}

		static object CopyValue(object v, Dictionary<object, object> map, bool standIn)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (v is Array grid && grid.Rank > 1) return standIn ? v : null;
			if (v is Array arr)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, standIn), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) list.Add(CopyValue(item, map, standIn));
				return list;
			}
			if (t.IsDefined(typeof(SerializableAttribute)) && t.GetConstructor(Type.EmptyTypes) != null && !(v is Delegate))
			{
				object copy = Activator.CreateInstance(t);
				foreach (FieldInfo f in Placeholders.AllFields(t))
					if (Placeholders.Serialized(f))
						f.SetValue(copy, CopyValue(f.GetValue(v), map, standIn));
				return copy;
			}
			return standIn ? v : null;
		}
	}
}
