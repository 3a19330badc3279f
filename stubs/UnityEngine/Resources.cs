// Stand-in for UnityEngine.Resources: there is no Resources folder, so a prefab load gives a blank template
// named after the asset (carrying the asked component, or built by Resources.Prefabs[path]); other assets
// a blank one of the asked type; a TextAsset is read from Resources.Folder when set.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// path -> fills the template GameObject (the start's table of the prefabs the code loads)
		public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();
		// a folder holding text assets as <path>.txt / .bytes / .json (optional)
		public static string Folder;

		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object o;
			if (s_Cache.TryGetValue(key, out o) && !Object.IsNull(o)) return o;
			o = Make(path, systemTypeInstance);
			if (o != null) s_Cache[key] = o;
			return o;
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest r = new ResourceRequest();
			r.m_Asset = Load(path, type);
			r.Complete();
			return r;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var kv in new List<KeyValuePair<string, Object>>(s_Cache))
				if (ReferenceEquals(kv.Value, assetToUnload)) s_Cache.Remove(kv.Key);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}

		internal static void Reset() { s_Cache.Clear(); }

		static Object Make(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == typeof(TextAsset))
			{
				if (Folder == null) return null;
				foreach (string ext in new[] { ".txt", ".bytes", ".json", ".xml", ".csv" })
				{
					string f = Path.Combine(Folder, path + ext);
					if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = name };
				}
				return null;
			}
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = Template(name, Prefabs.ContainsKey(path) ? Prefabs[path] : null, typeof(Component).IsAssignableFrom(type) ? type : null);
				if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
				return go;
			}
			if (type.IsAbstract || type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return null;
			Object a = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
			a.name = name;
			return a;
		}

		// a prefab template: an asset GameObject (no life cycle) with a RectTransform
		internal static GameObject Template(string name, Action<GameObject> build, Type component)
		{
			GameObject go = new GameObject(name, true, true);
			if (build != null) build(go);
			else if (component == null) go.m_Blank = true;
			if (component != null && go.GetComponent(component) == null) Engine.AddComponent(go, component, false);
			return go;
		}
	}
}
