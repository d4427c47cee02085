// Stand-in for Unity's UnityEvent and UnityAction (UnityEngine.Events): runtime listeners, invoked in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	/// <summary>A list of callbacks. Listeners added at run time are not copied by Instantiate, as in Unity.</summary>
	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> m_Calls = new List<UnityAction>();

		List<UnityAction> Calls => m_Calls ?? (m_Calls = new List<UnityAction>());
		public int listenerCount => Calls.Count;

		public void AddListener(UnityAction call) { if (call != null) Calls.Add(call); }
		public void RemoveListener(UnityAction call) => Calls.Remove(call);
		public void RemoveAllListeners() => Calls.Clear();
		public void Invoke()
		{
			foreach (var c in Calls.ToArray()) c();
		}
	}

	/// <summary>A list of callbacks taking one argument.</summary>
	[Serializable]
	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

		List<UnityAction<T0>> Calls => m_Calls ?? (m_Calls = new List<UnityAction<T0>>());
		public int listenerCount => Calls.Count;

		public void AddListener(UnityAction<T0> call) { if (call != null) Calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) => Calls.Remove(call);
		public void RemoveAllListeners() => Calls.Clear();
		public void Invoke(T0 arg0)
		{
			foreach (var c in Calls.ToArray()) c(arg0);
		}
	}
}
