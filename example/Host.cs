// The host's typed commands (scene, tick, wait, click, key, pointer, release, show, quit) over the engine stand-in.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Host advances the engine one frame at a time and answers text commands. pointerDown and
/// pointerWorld persist between commands, so a "pointer" stays held across later ticks and waits
/// until "release".
/// </summary>
public static class Host
{
	static bool pointerDown;
	static Vector3 pointerWorld;

	/// <summary>Runs one frame, keeping the pointer over its world point.</summary>
	public static void Frame()
	{
		// While the pointer is held, its world point is projected again every frame, so the screen
		// position follows camera moves. With no main camera, world x and z are used as screen x
		// and y.
		if (pointerDown)
		{
			var cam = Camera.main;
			Input.HostPointer(true, cam != null ? cam.WorldToScreenPoint(pointerWorld) : new Vector3(pointerWorld.x, pointerWorld.z, 0f));
		}
		else Input.HostPointer(false, Input.mousePosition);
		Engine.Frame();
	}

	public static void Run(float seconds)
	{
		// Time is counted at 60 frames per second. Subtracting 1e-3 stops float error from adding
		// a frame: if 0.5 × 60 comes out as 30.00001, this still gives 30 frames, not 31. Zero or
		// negative seconds give no frames.
		int frames = Mathf.CeilToInt(seconds * 60f - 1e-3f);
		for (int i = 0; i < frames && !Engine.quitRequested; i++) Frame();
	}

	public static string Command(string line)
	{
		var parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// A blank line gives an empty reply.
		if (parts.Length == 0) return "";
		try
		{
			switch (parts[0])
			{
				case "scene":
					return "scene " + Engine.activeScene + ": " + string.Join(", ", Engine.RootObjects.Select(o => o.name + (o.activeSelf ? "" : " (inactive)")));
				case "tick":
					// A missing or non-numeric count either defaults to 1 or throws; any throw is
					// caught below and reported as an error line.
					int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
					for (int i = 0; i < n && !Engine.quitRequested; i++) Frame();
					return "ticked " + n + " (t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + ")";
				case "wait":
					Run(Parse(parts[1]));
					return "waited " + parts[1] + " (t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + ")";
				case "click":
					// The words after the method name are joined back with spaces into one
					// argument string.
					return Click(parts[1], parts[2], parts.Length > 3 ? string.Join(" ", parts.Skip(3)) : null);
				case "key":
					// Key names are matched case-insensitively. One frame then runs so that the
					// press takes effect before the reply.
					Input.HostPressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true));
					Frame();
					return "key " + parts[1];
				case "pointer":
					// The two numbers are x and z on the y = 0 plane.
					pointerWorld = new Vector3(Parse(parts[1]), 0f, Parse(parts[2]));
					pointerDown = true;
					return "pointer at " + pointerWorld;
				case "release":
					pointerDown = false;
					return "released";
				case "show":
					return Show(parts[1], parts.Length > 2 ? parts[2] : null);
				case "quit":
					Engine.quitRequested = true;
					return "bye";
				default:
					return "unknown command: " + parts[0];
			}
		}
		catch (Exception e) when (!(e is OutOfMemoryException))
		{
			// Exceptions thrown through reflection arrive wrapped, so the inner one is reported
			// when present, with only the first line of its stack trace.
			var inner = e.InnerException ?? e;
			return "error: " + inner.Message + " " + (inner.StackTrace ?? "").Split('\n')[0].Trim();
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same way in every locale.
	/// </summary>
	static float Parse(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>An object by name, or by a path of names from a root object; active objects first.</summary>
	public static GameObject Find(string path)
	{
		var names = path.Split('/');
		// OrderBy is stable, so active objects come first and otherwise keep the engine's order.
		var all = Engine.Objects.OrderBy(o => o.activeInHierarchy ? 0 : 1).ToList();
		if (names.Length == 1) return all.FirstOrDefault(o => o.name == names[0]);
		// A root with the first name is tried first. The second pass lets a path start at any
		// object with that name, not only a root.
		foreach (var root in all.Where(o => o.name == names[0] && o.transform.parent == null))
		{
			var t = root.transform.Find(string.Join("/", names.Skip(1)));
			if (t != null) return t.gameObject;
		}
		foreach (var start in all.Where(o => o.name == names[0]))
		{
			var t = start.transform.Find(string.Join("/", names.Skip(1)));
			if (t != null) return t.gameObject;
		}
		return null;
	}

	static string Click(string path, string method, string arg)
	{
		var go = Find(path);
		if (go == null) return "no object " + path;
		if (!go.activeInHierarchy) return path + " is inactive";
		if (go.GetComponent<UnityEngine.UI.Button>() is UnityEngine.UI.Button button && !button.IsInteractable()) return path + " is not interactable";
		// The first component that has a method with that name and 0 or 1 parameters, matching
		// whether an argument was given, is the one invoked. An IEnumerator result is started as a
		// coroutine on that component.
		foreach (var c in go.GetComponents<MonoBehaviour>())
		{
			var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1)).FirstOrDefault();
			if (m == null) continue;
			object[] args = arg == null ? null : new[] { ConvertArg(arg, m.GetParameters()[0].ParameterType) };
			var r = m.Invoke(c, args);
			if (r is IEnumerator e) c.StartCoroutine(e);
			return "clicked " + c.GetType().Name + "." + method;
		}
		return "no method " + method + " on " + path;
	}
	static object ConvertArg(string s, Type t)
	{
		// Enum names match case-insensitively. A component type is looked up as an object path and
		// gives null when that object is missing; anything else goes through Convert.ChangeType.
		if (t.IsEnum) return Enum.Parse(t, s, true);
		if (t == typeof(string)) return s;
		if (typeof(Component).IsAssignableFrom(t)) return Find(s)?.GetComponent(t);
		return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	static string Show(string path, string component)
	{
		var go = Find(path);
		if (go == null) return "no object " + path;
		var sb = new StringBuilder();
		sb.Append(path).Append(go.activeInHierarchy ? " active" : " inactive").Append(" at ").Append(go.transform.position);
		foreach (var c in go.GetComponents<Component>())
		{
			var t = c.GetType();
			// Transform is never listed, and a component name, when given, filters by exact type
			// name.
			if (c is Transform || component != null && t.Name != component) continue;
			sb.Append("\n  ").Append(t.Name).Append(c is Behaviour b && !b.enabled ? " (disabled)" : "").Append(':');
			// For engine types, only a few known properties are printed and only fields the type
			// itself declares. For game types, the loop climbs the base classes until it reaches
			// the engine's own.
			bool engine = t.Assembly == typeof(MonoBehaviour).Assembly;
			if (engine)
				foreach (var p in new[] { "text", "value", "interactable", "isPlaying", "sprite" })
				{
					var prop = t.GetProperty(p, BindingFlags.Instance | BindingFlags.Public);
					if (prop != null) sb.Append(' ').Append(p).Append('=').Append(Value(prop.GetValue(c)));
				}
			// GUI.lastLabel is one shared static value, so every component with OnGUI shows the
			// same label.
			if (t.GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) sb.Append(" label=").Append(Value(GUI.lastLabel));
			for (var ty = t; ty != null && ty.Assembly != typeof(MonoBehaviour).Assembly || engine && ty == t; ty = ty.BaseType)
				foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					sb.Append(' ').Append(f.Name).Append('=').Append(Value(f.GetValue(c)));
		}
		return sb.ToString();
	}
	static string Value(object v)
	{
		switch (v)
		{
			case null: return "null";
			// An Object that compares false, such as a destroyed one, prints "null".
			case UnityEngine.Object o: return o ? o.name : "null";
			case string s: return "\"" + s + "\"";
			case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
			// Array comes before ICollection because arrays also match ICollection; both print
			// only their count.
			case Array a: return "[" + a.Length + "]";
			case ICollection c: return "[" + c.Count + "]";
			default: return Convert.ToString(v, CultureInfo.InvariantCulture);
		}
	}
}
