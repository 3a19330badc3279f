// Stand-in for the player's coroutine and Invoke scheduling.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scheduler
	{
		internal enum Phase { Update, FixedUpdate, EndOfFrame }

		static readonly List<Coroutine> s_Running = new List<Coroutine>();
		static readonly List<Invocation> s_Invokes = new List<Invocation>();

		class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public float at;
			public float repeat;
		}

		internal static void Reset() { s_Running.Clear(); s_Invokes.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = name };
			s_Running.Add(c);
			Step(c);
			return c;
		}

		// runs the coroutine up to its next yield and records what it waits for
		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || c.stopped) { Finish(c); return; }
			object y = c.routine.Current;
			c.wait = y;
			c.waitUntil = 0f;
			c.frame = Time.frameCount;
			if (y is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
			else if (y is WaitForSecondsRealtime) c.waitUntil = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)y).m_Seconds;
			else if (y is IEnumerator && !(y is CustomYieldInstruction))
			{
				Coroutine nested = Start(c.owner, (IEnumerator)y, null);
				c.wait = nested;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			s_Running.Remove(c);
		}

		static bool Ready(Coroutine c, Phase phase)
		{
			object y = c.wait;
			if (y is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
			if (y is WaitForFixedUpdate) return phase == Phase.FixedUpdate && c.frame < Time.frameCount;
			if (phase != Phase.Update) return false;
			if (y is WaitForSeconds) return Time.time >= c.waitUntil;
			if (y is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= c.waitUntil;
			if (y is Coroutine) return ((Coroutine)y).done;
			if (y is CustomYieldInstruction) return !((CustomYieldInstruction)y).keepWaiting;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			return c.frame < Time.frameCount;
		}

		internal static void Resume(Phase phase)
		{
			foreach (Coroutine c in s_Running.ToArray())
			{
				if (c.done || c.stopped) continue;
				// Only a destroyed owner ends its coroutines here. Unity also stops them when the
				// owner's GameObject is deactivated, which this loop never checks.
				if (c.owner.m_Destroyed) { Finish(c); continue; }
				if (Ready(c, phase)) Step(c);
			}
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in s_Running.Where(c => c.owner == owner && c.routine == routine).ToList()) { c.stopped = true; Finish(c); }
		}
		internal static void Stop(MonoBehaviour owner, Coroutine routine)
		{
			if (routine == null || routine.owner != owner) return;
			routine.stopped = true;
			Finish(routine);
		}
		internal static void Stop(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in s_Running.Where(c => c.owner == owner && c.methodName == name).ToList()) { c.stopped = true; Finish(c); }
		}
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Running.Where(c => c.owner == owner).ToList()) { c.stopped = true; Finish(c); }
		}

		// ---- Invoke ----

		internal static void Invoke(MonoBehaviour owner, string name, float delay, float repeat)
		{
			if (Engine.FindMethod(owner.GetType(), name, null, false) == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			s_Invokes.Add(new Invocation { owner = owner, name = name, at = Time.time + Math.Max(0f, delay), repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			s_Invokes.RemoveAll(i => i.owner == owner && (name == null || i.name == name));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return s_Invokes.Any(i => i.owner == owner && (name == null || i.name == name));
		}

		internal static void RunInvokes()
		{
			float now = Time.time;
			foreach (Invocation i in s_Invokes.Where(i => i.at <= now).OrderBy(i => i.at).ToList())
			{
				if (!s_Invokes.Contains(i)) continue;
				if (i.owner.m_Destroyed) { s_Invokes.Remove(i); continue; }
				if (i.repeat > 0f) i.at += i.repeat;
				else s_Invokes.Remove(i);
				Engine.Message(i.owner, i.name);
			}
		}
	}
}
