/*
 * Declares an empty class whose parameterless constructor does nothing.
 */
namespace Ixverix.Engine
{
	public class TnColorMode
	{
		public TnColorMode()
		{
		}
	}
}
