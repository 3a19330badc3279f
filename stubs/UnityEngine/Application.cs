// Stand-in for UnityEngine.Application. persistentDataPath comes from UNITY_PERSISTENT_DATA_PATH (default: a folder under the temp dir).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static string s_Persistent;

		public static string persistentDataPath
		{
			get
			{
				if (s_Persistent == null)
				{
					string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "unity-player");
					Directory.CreateDirectory(p);
					s_Persistent = p;
				}
				return s_Persistent;
			}
		}

		public static string version
		{
			get { return Environment.GetEnvironmentVariable("UNITY_APP_VERSION") ?? "1.0"; }
		}

		public static int targetFrameRate { get; set; } = -1;
		public static bool isPlaying { get { return true; } }
		internal static bool s_Quit;

		public static void Quit()
		{
			if (s_Quit) return;
			s_Quit = true;
			foreach (MonoBehaviour mb in Engine.s_Behaviours.ToArray())
				if (!mb.m_Destroyed) Engine.Message(mb, "OnApplicationQuit");
		}

		// there is no browser here: the page is kept as the one it was asked to open
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); Player.OpenedURLs.Add(url); }

		// nothing is drawn: there is no picture to save
		public static void CaptureScreenshot(string filename) { Debug.Log("CaptureScreenshot: " + filename); }

		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
		public static string loadedLevelName { get { return SceneManagement.SceneManager.s_Active; } }

		internal static void Report(LogType type, object message)
		{
			if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
				lock (Player.Errors) Player.Errors.Add(message == null ? "Null" : message.ToString());
		}
	}
}
