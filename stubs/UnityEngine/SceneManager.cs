// Stand-in for UnityEngine.SceneManagement: a load (next frame) drops what is not DontDestroyOnLoad and
// creates the scene's root objects through Player.Scenes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string m_Name;
		internal Scene(string name) { m_Name = name; }
		public string name { get { return m_Name; } }
		public bool isLoaded { get { return m_Name == SceneManager.s_Active; } }
		public bool IsValid() { return !string.IsNullOrEmpty(m_Name); }
		public GameObject[] GetRootGameObjects()
		{
			string n = m_Name;
			return Engine.Roots().Select(t => t.gameObject).Where(g => g.scene.name == n).ToArray();
		}
	}

	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public static class SceneManager
	{
		internal static string s_Active = "";
		static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();

		public static Scene GetActiveScene() { return new Scene(s_Active); }
		static readonly HashSet<AsyncOperation> s_Additive = new HashSet<AsyncOperation>();
		/// <summary>
		/// Fixed at 1, unlike Unity, where each additive load raises the count of loaded scenes.
		/// </summary>
		public static int sceneCount { get { return 1; } }

		public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
			if (mode == LoadSceneMode.Additive) s_Additive.Add(op);
			return op;
		}

		internal static void Reset()
		{
			s_Active = "";
			s_Pending.Clear();
			s_Additive.Clear();
		}

		// called at the start of a frame: loads waiting scenes in order
		internal static void ProcessPending()
		{
			while (s_Pending.Count > 0)
			{
				var kv = s_Pending[0];
				if (!kv.Value.allowSceneActivation)
				{
					kv.Value.m_Progress = 0.9f;
					return;
				}
				s_Pending.RemoveAt(0);
				// an additive load adds the scene's objects to those there
				if (s_Additive.Remove(kv.Value)) Create(kv.Key);
				else Load(kv.Key);
				kv.Value.Complete();
			}
		}

		internal static void Load(string name)
		{
			foreach (Transform t in Engine.Roots())
				if (!t.gameObject.m_DontDestroy) Engine.DestroyNow(t.gameObject);
			s_Active = name;
			Time.s_LevelLoad = Time.s_Time;
			Create(name);
		}

		static void Create(string name)
		{
			System.Action create;
			// A name with no entry still becomes the active scene, after the other roots are
			// destroyed, unlike Unity, which logs an error and loads nothing for a scene it cannot
			// find.
			if (Player.Scenes.TryGetValue(name, out create)) create();
			else Debug.LogWarning("Scene '" + name + "' has no entry in Player.Scenes: loaded empty");
		}
	}
}
