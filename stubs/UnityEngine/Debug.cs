// Stand-in for UnityEngine.Debug: writes to the console (errors and exceptions to stderr).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly Logger s_Logger = new Logger();
		public static ILogger logger { get { return s_Logger; } }
		public static ILogger unityLogger { get { return s_Logger; } }
		/// <summary>
		/// Fixed at true here, whereas Unity reports false in a non-development player build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { s_Logger.Log(LogType.Log, message); }
		/// <summary>
		/// The context is ignored here, whereas Unity uses it to link the message to that object in
		/// the Editor console.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { s_Logger.Log(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { s_Logger.Log(LogType.Error, message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { s_Logger.Log(LogType.Exception, exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void LogAssertion(object message) { s_Logger.Log(LogType.Assert, message); }
		public static void Assert(bool condition) { if (!condition) LogAssertion("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogAssertion(message); }
		/// <summary>
		/// These and Break do nothing here, whereas in the Unity Editor they draw lines in the
		/// Scene view and pause play mode.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void Break() { }
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public interface ILogger
	{
		bool logEnabled { get; set; }
		LogType filterLogType { get; set; }
		void Log(LogType logType, object message);
		void Log(object message);
	}

	public class Logger : ILogger
	{
		public bool logEnabled { get; set; } = true;
		public LogType filterLogType { get; set; } = LogType.Log;

		// Exception is the most severe, then Error, Assert, Warning, Log
		static int Severity(LogType t)
		{
			switch (t)
			{
				case LogType.Exception: return 0;
				case LogType.Error: return 1;
				case LogType.Assert: return 2;
				case LogType.Warning: return 3;
				default: return 4;
			}
		}

		public void Log(object message) { Log(LogType.Log, message); }
		public void Log(LogType logType, object message)
		{
			Application.Report(logType, message);
			if (!logEnabled || Severity(logType) > Severity(filterLogType)) return;
			string text = message == null ? "Null" : message.ToString();
			if (logType == LogType.Log) Console.Out.WriteLine(text);
			else Console.Error.WriteLine(logType + ": " + text);
		}
	}
}
