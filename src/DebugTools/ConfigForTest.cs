/*
 * Fixed uid, host, port and flag constants for local testing.
 */
namespace DebugTools {
	public class ConfigForTest {
		public const string UID = "1021";
		public const string HOST = "127.0.0.1";
		public const int PORT = 8001;
		public const bool IS_SECRET = true;
	}
}
