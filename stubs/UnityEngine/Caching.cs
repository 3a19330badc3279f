// Stand-in for UnityEngine.Caching: remembers what LoadFromCacheOrDownload fetched (url + version) and its size.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Caching
	{
		static readonly Dictionary<string, long> s_Cached = new Dictionary<string, long>();

		public static long maximumAvailableDiskSpace { get; set; } = 4L * 1024 * 1024 * 1024;
		public static long spaceOccupied { get { lock (s_Cached) return s_Cached.Values.Sum(); } }
		public static long spaceFree { get { return maximumAvailableDiskSpace - spaceOccupied; } }
		public static bool ready { get { return true; } }

		internal static string Key(string url, Hash128 hash) { return url + "#" + hash; }
		internal static void Add(string url, Hash128 hash, long size) { lock (s_Cached) s_Cached[Key(url, hash)] = size; }

		public static bool IsVersionCached(string url, Hash128 hash) { lock (s_Cached) return s_Cached.ContainsKey(Key(url, hash)); }
		/// <summary>
		/// This only reports whether the version is cached, whereas Unity also refreshes the
		/// entry's last-used time.
		/// </summary>
		public static bool MarkAsUsed(string url, Hash128 hash) { return IsVersionCached(url, hash); }
		public static bool CleanCache() { lock (s_Cached) s_Cached.Clear(); return true; }
	}
}
