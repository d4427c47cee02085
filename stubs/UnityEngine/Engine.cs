// Stand-in for the Unity engine's player loop: object registry, messages, lifecycle, Invoke, coroutines, Destroy,
// Instantiate (deep copy), scenes and prefabs. The host program (example/) registers scenes and prefabs and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> live = new List<Component>();
		static List<Component> collector = new List<Component>();
		static int building;
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<(Object obj, float at)> timedDestroy = new List<(Object, float)>();
		class InvokeEntry { public MonoBehaviour mb; public string method; public float at, rate; }
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<Coroutine, (int frame, float time, bool realtime, bool endOfFrame)> waits = new Dictionary<Coroutine, (int, float, bool, bool)>();
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>New GameObjects are prefab assets (no messages, not found) while this is set.</summary>
		public static bool buildingAssets;
		public static bool quitRequested;
		public static int frameCount;
		public static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		public static string resourcesFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		static string pendingScene;
		static AsyncOperation pendingOp;
		static int pendingFrame;
		/// <summary>Frames an asynchronous scene load takes before the new scene replaces the old one.</summary>
		public static int asyncLoadFrames = 30;
		public static string activeScene = "";
		public static event Action<string> SceneLoaded;
		/// <summary>Raised by Reset, so that stand-ins drop the static handlers of the old game.</summary>
		public static event Action Resetting;

		// ---- host API ----
		public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; if (!sceneNames.Contains(name)) sceneNames.Add(name); }
		public static void RegisterPrefab(string path, Object prefab) => prefabs[path] = prefab;
		/// <summary>
		/// Text files are read at run time from resourcesFolder on disk, trying .xml, .txt, .json
		/// and then no extension. Unity's Resources.Load reads assets packed into the build
		/// instead. Any other asset is found only if the host gave it to RegisterPrefab.
		/// </summary>
		public static Object LoadResource(string path, Type type)
		{
			if (prefabs.TryGetValue(path, out var o) && (type == null || type.IsInstanceOfType(o))) return o;
			if (type == null || type.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (var ext in new[] { ".xml", ".txt", ".json", "" })
				{
					var f = System.IO.Path.Combine(resourcesFolder, path + ext);
					if (System.IO.File.Exists(f)) return new TextAsset(System.IO.File.ReadAllText(f)) { name = System.IO.Path.GetFileName(path) };
				}
			}
			return null;
		}
		/// <summary>Builds a prefab asset: the GameObjects made inside are assets, not scene objects.</summary>
		public static GameObject Prefab(string path, Func<GameObject> build)
		{
			bool was = buildingAssets; buildingAssets = true;
			try { var go = build(); if (path != null) prefabs[path] = go; return go; } finally { buildingAssets = was; }
		}
		public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed).ToList();
		public static IEnumerable<GameObject> RootObjects => objects.Where(o => !o.destroyed && o._transform.parentRef == null);

		/// <summary>Resets the whole engine state (a fresh start of the player).</summary>
		public static void Reset()
		{
			Resetting?.Invoke();
			foreach (var go in objects.ToArray()) go.destroyed = true;
			foreach (var c in live) c.destroyed = true;
			objects.Clear(); live.Clear(); collector.Clear(); building = 0; toDestroy.Clear(); timedDestroy.Clear();
			invokes.Clear(); coroutines.Clear(); waits.Clear(); pendingScene = null; pendingOp = null; activeScene = "";
			quitRequested = false; frameCount = 0; Time.ResetClock(); Input.ResetAll(); SceneLoaded = null;
		}

		public static void LoadScene(string name, AsyncOperation op = null)
		{
			if (!sceneBuilders.ContainsKey(name)) { Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
			pendingScene = name; pendingOp = op;
			// An asynchronous load always waits asyncLoadFrames frames, 30 by default, unlike
			// Unity, where the wait depends on the loading work. A plain load takes place at the
			// end of the current Frame call.
			pendingFrame = frameCount + (op != null ? asyncLoadFrames : 0);
		}
		/// <summary>Loads a scene now (the host's first load).</summary>
		public static void LoadSceneNow(string name) { pendingScene = name; DoSceneLoad(); }

		static void DoSceneLoad()
		{
			string name = pendingScene; var op = pendingOp; pendingScene = null; pendingOp = null;
			foreach (var go in RootObjects.Where(g => !g.dontDestroy).ToList()) DestroyNow(go);
			activeScene = name;
			Time.timeSinceLevelLoad = 0f;
			BeginBuild();
			try { sceneBuilders[name](); }
			finally { EndBuild(); }
			if (op != null) op.isDone = true;
			SceneLoaded?.Invoke(name);
		}

		/// <summary>
		/// Without an argument each frame advances a fixed 1/60 second, unlike Unity, which
		/// measures the real time each frame took.
		/// </summary>
		public static void Frame() => Frame(1f / 60f);
		public static void Frame(float dt)
		{
			frameCount++;
			Time.BeginFrame(dt);
			RunStarts();
			Time.fixedAccumulator += Time.deltaTime;
			while (Time.fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				Time.fixedAccumulator -= Time.fixedDeltaTime;
				float keep = Time.deltaTime; Time.deltaTime = Time.fixedDeltaTime; Time.inFixed = true;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.deltaTime = keep; Time.inFixed = false;
			}
			Broadcast("Update");
			RunInvokes();
			RunCoroutines(false);
			Broadcast("LateUpdate");
			Broadcast("OnGUI");
			RunCoroutines(true);
			foreach (var td in timedDestroy.Where(t => t.at <= Time.time).ToList()) { timedDestroy.Remove(td); toDestroy.Add(td.obj); }
			while (toDestroy.Count > 0) { var list = toDestroy.ToList(); toDestroy.Clear(); foreach (var o in list) DestroyNow(o); }
			Input.EndFrame();
			if (pendingScene != null && frameCount >= pendingFrame) DoSceneLoad();
		}

		// ---- registry and lifecycle ----
		internal static void Register(GameObject go)
		{
			if (buildingAssets) { go.isAsset = true; return; }
			objects.Add(go);
		}

		static void BeginBuild() { building++; }
		static void EndBuild()
		{
			if (--building > 0) return;
			var list = collector; collector = new List<Component>();
			foreach (var go in list.Select(c => c.gameObjectRef).Distinct().ToList())
				if (go.activeInHierarchy) WakeObject(go, list);
		}
		static void WakeObject(GameObject go, List<Component> only)
		{
			foreach (var c in go.components.ToArray())
			{
				if (c.destroyed || (only != null && !only.Contains(c)) || !go.activeInHierarchy) continue;
				if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
				if (c is Behaviour b && b.enabledValue && !c.onEnabled && !c.destroyed && go.activeInHierarchy) { c.onEnabled = true; Send(c, "OnEnable"); }
			}
		}

		internal static Component AddComponent(GameObject go, Type t)
		{
			Component c;
			if (t == typeof(Transform)) return go._transform;
			if (typeof(RectTransform).IsAssignableFrom(t) && !(go._transform is RectTransform))
			{
				var old = go._transform; var rt = new RectTransform();
				rt.gameObjectRef = go; rt.localPos = old.localPos; rt.localRot = old.localRot; rt.localScl = old.localScl;
				rt.parentRef = old.parentRef; rt.children = old.children;
				foreach (var ch in rt.children) ch.parentRef = rt;
				if (old.parentRef != null) old.parentRef.children[old.parentRef.children.IndexOf(old)] = rt;
				go.components[go.components.IndexOf(old)] = rt; go._transform = rt;
				return rt;
			}
			c = (Component)Activator.CreateInstance(t, true);
			c.gameObjectRef = go;
			ApplyDefaults(c);
			go.components.Add(c);
			if (go.isAsset) return c;
			live.Add(c);
			if (building > 0) collector.Add(c);
			else if (go.activeInHierarchy) WakeObject(go, new List<Component> { c });
			return c;
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfValue == value) return;
			bool was = go.activeInHierarchy;
			go.activeSelfValue = value;
			ActiveChanged(go, was);
		}
		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (go.isAsset || go.destroyed) return;
			bool now = go.activeInHierarchy;
			if (was == now) return;
			foreach (var g in Hierarchy(go))
			{
				if (g.destroyed || (g != go && !g.activeSelfValue)) continue;
				if (!IsUnder(g, go)) continue;
				if (now)
				{
					if (building > 0) { foreach (var c in g.components) if (!c.awoken && !collector.Contains(c)) collector.Add(c); continue; }
					WakeObject(g, null);
				}
				else
				{
					foreach (var c in g.components.ToArray())
						if (c.onEnabled) { c.onEnabled = false; Send(c, "OnDisable"); }
					coroutines.RemoveAll(co => co.owner.gameObjectRef == g);
				}
			}
		}
		static bool IsUnder(GameObject g, GameObject top)
		{
			for (var t = g._transform; t != null && t.gameObjectRef != top; t = t.parentRef) if (!t.gameObjectRef.activeSelfValue) return false;
			return true;
		}
		static IEnumerable<GameObject> Hierarchy(GameObject go)
		{
			yield return go;
			foreach (var ch in go._transform.children.ToArray())
				foreach (var g in Hierarchy(ch.gameObjectRef)) yield return g;
		}

		internal static void EnabledChanged(Behaviour b)
		{
			var go = b.gameObjectRef;
			if (go == null || go.isAsset || b.destroyed || !b.awoken || !go.activeInHierarchy) return;
			if (b.enabledValue && !b.onEnabled) { b.onEnabled = true; Send(b, "OnEnable"); }
			else if (!b.enabledValue && b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
		}

		static void RunStarts()
		{
			foreach (var c in live.ToArray())
				if (!c.started && c.awoken && !c.destroyed && c is Behaviour b && b.enabledValue && c.gameObjectRef.activeInHierarchy)
				{
					c.started = true;
					Send(c, "Start");
				}
		}

		static void Broadcast(string message)
		{
			foreach (var c in live.ToArray())
				if (c.started && !c.destroyed && c is Behaviour b && b.enabledValue && c.gameObjectRef.activeInHierarchy)
					Send(c, message);
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObjectRef;
			// Passing a child marks the root of its hierarchy to survive scene loads. Unity
			// instead only warns for a GameObject that is not a root, or a component on one, and
			// keeps nothing.
			if (go != null) go._transform.root.gameObjectRef.dontDestroy = true;
		}

		public static IEnumerable<Object> FindObjects(Type t)
		{
			if (t == typeof(GameObject)) return objects.Where(g => g.activeInHierarchy).Cast<Object>().ToList();
			return live.Where(c => !c.destroyed && t.IsInstanceOfType(c) && c.gameObjectRef.activeInHierarchy).Cast<Object>().ToList();
		}

		// ---- destroy ----
		internal static void Destroy(Object obj, float t)
		{
			if (obj is null || obj.destroyed) return;
			if (t > 0f) timedDestroy.Add((obj, Time.time + t));
			else if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				bool wasActive = go.activeInHierarchy;
				foreach (var ch in go._transform.children.ToArray()) DestroyNow(ch.gameObjectRef);
				foreach (var c in go.components.ToArray()) KillComponent(c, wasActive);
				go._transform.parentRef?.children.Remove(go._transform);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform destroys its whole GameObject here, unlike Unity, which
				// refuses to destroy a Transform and logs an error.
				if (c is Transform) { DestroyNow(c.gameObjectRef); return; }
				KillComponent(c, c.gameObjectRef.activeInHierarchy);
				c.gameObjectRef.components.Remove(c);
			}
			else obj.destroyed = true;
		}
		static void KillComponent(Component c, bool active)
		{
			if (c.onEnabled) { c.onEnabled = false; Send(c, "OnDisable"); }
			if (c.awoken) Send(c, "OnDestroy");
			c.destroyed = true;
			live.Remove(c);
			invokes.RemoveAll(i => i.mb == c);
			coroutines.RemoveAll(co => co.owner == c);
		}

		// ---- messages ----
		public static MethodInfo FindMethod(Type t, string name, int args)
		{
			if (methodCache.TryGetValue((t, name + args), out var m)) return m;
			m = null;
			for (var ty = t; ty != null && ty != typeof(Object) && m == null; ty = ty.BaseType)
			{
				var ms = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1).ToList();
				if (ms.Count > 0) m = ms.FirstOrDefault(x => x.GetParameters().Length == args) ?? ms[0];
			}
			methodCache[(t, name + args)] = m;
			return m;
		}
		internal static void Send(Component c, string message, object arg = null)
		{
			var m = FindMethod(c.GetType(), message, arg == null ? 0 : 1);
			if (m == null) return;
			var ret = Call(c, m, arg);
			if (ret is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
		}
		internal static bool CallMethod(Component c, string name, object arg)
		{
			var m = FindMethod(c.GetType(), name, arg == null ? 0 : 1);
			if (m == null) return false;
			var ret = Call(c, m, arg);
			if (ret is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			return true;
		}
		/// <summary>Sends a message with an argument to every component of a GameObject (trigger and collision callbacks).</summary>
		public static void SendToObject(GameObject go, string message, object arg)
		{
			if (go == null || go.destroyed || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed && mb.enabledValue | message.StartsWith("OnCollision") | message.StartsWith("OnTrigger")) Send(c, message, arg);
		}
		static object Call(Component c, MethodInfo m, object arg)
		{
			try
			{
				var ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { ConvertArg(arg, ps[0].ParameterType) };
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException ex)
			{
				var inner = ex.InnerException ?? ex;
				Debug.Log(inner.GetType().Name + ": " + inner.Message + " in " + c.GetType().Name + "." + m.Name + "\n" + FirstFrames(inner));
				return null;
			}
		}
		static object ConvertArg(object arg, Type t)
		{
			if (arg == null || t.IsInstanceOfType(arg)) return arg;
			try { return Convert.ChangeType(arg, t); } catch { return arg; }
		}
		static string FirstFrames(Exception e) => string.Join("\n", (e.StackTrace ?? "").Split('\n').Take(3));

		// ---- invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate) => invokes.Add(new InvokeEntry { mb = mb, method = method, at = Time.time + time, rate = rate });
		internal static void CancelInvoke(MonoBehaviour mb, string method) => invokes.RemoveAll(i => i.mb == mb && (method == null || i.method == method));
		internal static bool IsInvoking(MonoBehaviour mb, string method) => invokes.Any(i => i.mb == mb && (method == null || i.method == method));
		static void RunInvokes()
		{
			foreach (var i in invokes.Where(i => i.at <= Time.time + 1e-6f).OrderBy(i => i.at).ToList())
			{
				if (!invokes.Contains(i)) continue;
				if (i.mb.destroyed) { invokes.Remove(i); continue; }
				if (i.rate > 0f) i.at += i.rate; else invokes.Remove(i);
				if (!CallMethod(i.mb, i.method, null)) Debug.Log("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.gameObjectRef == null || !owner.gameObjectRef.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, root = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Coroutine co, IEnumerator routine)
		{
			foreach (var c in coroutines.Where(c => c.owner == owner && (co == null || c == co) && (routine == null || c.root == routine)).ToList())
			{ c.done = true; coroutines.Remove(c); }
		}
		static void Step(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.Log(ex.GetType().Name + ": " + ex.Message + " in coroutine of " + co.owner.GetType().Name + "\n" + FirstFrames(ex)); more = false; co.stack.Clear(); break; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				var cur = top.Current;
				if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitingOn = cur;
				switch (cur)
				{
					case WaitForSeconds w: waits[co] = (0, Time.time + w.seconds, false, false); break;
					case WaitForSecondsRealtime r: waits[co] = (0, Time.realtimeSinceStartup + r.seconds, true, false); break;
					case WaitForEndOfFrame _: waits[co] = (frameCount, 0f, false, true); break;
					default: waits[co] = (frameCount + 1, 0f, false, false); break;
				}
				return;
			}
			co.done = true;
			coroutines.Remove(co);
			waits.Remove(co);
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToList())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if (co.owner.destroyed || !co.owner.gameObjectRef.activeInHierarchy) { coroutines.Remove(co); continue; }
				if (!waits.TryGetValue(co, out var w)) continue;
				if (w.endOfFrame != endOfFrame) continue;
				bool ready = co.waitingOn switch
				{
					WaitForSeconds _ => Time.time >= w.time - 1e-6f,
					WaitForSecondsRealtime _ => Time.realtimeSinceStartup >= w.time - 1e-6f,
					AsyncOperation op => op.isDone,
					Coroutine other => other.done,
					_ => frameCount >= w.frame,
				};
				if (ready) Step(co);
			}
		}

		// ---- instantiate ----
		internal static Object Instantiate(Object original, Vector3? pos, Quaternion? rot, Transform parent)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObjectRef;
			if (srcGo == null)
			{
				// An object that is neither a GameObject nor a component gets a shallow
				// member-by-member copy with a new instanceId. Its lists and arrays stay shared
				// with the original, unlike Unity, which copies the serialized data.
				var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.instanceId = new Object().instanceId;
				return copy;
			}
			BeginBuild();
			var map = new Dictionary<object, object>();
			GameObject clone;
			try
			{
				clone = CloneObject(srcGo, map, parent);
				clone.name = srcGo.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
				if (pos.HasValue) clone._transform.position = pos.Value;
				if (rot.HasValue) clone._transform.rotation = rot.Value;
			}
			finally { EndBuild(); }
			return original is GameObject ? clone : (Object)map[original];
		}
		static GameObject CloneObject(GameObject src, Dictionary<object, object> map, Transform parent)
		{
			var go = new GameObject(src.name, false) { layer = src.layer, tag = src.tag };
			go.activeSelfValue = src.activeSelfValue;
			Register(go);
			map[src] = go;
			if (src._transform is RectTransform srt)
			{
				AddComponent(go, typeof(RectTransform));
				var rt = (RectTransform)go._transform;
				rt.anchoredPosition = srt.anchoredPosition; rt.sizeDelta = srt.sizeDelta;
			}
			var t = go._transform; t.localPos = src._transform.localPos; t.localRot = src._transform.localRot; t.localScl = src._transform.localScl;
			map[src._transform] = t;
			if (parent != null) { t.parentRef = parent; parent.children.Add(t); }
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObjectRef = go;
				go.components.Add(nc);
				if (!go.isAsset) { live.Add(nc); collector.Add(nc); }
				map[c] = nc;
			}
			foreach (var ch in src._transform.children) CloneObject(ch.gameObjectRef, map, t);
			return go;
		}

		static bool IsEngineType(Type t) => t.Assembly == typeof(Engine).Assembly;
		static IEnumerable<FieldInfo> SerializedFields(Type t, bool all)
		{
			for (var ty = t; ty != null && ty != typeof(Object) && ty != typeof(object); ty = ty.BaseType)
				foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly && !all) continue;
					if (all || IsEngineType(ty) || f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
				}
		}
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).enabledValue = sb.enabledValue;
			foreach (var f in SerializedFields(src.GetType(), false))
			{
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				var v = CloneValue(f.GetValue(src), map, IsEngineType(f.DeclaringType), 0, out bool ok);
				if (ok) f.SetValue(dst, v);
			}
		}
		static object CloneValue(object v, Dictionary<object, object> map, bool engine, int depth, out bool ok)
		{
			ok = true;
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Delegate) { ok = false; return null; }
			if (depth > 8) { ok = false; return null; }
			if (v is Array a)
			{
				var et = t.GetElementType();
				var na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map, engine, depth + 1, out _), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				if (typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0])) return nl;
				foreach (var e in (IList)v) nl.Add(CloneValue(e, map, engine, depth + 1, out _));
				return nl;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !t.Namespace?.StartsWith("System") == true || t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace == null)
			{
				if (map.TryGetValue(v, out var done)) return done;
				object n;
				try { n = Activator.CreateInstance(t, true); } catch { n = RuntimeHelpers.GetUninitializedObject(t); }
				map[v] = n;
				foreach (var f in SerializedFields(t, true))
				{
					var fv = CloneValue(f.GetValue(v), map, engine, depth + 1, out bool fok);
					if (fok) f.SetValue(n, fv);
				}
				return n;
			}
			if (engine) return v;
			ok = false;
			return null;
		}

		// ---- serialization defaults of a new component ----
		static void ApplyDefaults(object o, int depth = 0)
		{
			if (depth > 6) return;
			foreach (var f in SerializedFields(o.GetType(), depth > 0))
			{
				if (f.GetValue(o) != null || f.IsInitOnly) continue;
				var ft = f.FieldType;
				if (ft == typeof(string)) f.SetValue(o, "");
				else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
				else if (!ft.IsValueType && !ft.IsAbstract && !ft.IsInterface && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
					&& ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					&& (ft.Namespace == null || !ft.Namespace.StartsWith("System")))
				{
					var n = Activator.CreateInstance(ft, true);
					f.SetValue(o, n);
					ApplyDefaults(n, depth + 1);
				}
			}
		}
	}
}
