// Stand-in for the channel SDK's ST gate (com.pelsalio.starutil). The code only shows that zone login stops
// when T("bf") is true; what the SDK checks is not visible, so this stand-in reports nothing set.
namespace com.pelsalio.starutil
{
	public static class ST
	{
		public static bool T(string key)
		{
			return false;
		}
	}
}
