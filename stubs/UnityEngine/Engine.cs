// Stand-in for the Unity player's object bookkeeping: scene lists, life cycle, messages by name, blank parts.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly Assembly s_Stubs = typeof(Engine).Assembly;
		internal static readonly List<GameObject> s_All = new List<GameObject>();
		internal static readonly List<Transform> s_Roots = new List<Transform>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Behaviour> s_StartQueue = new List<Behaviour>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_TimedDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		internal static void Reset()
		{
			s_All.Clear(); s_Roots.Clear(); s_Behaviours.Clear(); s_StartQueue.Clear();
			s_DestroyQueue.Clear(); s_TimedDestroy.Clear();
		}

		internal static void Register(GameObject go)
		{
			if (go.m_Asset) return;
			s_All.Add(go);
			s_Roots.Add(go.transform);
		}

		internal static List<GameObject> AllGameObjects() { return s_All.Where(g => !g.m_Destroyed).ToList(); }
		internal static List<Transform> Roots() { return s_Roots.Where(t => !t.m_Destroyed && !t.gameObject.m_Destroyed).ToList(); }

		internal static void Reparent(Transform t, Transform p)
		{
			if (t.m_Parent == p) return;
			for (Transform a = p; a != null; a = a.m_Parent) if (a == t) return;
			if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
			else s_Roots.Remove(t);
			t.m_Parent = p;
			if (p != null) p.m_Children.Add(t);
			else if (!t.gameObject.m_Asset) s_Roots.Add(t);
			if (p != null && p.gameObject.m_Asset)
				foreach (GameObject g in t.gameObject.Tree(true).ToList()) { g.m_Asset = true; s_All.Remove(g); }
			Refresh(t.gameObject);
		}

		// ---- life cycle ----

		internal static void Refresh(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray()) Refresh(c);
			foreach (Transform t in go.transform.m_Children.ToArray()) Refresh(t.gameObject);
		}

		internal static void Refresh(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || c.m_Destroyed) return;
			GameObject go = c.m_GameObject;
			if (go.activeInHierarchy && !b.m_Awoken)
			{
				b.m_Awoken = true;
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null) Blanks.Fill(mb);
				Message(b, "Awake");
				if (c.m_Destroyed) return;
			}
			bool live = b.m_Enabled && go.activeInHierarchy;
			if (live && !b.m_Live)
			{
				b.m_Live = true;
				Message(b, "OnEnable");
				if (!b.m_Started && !b.m_StartPending) { b.m_StartPending = true; s_StartQueue.Add(b); }
			}
			else if (!live && b.m_Live)
			{
				b.m_Live = false;
				Message(b, "OnDisable");
			}
			if (!go.activeInHierarchy && b is MonoBehaviour) Scheduler.StopAll((MonoBehaviour)b);
		}

		internal static void RunStarts()
		{
			for (int guard = 0; guard < 100 && s_StartQueue.Count > 0; guard++)
			{
				List<Behaviour> list = s_StartQueue.ToList();
				s_StartQueue.Clear();
				foreach (Behaviour b in list)
				{
					if (b.m_Destroyed) continue;
					if (!b.m_Live) { s_StartQueue.Add(b); continue; }
					b.m_StartPending = false;
					b.m_Started = true;
					object r = Message(b, "Start");
					if (r is IEnumerator && b is MonoBehaviour) Scheduler.Start((MonoBehaviour)b, (IEnumerator)r, null);
				}
				if (s_StartQueue.All(b => !b.m_Live)) break;
			}
		}

		internal static void CallAll(string method)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && mb.m_Live && !mb.m_Destroyed) Message(mb, method);
		}

		internal static Component AddComponent(GameObject go, Type type, bool refresh)
		{
			if (go.m_Destroyed) return null;
			if (type == typeof(Transform)) return go.transform;
			if (type == typeof(RectTransform) || WantsRect(type))
			{
				ToRect(go);
				if (type == typeof(RectTransform)) return go.transform;
			}
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent: cannot add " + type);
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (t != null && !t.IsAbstract && go.m_Components.All(x => x.m_Destroyed || !t.IsInstanceOfType(x)))
						AddComponent(go, t, false);
			Component c = Create(type);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is MonoBehaviour && !go.m_Asset) s_Behaviours.Add((MonoBehaviour)c);
			if (refresh) Refresh(c);
			return c;
		}

		internal static Component Create(Type type)
		{
			return (Component)Activator.CreateInstance(type, true);
		}

		static bool WantsRect(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
				if (t.Namespace == "UnityEngine.UI") return true;
			return false;
		}

		internal static void ToRect(GameObject go)
		{
			Transform old = go.transform;
			if (old is RectTransform) return;
			RectTransform rt = new RectTransform();
			rt.m_GameObject = go;
			rt.m_LocalPosition = old.m_LocalPosition;
			rt.m_LocalRotation = old.m_LocalRotation;
			rt.m_LocalScale = old.m_LocalScale;
			rt.m_Parent = old.m_Parent;
			foreach (Transform c in old.m_Children) { c.m_Parent = rt; rt.m_Children.Add(c); }
			List<Transform> list = old.m_Parent != null ? old.m_Parent.m_Children : s_Roots;
			int i = list.IndexOf(old);
			if (i >= 0) list[i] = rt;
			go.m_Components[go.m_Components.IndexOf(old)] = rt;
			go.m_Transform = rt;
			old.m_Destroyed = true;
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t <= 0f) { if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj); }
			else s_TimedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void ProcessDestroys()
		{
			float now = Time.time;
			foreach (var kv in s_TimedDestroy.Where(kv => kv.Value <= now).ToList())
			{
				s_TimedDestroy.Remove(kv);
				s_DestroyQueue.Add(kv.Key);
			}
			while (s_DestroyQueue.Count > 0)
			{
				Object o = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> tree = go.Tree(true).ToList();
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
					{
						Behaviour b = c as Behaviour;
						if (b != null && b.m_Live) { b.m_Live = false; Message(b, "OnDisable"); }
					}
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray()) DestroyComponent(c, false);
				Transform t = go.transform;
				if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
				else s_Roots.Remove(t);
				foreach (GameObject g in tree)
				{
					g.m_Destroyed = true;
					s_All.Remove(g);
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
				Behaviour b = comp as Behaviour;
				if (b != null && b.m_Live) { b.m_Live = false; Message(b, "OnDisable"); }
				DestroyComponent(comp, true);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c, bool remove)
		{
			if (c.m_Destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_Awoken) Message(mb, "OnDestroy");
				Scheduler.StopAll(mb);
				Scheduler.CancelInvoke(mb, null);
				s_Behaviours.Remove(mb);
			}
			c.m_Destroyed = true;
			if (remove && c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
		}

		// ---- messages by name ----

		internal static MethodInfo FindMethod(Type type, string name, object arg, bool hasArg)
		{
			string key = type.FullName + ":" + name + ":" + (hasArg ? (arg == null ? "null" : arg.GetType().FullName) : "-");
			MethodInfo found;
			lock (s_Methods)
				if (s_Methods.TryGetValue(key, out found)) return found;
			MethodInfo zero = null, one = null;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 && zero == null) zero = m;
					else if (ps.Length == 1 && one == null && hasArg &&
						(arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
				}
				if (zero != null || one != null) break;
			}
			found = hasArg ? (one ?? zero) : zero;
			lock (s_Methods) s_Methods[key] = found;
			return found;
		}

		internal static object Invoke(object target, MethodInfo m, object arg)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static object Message(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, null, false);
			return m == null ? null : Invoke(c, m, null);
		}

		internal static object Message(Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name, arg, true);
			return m == null ? null : Invoke(c, m, arg);
		}

		internal static object CallMethod(Component c, string name, object arg, bool hasArg, bool report)
		{
			MethodInfo m = FindMethod(c.GetType(), name, arg, hasArg);
			if (m == null)
			{
				if (report) Debug.LogError("Trying to call " + c.GetType().Name + "." + name + " which does not exist");
				return null;
			}
			return Invoke(c, m, arg);
		}

		internal static bool SendMessage(GameObject go, string name, object value)
		{
			bool found = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name, value, true);
				if (m == null) continue;
				found = true;
				Invoke(c, m, value);
			}
			return found;
		}

		// fields Unity would serialize: public or [SerializeField], not static, not [NonSerialized], not readonly
		internal static bool IsSerialized(FieldInfo f)
		{
			// Only the field's modifiers and attributes are checked here, whereas Unity also skips
			// fields whose type it cannot serialize, such as Dictionary or interface types, which
			// pass this test.
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}
	}
}
