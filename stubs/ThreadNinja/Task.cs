// Stand-in for Thread Ninja (CielaSpike): coroutines said to run on a background thread; here they run on the main loop, and the jumps between threads are plain yields.
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
	public enum TaskState
	{
		Init, Running, Done, Cancelled, Error
	}

	public static class Ninja
	{
		/// <summary>Yielded to go on on the main thread (it always does here).</summary>
		public static readonly object JumpToUnity = new object();
		/// <summary>Yielded to go on on a background thread (the main loop here).</summary>
		public static readonly object JumpBack = new object();
	}

	public class Task : IEnumerator
	{
		readonly IEnumerator routine;
		public TaskState State { get; private set; }
		public System.Exception Exception { get; private set; }

		internal Task(IEnumerator routine)
		{
			this.routine = routine;
			State = TaskState.Init;
		}

		public object Current { get { return null; } }

		/// <summary>Whether the task is still running (the routine is stepped by its own coroutine).</summary>
		public bool MoveNext()
		{
			return State == TaskState.Init || State == TaskState.Running;
		}

		public void Reset()
		{
		}

		public void Cancel()
		{
			if (MoveNext())
				State = TaskState.Cancelled;
		}

		/// <summary>A coroutine that ends when the task has ended.</summary>
		public IEnumerator Wait()
		{
			while (MoveNext())
				yield return null;
		}

		/// <summary>Steps the routine frame by frame; the jump markers go on at once, anything else is yielded to the engine.</summary>
		internal IEnumerator Run()
		{
			State = TaskState.Running;
			while (State == TaskState.Running)
			{
				bool more;
				try
				{
					more = routine.MoveNext();
				}
				catch (System.Exception e)
				{
					Exception = e;
					State = TaskState.Error;
					Debug.LogException(e);
					yield break;
				}
				if (!more)
				{
					State = TaskState.Done;
					yield break;
				}
				object current = routine.Current;
				if (current == Ninja.JumpToUnity || current == Ninja.JumpBack)
					continue;
				yield return current;
			}
		}
	}

	public static class ThreadNinjaMonoBehaviourExtensions
	{
		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine, out Task task)
		{
			task = new Task(routine);
			return behaviour.StartCoroutine(task.Run());
		}

		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
		{
			Task task;
			return StartCoroutineAsync(behaviour, routine, out task);
		}
	}
}
