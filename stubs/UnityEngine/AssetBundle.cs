// Stand-in for UnityEngine.AssetBundle over the zip contract: each entry is an asset named by its entry name
// without extension; a .prefab entry's text names the component class of the prefab's root (empty: none; its other
// parts: Resources.Prefabs under that class name);
// any other entry is a TextAsset (its bytes). A ScriptableObject asked for is filled from the entry's JSON;
// an AssetBundleManifest from lines "bundle<TAB>hash128<TAB>dep1,dep2".
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly Dictionary<string, KeyValuePair<string, byte[]>> m_Entries = new Dictionary<string, KeyValuePair<string, byte[]>>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			try
			{
				AssetBundle b = new AssetBundle();
				using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry e in zip.Entries)
					{
						if (e.FullName.EndsWith("/")) continue;
						var ms = new MemoryStream();
						using (Stream s = e.Open()) s.CopyTo(ms);
						b.m_Entries[Path.GetFileNameWithoutExtension(e.Name)] = new KeyValuePair<string, byte[]>(e.FullName, ms.ToArray());
					}
				return b;
			}
			catch (InvalidDataException)
			{
				Debug.LogError("The file is not a valid asset bundle");
				return null;
			}
		}
		/// <summary>
		/// A missing file gives null here with no log message, whereas Unity also logs an error
		/// that it cannot open the archive.
		/// </summary>
		public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path)) : null; }

		public string[] GetAllAssetNames() { return m_Entries.Values.Select(v => v.Key.ToLowerInvariant()).Where(n => !n.EndsWith(".unity")).ToArray(); }
		public string[] GetAllScenePaths() { return m_Entries.Values.Select(v => v.Key).Where(n => n.EndsWith(".unity", StringComparison.OrdinalIgnoreCase)).ToArray(); }
		public bool Contains(string name) { return m_Entries.ContainsKey(Path.GetFileNameWithoutExtension(name)); }

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name, Type type)
		{
			if (m_Destroyed || name == null) return null;
			string key = Path.GetFileNameWithoutExtension(name);
			KeyValuePair<string, byte[]> entry;
			if (!m_Entries.TryGetValue(key, out entry)) return null;
			string cacheKey = type.FullName + ":" + key;
			Object o;
			if (m_Loaded.TryGetValue(cacheKey, out o) && !IsNull(o)) return o;
			o = Make(key, entry.Key, entry.Value, type);
			if (o != null) m_Loaded[cacheKey] = o;
			return o;
		}

		static Object Make(string name, string entryName, byte[] data, Type type)
		{
			bool prefab = entryName.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase);
			if (prefab && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
			{
				string cls = TextAsset.Decode(data).Trim();
				Type comp = cls.Length > 0 ? JsonUtility.FindType(cls) : null;
				if (cls.Length > 0 && comp == null) Debug.LogWarning("Prefab " + name + ": no class " + cls);
				// the rest of a prefab whose root carries that class: Resources.Prefabs under the class's name
				Action<GameObject> parts;
				if (comp == null || !Resources.Prefabs.TryGetValue(cls, out parts)) parts = null;
				GameObject go = Resources.Template(name, comp != null ? (Action<GameObject>)(g => { Engine.AddComponent(g, comp, false); if (parts != null) parts(g); }) : null,
					typeof(Component).IsAssignableFrom(type) ? type : null);
				if (cls.Length == 0 || comp != null) go.m_Blank = comp == null;
				return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
			}
			// A prefab entry asked for as a TextAsset also lands here and returns its raw text,
			// whereas Unity returns null when the asset is not of the type asked for.
			if (type == typeof(Object) || type == typeof(TextAsset)) return new TextAsset(data) { name = name };
			if (type == typeof(AssetBundleManifest)) return new AssetBundleManifest(TextAsset.Decode(data)) { name = name };
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				ScriptableObject so = ScriptableObject.CreateInstance(type);
				string json = TextAsset.Decode(data).Trim();
				if (json.Length > 0) JsonUtility.FromJsonOverwrite(json, so);
				so.name = name;
				return so;
			}
			// For any other type, the entry's bytes are ignored and a blank instance of the
			// requested type is returned, whereas Unity would return null for an asset that is not
			// of that type.
			if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			Object a = (Object)Activator.CreateInstance(type, true);
			a.name = name;
			return a;
		}

		public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
		public T[] LoadAllAssets<T>() where T : Object { return LoadAllAssets(typeof(T)).Cast<T>().ToArray(); }
		public Object[] LoadAllAssets(Type type)
		{
			return m_Entries.Keys.ToList().Select(k => LoadAsset(k, type)).Where(o => o != null && type.IsInstanceOfType(o)).ToArray();
		}

		public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
		public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAssetAsync(name, typeof(T)); }
		/// <summary>
		/// The request completes before it is returned, so isDone is already true and no frame
		/// passes, whereas Unity finishes such a request over later frames.
		/// </summary>
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest();
			r.m_Asset = LoadAsset(name, type);
			r.Complete();
			return r;
		}
		public AssetBundleRequest LoadAllAssetsAsync() { return LoadAllAssetsAsync(typeof(Object)); }
		public AssetBundleRequest LoadAllAssetsAsync(Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest();
			r.m_All = LoadAllAssets(type);
			r.m_Asset = r.m_All.FirstOrDefault();
			r.Complete();
			return r;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object o in m_Loaded.Values)
					if (!IsNull(o)) Engine.DestroyNow(o);
			m_Loaded.Clear();
			m_Destroyed = true;
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object m_Asset;
		internal Object[] m_All;
		public Object asset { get { return m_Asset; } }
		public Object[] allAssets { get { return m_All ?? (m_Asset != null ? new[] { m_Asset } : new Object[0]); } }
	}

	public class AssetBundleManifest : Object
	{
		readonly Dictionary<string, KeyValuePair<Hash128, string[]>> m_Bundles = new Dictionary<string, KeyValuePair<Hash128, string[]>>();

		internal AssetBundleManifest(string text)
		{
			foreach (string line in text.Split('\n'))
			{
				string[] p = line.TrimEnd('\r').Split('\t');
				if (p[0].Length == 0) continue;
				m_Bundles[p[0]] = new KeyValuePair<Hash128, string[]>(p.Length > 1 ? Hash128.Parse(p[1]) : default(Hash128),
					p.Length > 2 ? p[2].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries) : new string[0]);
			}
		}

		public string[] GetAllAssetBundles() { return m_Bundles.Keys.OrderBy(k => k, StringComparer.Ordinal).ToArray(); }
		public string[] GetAllAssetBundlesWithVariant() { return m_Bundles.Keys.Where(k => k.Contains('.')).ToArray(); }
		public Hash128 GetAssetBundleHash(string assetBundleName)
		{
			KeyValuePair<Hash128, string[]> b;
			return m_Bundles.TryGetValue(assetBundleName, out b) ? b.Key : default(Hash128);
		}
		public string[] GetAllDependencies(string assetBundleName)
		{
			var all = new List<string>();
			var todo = new Queue<string>(GetDirectDependencies(assetBundleName));
			while (todo.Count > 0)
			{
				string d = todo.Dequeue();
				if (all.Contains(d)) continue;
				all.Add(d);
				foreach (string x in GetDirectDependencies(d)) todo.Enqueue(x);
			}
			return all.ToArray();
		}
		public string[] GetDirectDependencies(string assetBundleName)
		{
			KeyValuePair<Hash128, string[]> b;
			return m_Bundles.TryGetValue(assetBundleName, out b) ? b.Value : new string[0];
		}
	}
}
