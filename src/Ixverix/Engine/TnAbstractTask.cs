namespace Ixverix.Engine
{
	/// <summary>
	/// A task whose begin, progress and end TnTaskNotifier announces.
	/// </summary>
	public abstract class TnAbstractTask
	{
	}
}
