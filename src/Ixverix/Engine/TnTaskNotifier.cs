/*
 * Relays task lifecycle moments through three static events. Callers invoke the Notify method for
 * begin, progress or finish, which forwards the task to all current subscribers and does nothing
 * when none are attached.
 */
using System;

namespace Ixverix.Engine
{
	public static class TnTaskNotifier
	{
		public static event Action<TnAbstractTask> onTaskBegin;
		public static event Action<TnAbstractTask> onTaskProcess;
		public static event Action<TnAbstractTask> onTaskFinish;

		public static void NotifyTaskBegin( TnAbstractTask task )
		{
			if (onTaskBegin != null)
				onTaskBegin( task );
		}

		public static void NotifyTaskProcess( TnAbstractTask task )
		{
			if (onTaskProcess != null)
				onTaskProcess( task );
		}

		public static void NotifyTaskFinish( TnAbstractTask task )
		{
			if (onTaskFinish != null)
				onTaskFinish( task );
		}
	}
}
