// Stand-in for UnityEngine.Events.UnityEventBase / UnityEvent / UnityEvent<T0> (Unity 5): runtime listeners, and the
// Inspector's calls of a UnityEvent (an object's method by name), which Instantiate points at the copy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		readonly List<Delegate> listeners = new List<Delegate>();

		[Serializable]
		class PersistentCall
		{
			public Object target;
			public string methodName;
		}

		[SerializeField]
		List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		// what the Inspector sets (the editor's UnityEventTools.AddVoidPersistentListener): here, the start's prefab table
		public void AddPersistentListener(Object target, string methodName)
		{
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		}

		// the Inspector's calls run before the runtime listeners
		protected void InvokePersistent()
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				if (call.target == null)
					continue;
				MethodInfo m = call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (m == null)
					continue;
				try
				{
					m.Invoke(call.target, null);
				}
				catch (TargetInvocationException e)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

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
			InvokePersistent();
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
