// Stand-in for the Unity engine's GameObject, Component, Behaviour and MonoBehaviour (messages, Invoke, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's GameObject and component classes: each object keeps a component list that
	/// starts with its Transform, component queries skip destroyed components, and creation,
	/// activation, enabling, messages, Invoke and coroutines are passed to Engine.
	/// </summary>
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal Transform _transform;
		internal bool activeSelfValue = true;
		[NonSerialized] internal bool isAsset, dontDestroy;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool register)
		{
			this.name = name;
			_transform = new Transform();
			_transform.gameObjectRef = this;
			components.Add(_transform);
			if (register) Engine.Register(this);
		}

		public Transform transform => _transform;
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => !destroyed && activeSelfValue && (_transform.parentRef == null || _transform.parentRef.gameObjectRef.activeInHierarchy);
		public void SetActive(bool value) => Engine.SetActive(this, value);
		/// <summary>
		/// A tag that is not defined simply compares false in this stub, unlike Unity, which
		/// reports an error.
		/// </summary>
		public bool CompareTag(string t) => tag == t;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t) => Engine.AddComponent(this, t);

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) return;
			foreach (var c in go.components) if (!c.destroyed && c is T t) list.Add(t);
			foreach (var ch in go._transform.children.ToArray()) Collect(ch.gameObjectRef, list, includeInactive);
		}
		public T GetComponentInParent<T>()
		{
			for (var tr = _transform; tr != null; tr = tr.parentRef)
			{
				if (!tr.gameObjectRef.activeInHierarchy) continue;
				var c = tr.gameObjectRef.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool any = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) any |= Engine.CallMethod(c, methodName, value);
			// A missing receiver is written with Debug.Log here, while Unity logs it as an error.
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object value = null)
		{
			// Nothing is reported when no behaviour has the method, unlike Unity, whose default
			// RequireReceiver option reports a missing receiver.
			foreach (var mb in GetComponentsInChildren<MonoBehaviour>()) Engine.CallMethod(mb, methodName, value);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectRef;
		[NonSerialized] internal bool awoken, started, onEnabled;
		public GameObject gameObject => gameObjectRef;
		public Transform transform => gameObjectRef?._transform;
		public override string name { get => gameObjectRef?.name ?? ""; set { if (gameObjectRef != null) gameObjectRef.name = value; } }
		public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }
		public bool CompareTag(string t) => gameObjectRef.tag == t;
		public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
		public Component GetComponent(Type t) => gameObjectRef.GetComponent(t);
		public T[] GetComponents<T>() => gameObjectRef.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObjectRef.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => gameObjectRef.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => gameObjectRef.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectRef.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => gameObjectRef.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null) => gameObjectRef.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		public bool enabled
		{
			get => enabledValue;
			set { if (enabledValue == value) return; enabledValue = value; Engine.EnabledChanged(this); }
		}
		public bool isActiveAndEnabled => enabledValue && gameObjectRef != null && gameObjectRef.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
		public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
		public bool IsInvoking() => Engine.IsInvoking(this, null);
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName) => Engine.StartCoroutine(this, (IEnumerator)Engine.FindMethod(GetType(), methodName, 0).Invoke(this, null));
		public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, routine, null);
		public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, null, routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null, null);
		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal IEnumerator root;
		internal object waitingOn;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress jumps from 0 to 1 in this stub, while Unity reports fractional progress during
		/// loading.
		/// </summary>
		public float progress => isDone ? 1f : 0f;
		public bool allowSceneActivation = true;
	}
}
