/*
 * Normalizes a path by replacing every backslash with a forward slash.
 */
namespace Ixverix.Engine
{
	public class TnFileUtil
	{
		public static string UnifyFilePath( string filePath )
		{
			return filePath.Replace( '\\' , '/' );
		}
	}
}
