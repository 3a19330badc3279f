// Stand-in for UnityEngine.GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		// a prefab template (Resources / bundles): no life cycle, not in the scene
		internal bool m_Asset;
		// a blank template stands in for a prefab we don't have: asking it for a component adds that component
		internal bool m_Blank;
		internal bool m_DontDestroy;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, false) { Engine.Refresh(this); }
		public GameObject(string name, params Type[] components) : this(name, false, components.Contains(typeof(RectTransform)))
		{
			foreach (Type t in components)
				if (t != typeof(Transform) && t != typeof(RectTransform)) Engine.AddComponent(this, t, false);
			Engine.Refresh(this);
		}

		internal GameObject(string name, bool asset, bool rect)
		{
			base.name = name;
			m_Asset = asset;
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any integer is kept here, whereas Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public string tag
		{
			get { return m_Tag; }
			// Any string is accepted here, and null or empty becomes Untagged, whereas Unity
			// throws when the tag is not defined in its tag manager.
			set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}
		/// <summary>
		/// An undefined tag just gives false here, whereas Unity logs an error for it.
		/// </summary>
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed || m_Asset || !m_ActiveSelf) return false;
				Transform p = m_Transform.m_Parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}
		[Obsolete("use activeSelf/SetActive")]
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			m_ActiveSelf = value;
			Engine.Refresh(this);
		}

		public SceneManagement.Scene scene { get { return new SceneManagement.Scene(m_DontDestroy ? "DontDestroyOnLoad" : SceneManagement.SceneManager.s_Active); } }

		// ---- components ----

		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType, true); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			if (m_Blank && !m_Destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
				return Engine.AddComponent(this, type, true);
			return null;
		}
		public T GetComponent<T>()
		{
			object c = GetComponent(typeof(T));
			return c == null ? default(T) : (T)c;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			return null;
		}
		public Component[] GetComponents(Type type)
		{
			return m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();
		}
		public T[] GetComponents<T>()
		{
			return m_Components.Where(c => !c.m_Destroyed && c is T).Cast<T>().ToArray();
		}
		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			results.AddRange(GetComponents<T>());
		}

		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform t in m_Transform.m_Children.ToArray())
				foreach (GameObject g in t.gameObject.Tree(includeInactive))
					yield return g;
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			foreach (GameObject g in Tree(includeInactive))
				foreach (Component c in g.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			object c = GetComponentInChildren(typeof(T), includeInactive);
			return c == null ? default(T) : (T)c;
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return Tree(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		}
		public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			results.AddRange(GetComponentsInChildren<T>(includeInactive));
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (Component c in t.gameObject.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>()
		{
			object c = GetComponentInParent(typeof(T));
			return c == null ? default(T) : (T)c;
		}
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var list = new List<T>();
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		// ---- messages ----

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			// Components of an inactive object receive the message too, whereas Unity sends no
			// messages to inactive objects.
			bool found = Engine.SendMessage(this, methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool found = false;
			foreach (GameObject g in Tree(false).ToList())
				found |= Engine.SendMessage(g, methodName, parameter);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null); }
		public void SendMessageUpwards(string methodName, object value)
		{
			// A missing receiver is never reported here, whereas Unity's SendMessageUpwards
			// requires a receiver by default and logs an error.
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				Engine.SendMessage(t.gameObject, methodName, value);
		}

		// ---- find ----

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject g in Engine.AllGameObjects())
					if (g.name == name && g.activeInHierarchy) return g;
				return null;
			}
			bool rooted = name[0] == '/';
			string[] parts = name.Trim('/').Split('/');
			IEnumerable<GameObject> starts = rooted ? Engine.Roots().Select(t => t.gameObject) : Engine.AllGameObjects();
			foreach (GameObject g in starts)
			{
				if (g.name != parts[0] || !g.activeInHierarchy) continue;
				Transform t = g.transform;
				for (int i = 1; i < parts.Length && t != null; i++)
					t = t.FindActiveChild(parts[i]);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Engine.AllGameObjects())
				if (g.m_Tag == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.AllGameObjects().Where(g => g.m_Tag == tag && g.activeInHierarchy).ToArray();
		}

		/// <summary>
		/// Gives an object with only a Transform here, whereas Unity also adds a mesh filter, a
		/// renderer and a collider for the shape.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type) { return new GameObject(type.ToString()); }
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
