// Stand-in for the channel SDK's StarUtil (com.pelsalio.starutil): channel meta-data read from the start's settings file.
using System;
using System.IO;
using LitJson;

namespace com.pelsalio.starutil
{
	public static class StarUtil
	{
		public static string mainActivityClassName;

		static JsonData settings;

		/// <summary>The settings file: env GAME_SETTINGS, else start/settings.json under the current folder.</summary>
		public static string SettingsPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_SETTINGS");
				return string.IsNullOrEmpty(path) ? Path.Combine("start", "settings.json") : path;
			}
		}

		static JsonData Settings
		{
			get
			{
				if (settings == null)
				{
					string path = SettingsPath;
					settings = File.Exists(path) ? JsonMapper.ToObject(File.ReadAllText(path)) : new JsonData();
					if (!settings.IsObject)
						settings.SetJsonType(JsonType.Object);
				}
				return settings;
			}
		}

		/// <summary>Forgets the settings read so far, so the next call reads the file again.</summary>
		public static void Reload()
		{
			settings = null;
		}

		/// <summary>
		/// The value of a meta-data key, looked up in the settings object named by section, then at
		/// the top level; a key that is not set reads as its placeholder "[key]", as an unfilled
		/// channel package does.
		/// </summary>
		public static string GetMeta(string section, string key)
		{
			JsonData s = Settings;
			if (s.ContainsKey(section) && s[section] != null && s[section].IsObject && s[section].ContainsKey(key) && s[section][key] != null)
				return s[section][key].ToString();
			if (s.ContainsKey(key) && s[key] != null)
				return s[key].ToString();
			return "[" + key + "]";
		}

		/// <summary>The app's version code, from the settings key "VersionCode" (0 when not set).</summary>
		public static int GetVersionCode()
		{
			string v = GetMeta("SJSH_Config", "VersionCode");
			int code;
			return int.TryParse(v, out code) ? code : 0;
		}

		/// <summary>No ringer switch here: never silent.</summary>
		public static bool IsSilentMode()
		{
			return false;
		}
	}
}
