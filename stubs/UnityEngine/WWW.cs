// Stand-in for UnityEngine.WWW: file:// reads the file, http(s):// fetches with HttpClient, in the background.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient();

		readonly string m_Url;
		readonly Task<byte[]> m_Task;
		AssetBundle m_Bundle;
		bool m_Cache;
		Hash128 m_Hash;

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, byte[] postData)
		{
			m_Url = url;
			m_Task = Fetch(url, postData);
		}

		static async Task<byte[]> Fetch(string url, byte[] postData)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = url.Substring(7);
				int q = path.IndexOf('?');
				if (q >= 0) path = path.Substring(0, q);
				path = Uri.UnescapeDataString(path);
				return await Task.Run(() => File.ReadAllBytes(path));
			}
			HttpResponseMessage r = postData == null ? await s_Http.GetAsync(url) : await s_Http.PostAsync(url, new ByteArrayContent(postData));
			byte[] body = await r.Content.ReadAsByteArrayAsync();
			if (!r.IsSuccessStatusCode) throw new HttpRequestException((int)r.StatusCode + " " + r.ReasonPhrase);
			return body;
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return LoadFromCacheOrDownload(url, new Hash128(0, (ulong)version)); }
		/// <summary>
		/// The crc argument is ignored here, while Unity rejects a downloaded bundle whose CRC does
		/// not match.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return LoadFromCacheOrDownload(url, version); }
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return new WWW(url) { m_Cache = true, m_Hash = hash }; }
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) { return LoadFromCacheOrDownload(url, hash); }

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_Task.IsCompleted; } }
		/// <summary>
		/// Unity reports fractional progress while downloading. Here progress jumps from 0 to 1
		/// when the task completes, and bytesDownloaded stays 0 until then.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;
		public override bool keepWaiting { get { return !isDone; } }

		public string error
		{
			get
			{
				if (!isDone) return null;
				if (m_Task.IsFaulted) { Exception e = m_Task.Exception.GetBaseException(); return e.Message; }
				return m_Task.IsCanceled ? "canceled" : null;
			}
		}

		public byte[] bytes { get { return isDone && error == null ? m_Task.Result : new byte[0]; } }
		public string text { get { return TextAsset.Decode(bytes); } }
		public int bytesDownloaded { get { return bytes.Length; } }

		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && isDone && error == null)
				{
					m_Bundle = AssetBundle.LoadFromMemory(m_Task.Result);
					if (m_Bundle != null && m_Cache) Caching.Add(m_Url, m_Hash, m_Task.Result.Length);
				}
				return m_Bundle;
			}
		}

		/// <summary>
		/// Unity's Dispose aborts a running download; here it does nothing and the task keeps
		/// running.
		/// </summary>
		public void Dispose() { }
	}
}
