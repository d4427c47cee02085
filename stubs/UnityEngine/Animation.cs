// Stand-in for Unity's animation types (Animator, Animation, AnimationState, AnimationCurve, Keyframe, WrapMode): state and registered clip events, no posing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

	/// <summary>
	/// Keeps the parameters the game sets (triggers, bools, floats, integers) and the state it plays. Nothing is
	/// animated; where the game relies on what a clip does, the host registers the clip's event with
	/// <see cref="AddClipEvent"/>: after SetTrigger(name), Play(name) or SetBool(name, true) the animator waits
	/// <c>delay</c> seconds of game time (scaled by <see cref="speed"/>, unscaled when updateMode is UnscaledTime)
	/// and then either sends the message <c>method</c> to its GameObject or, when an argument is given and no
	/// component has such a method, sets the public field of that name (an animation curve setting a value).
	/// Pending events are dropped when the animator is disabled or its object deactivated, as Unity rebinds it then.
	/// </summary>
	public class Animator : Behaviour
	{
		/// <summary>A clip event registered by the host: what starts it, how long after, and what it calls or sets.</summary>
		[Serializable]
		public class ClipEvent
		{
			public string triggerOrState;
			public float delay;
			public string method;
			public object arg;
		}

		sealed class Pending
		{
			public ClipEvent ev;
			public string key;
			public float left;
		}

		static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();

		public float speed = 1f;
		public AnimatorUpdateMode updateMode;
		public bool applyRootMotion;
		/// <summary>Clip events registered by the host; copied with the object on Instantiate.</summary>
		public List<ClipEvent> clipEvents = new List<ClipEvent>();

		[NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] Dictionary<string, int> ints = new Dictionary<string, int>();
		[NonSerialized] HashSet<string> setTriggers = new HashSet<string>();
		[NonSerialized] List<string> triggerHistory = new List<string>();
		[NonSerialized] List<Pending> pending = new List<Pending>();
		[NonSerialized] string state = "";
		[NonSerialized] float stateNormalizedTime;
		[NonSerialized] bool stopped;

		/// <summary>A stable hash of a name; the name is remembered so that hashes can be read back.</summary>
		public static int StringToHash(string name)
		{
			name = name ?? "";
			uint h = 2166136261u;
			foreach (char c in name) { h ^= c; h *= 16777619u; }
			int hash = unchecked((int)h);
			lock (hashNames) hashNames[hash] = name;
			return hash;
		}

		/// <summary>The name a hash was made from (null if StringToHash never saw it).</summary>
		public static string HashToName(int hash)
		{
			lock (hashNames) return hashNames.TryGetValue(hash, out var n) ? n : null;
		}

		static string Name(int hash) => HashToName(hash) ?? ("#" + hash);

		public bool isInitialized => true;
		public bool hasBoundPlayables => true;

		/// <summary>The state most recently started with Play ("" before any).</summary>
		public string currentState { get => state; set => state = value ?? ""; }
		/// <summary>The normalized time the current state was started at.</summary>
		public float currentStateNormalizedTime => stateNormalizedTime;
		/// <summary>Every trigger set, in order (history for the host's show command).</summary>
		public List<string> triggers => triggerHistory;
		/// <summary>The last trigger set (null if none).</summary>
		public string LastTrigger => triggerHistory.Count > 0 ? triggerHistory[triggerHistory.Count - 1] : null;
		/// <summary>Whether a trigger is set and not yet consumed (the animator's next Update consumes it, as a transition would; so does ResetTrigger).</summary>
		public bool IsTriggerSet(string name) => setTriggers.Contains(name);
		/// <summary>Whether Stop() was called and no Play since.</summary>
		public bool isStopped => stopped;
		/// <summary>Events waiting to fire: (trigger or state, method, seconds left).</summary>
		public IEnumerable<(string key, string method, float left)> PendingEvents
		{
			get { foreach (var p in pending) yield return (p.key, p.ev.method, p.left); }
		}
		/// <summary>All float parameters set so far.</summary>
		public IReadOnlyDictionary<string, float> floatParameters => floats;
		/// <summary>All bool parameters set so far.</summary>
		public IReadOnlyDictionary<string, bool> boolParameters => bools;
		/// <summary>All integer parameters set so far.</summary>
		public IReadOnlyDictionary<string, int> integerParameters => ints;

		/// <summary>
		/// Registers a clip event: whenever SetTrigger(triggerOrState), Play(triggerOrState) or
		/// SetBool(triggerOrState, true) happens, after <paramref name="delay"/> seconds the animator calls
		/// gameObject.SendMessage(method, arg), or sets the public field <paramref name="method"/> to arg when
		/// arg is given and no component has such a method.
		/// </summary>
		public void AddClipEvent(string triggerOrState, float delay, string method, object arg = null)
		{
			clipEvents.Add(new ClipEvent { triggerOrState = triggerOrState, delay = delay, method = method, arg = arg });
		}

		// ---- triggers ----
		public void SetTrigger(string name)
		{
			name = name ?? "";
			setTriggers.Add(name);
			triggerHistory.Add(name);
			Schedule(name, false);
		}
		public void SetTrigger(int id) => SetTrigger(Name(id));
		public void ResetTrigger(string name) => setTriggers.Remove(name ?? "");
		public void ResetTrigger(int id) => ResetTrigger(Name(id));

		// ---- bools ----
		public void SetBool(string name, bool value)
		{
			name = name ?? "";
			bools[name] = value;
			if (value) Schedule(name, true);
		}
		public void SetBool(int id, bool value) => SetBool(Name(id), value);
		public bool GetBool(string name) => bools.TryGetValue(name ?? "", out var b) ? b : setTriggers.Contains(name ?? "");
		public bool GetBool(int id) => GetBool(Name(id));

		// ---- floats ----
		public void SetFloat(string name, float value) => floats[name ?? ""] = value;
		public void SetFloat(int id, float value) => SetFloat(Name(id), value);
		/// <summary>Moves the parameter toward value, reaching it in about dampTime seconds.</summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime)
		{
			if (dampTime <= 0f) { SetFloat(name, value); return; }
			float cur = GetFloat(name);
			SetFloat(name, cur + (value - cur) * Mathf.Clamp01(deltaTime / dampTime));
		}
		public void SetFloat(int id, float value, float dampTime, float deltaTime) => SetFloat(Name(id), value, dampTime, deltaTime);
		public float GetFloat(string name) => floats.TryGetValue(name ?? "", out var f) ? f : 0f;
		public float GetFloat(int id) => GetFloat(Name(id));

		// ---- integers ----
		public void SetInteger(string name, int value) => ints[name ?? ""] = value;
		public void SetInteger(int id, int value) => SetInteger(Name(id), value);
		public int GetInteger(string name) => ints.TryGetValue(name ?? "", out var i) ? i : 0;
		public int GetInteger(int id) => GetInteger(Name(id));

		// ---- states ----
		/// <summary>Starts a state: it becomes currentState, and its clip events start over.</summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			stateName = stateName ?? "";
			state = stateName;
			stateNormalizedTime = normalizedTime;
			stopped = false;
			pending.RemoveAll(p => p.key == stateName);
			Schedule(stateName, false);
		}
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) => Play(Name(stateNameHash), layer, normalizedTime);

		/// <summary>Stops the animator: pending clip events are dropped until the next Play.</summary>
		public void Stop()
		{
			stopped = true;
			pending.Clear();
		}

		public void Rebind()
		{
			floats.Clear(); bools.Clear(); ints.Clear(); setTriggers.Clear(); pending.Clear();
			state = ""; stopped = false;
		}

		void Schedule(string key, bool skipIfPending)
		{
			if (stopped || !isActiveAndEnabled) return;
			foreach (var ev in clipEvents)
			{
				if (ev == null || ev.triggerOrState != key) continue;
				if (skipIfPending && pending.Exists(p => p.ev == ev)) continue;
				pending.Add(new Pending { ev = ev, key = key, left = ev.delay });
			}
		}

		void OnDisable()
		{
			pending.Clear();
			setTriggers.Clear();
		}

		void Update()
		{
			// A trigger set before this frame's update is taken by a transition now.
			setTriggers.Clear();
			if (pending.Count == 0) return;
			float dt = (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
			if (dt < 0f) dt = 0f;
			foreach (var p in pending.ToArray())
			{
				if (!pending.Contains(p)) continue;
				p.left -= dt;
				if (p.left > 0f) continue;
				pending.Remove(p);
				Fire(p.ev);
				if (!isActiveAndEnabled || destroyed) break;
			}
		}

		void Fire(ClipEvent ev)
		{
			var go = gameObject;
			if (go == null || string.IsNullOrEmpty(ev.method)) return;
			if (ev.arg == null || HasMethod(go, ev.method)) { go.SendMessage(ev.method, ev.arg); return; }
			foreach (var c in go.GetComponents<Component>())
			{
				var f = c.GetType().GetField(ev.method, BindingFlags.Instance | BindingFlags.Public);
				if (f == null || f.IsInitOnly) continue;
				var v = Convert(ev.arg, f.FieldType, out bool ok);
				if (ok) f.SetValue(c, v);
			}
		}

		static bool HasMethod(GameObject go, string method)
		{
			foreach (var c in go.GetComponents<MonoBehaviour>())
				for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == method) return true;
			return false;
		}

		static object Convert(object value, Type t, out bool ok)
		{
			ok = true;
			if (value == null) { ok = !t.IsValueType; return null; }
			if (t.IsInstanceOfType(value)) return value;
			try
			{
				if (t == typeof(bool) && value is IConvertible) return System.Convert.ToDouble(value) != 0.0;
				if (t.IsEnum) return Enum.ToObject(t, System.Convert.ToInt32(value));
				return System.Convert.ChangeType(value, t);
			}
			catch { ok = false; return null; }
		}
	}

	/// <summary>The playing state of one clip in a legacy Animation.</summary>
	public class AnimationState
	{
		public string name = "";
		/// <summary>Clip length in seconds (1 unless the host sets it).</summary>
		public float length = 1f;
		public float time;
		public float speed = 1f;
		public float weight = 1f;
		public bool enabled;
		public WrapMode wrapMode = WrapMode.Default;

		public float normalizedTime
		{
			get => length > 0f ? time / length : 0f;
			set => time = value * length;
		}
	}

	/// <summary>
	/// The legacy Animation component: Play(name) starts a clip's state, which runs for its length (unless it
	/// loops) and then stops; nothing is posed.
	/// </summary>
	public class Animation : Behaviour
	{
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] AnimationState playingState;
		/// <summary>The last clip name passed to Play (for reading back).</summary>
		[NonSerialized] public string lastPlayed;
		/// <summary>How many times Sample() was called.</summary>
		[NonSerialized] public int sampleCount;

		public AnimationState this[string name]
		{
			get
			{
				name = name ?? "";
				if (!states.TryGetValue(name, out var s)) { s = new AnimationState { name = name }; states[name] = s; }
				return s;
			}
		}

		public bool isPlaying => playingState != null && playingState.enabled;
		public bool IsPlaying(string name) => playingState != null && playingState.enabled && playingState.name == name;

		public bool Play() => lastPlayed != null && Play(lastPlayed);
		public bool Play(string animation)
		{
			var s = this[animation];
			if (playingState != null && playingState != s) playingState.enabled = false;
			s.time = 0f;
			s.enabled = true;
			playingState = s;
			lastPlayed = s.name;
			return true;
		}

		public void Stop()
		{
			if (playingState != null) { playingState.enabled = false; playingState.time = 0f; }
			playingState = null;
		}
		public void Stop(string name)
		{
			if (playingState != null && playingState.name == name) Stop();
		}

		public void Sample() { sampleCount++; }

		void OnDisable() => Stop();

		void Update()
		{
			var s = playingState;
			if (s == null || !s.enabled) return;
			s.time += Time.deltaTime * s.speed;
			var mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
			if (s.time < s.length || mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return;
			Stop();
		}
	}

	/// <summary>A point of an AnimationCurve.</summary>
	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	/// <summary>
	/// A curve through keyframes. Evaluate interpolates linearly between neighbouring keys (tangents are kept
	/// but not used) and holds the first/last value outside them (Loop and PingPong wrap instead); an empty
	/// curve evaluates to 0.
	/// </summary>
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] m_Keys = new Keyframe[0];
		public WrapMode preWrapMode = WrapMode.ClampForever;
		public WrapMode postWrapMode = WrapMode.ClampForever;

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get => (Keyframe[])(m_Keys ?? new Keyframe[0]).Clone();
			set
			{
				var k = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
				m_Keys = k;
			}
		}
		public int length => m_Keys?.Length ?? 0;
		public Keyframe this[int index] => m_Keys[index];

		public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
		public int AddKey(Keyframe key)
		{
			var list = new List<Keyframe>(m_Keys ?? new Keyframe[0]);
			if (list.Exists(k => k.time == key.time)) return -1;
			list.Add(key);
			list.Sort((a, b) => a.time.CompareTo(b.time));
			m_Keys = list.ToArray();
			return list.IndexOf(key);
		}
		public void RemoveKey(int index)
		{
			var list = new List<Keyframe>(m_Keys);
			list.RemoveAt(index);
			m_Keys = list.ToArray();
		}

		public float Evaluate(float time)
		{
			var k = m_Keys;
			if (k == null || k.Length == 0) return 0f;
			if (k.Length == 1) return k[0].value;
			float start = k[0].time, end = k[k.Length - 1].time, span = end - start;
			if (span > 0f)
			{
				if (time < start) time = Wrap(time, start, span, preWrapMode);
				else if (time > end) time = Wrap(time, start, span, postWrapMode);
			}
			if (time <= start) return k[0].value;
			if (time >= end) return k[k.Length - 1].value;
			for (int i = 1; i < k.Length; i++)
			{
				if (time > k[i].time) continue;
				float t0 = k[i - 1].time, t1 = k[i].time;
				if (t1 <= t0) return k[i].value;
				return k[i - 1].value + (k[i].value - k[i - 1].value) * ((time - t0) / (t1 - t0));
			}
			return k[k.Length - 1].value;
		}

		static float Wrap(float time, float start, float span, WrapMode mode)
		{
			float rel = time - start;
			if (mode == WrapMode.Loop) return start + (rel - (float)Math.Floor(rel / span) * span);
			if (mode == WrapMode.PingPong)
			{
				float p = rel - (float)Math.Floor(rel / (2f * span)) * 2f * span;
				return start + (p <= span ? p : 2f * span - p);
			}
			return time;
		}

		public static AnimationCurve Constant(float timeStart, float timeEnd, float value) => Linear(timeStart, value, timeEnd, value);
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}
		/// <summary>Unity eases between the two keys; this stand-in interpolates linearly.</summary>
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
			=> new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
	}
}
