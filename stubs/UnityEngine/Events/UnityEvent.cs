// Stand-in for UnityEngine.Events.UnityEventBase / UnityEvent / UnityEvent<T0> (Unity 5): runtime listeners only.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		readonly List<Delegate> listeners = new List<Delegate>();

		protected void AddCall(Delegate call)
		{
			if (call != null)
				listeners.Add(call);
		}

		protected void RemoveCall(Delegate call)
		{
			int i = listeners.IndexOf(call);
			if (i >= 0)
				listeners.RemoveAt(i);
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

		// A copy, so a listener may add or remove listeners while the event fires.
		protected Delegate[] Calls()
		{
			return listeners.ToArray();
		}

		public int GetListenerCount()
		{
			return listeners.Count;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }

		public void Invoke()
		{
			foreach (var d in Calls())
				((UnityAction)d)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

		public void Invoke(T0 arg0)
		{
			foreach (var d in Calls())
				((UnityAction<T0>)d)(arg0);
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (var d in Calls())
				((UnityAction<T0, T1>)d)(arg0, arg1);
		}
	}
}
