// Stands in for what a scene or prefab would hold: before Awake, each null field Unity would serialize gets a blank part.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Blanks
	{
		static readonly List<MonoBehaviour> s_Filling = new List<MonoBehaviour>();

		internal static void Fill(MonoBehaviour mb)
		{
			Type type = mb.GetType();
			if (type.Assembly == Engine.s_Stubs || s_Filling.Count > 3) return;
			s_Filling.Add(mb);
			try
			{
				for (Type t = type; t != null && t.Assembly != Engine.s_Stubs; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						if (!Engine.IsSerialized(f) || f.Name.IndexOf('<') >= 0 || f.GetValue(mb) != null) continue;
						// a field hidden from the Inspector was never set in a scene or prefab: it stays null
						if (f.IsDefined(typeof(HideInInspector), false) && typeof(Component).IsAssignableFrom(f.FieldType)) continue;
						// nor one the scenes and prefabs leave None
						if (Player.Unassigned.Contains(t.Name + "." + f.Name)) continue;
						object v = Make(f.FieldType, f.Name, mb.transform, 0);
						if (v != null) f.SetValue(mb, v);
					}
			}
			finally
			{
				s_Filling.Remove(mb);
			}
		}

		static object Make(Type ft, string name, Transform parent, int depth)
		{
			if (ft == typeof(string)) return "";
			if (ft.IsArray && ft.GetArrayRank() == 1 && IsAsset(ft.GetElementType()))
			{
				// a prefab's list of assets (sprites by quality, clips, materials): blank ones enough for any index the code picks
				Array assets = Array.CreateInstance(ft.GetElementType(), AssetCount);
				for (int i = 0; i < AssetCount; i++)
					assets.SetValue(Part(ft.GetElementType(), name + i, parent), i);
				return assets;
			}
			if (ft.IsArray && ft.GetArrayRank() == 1 && IsPart(ft.GetElementType()))
			{
				// a prefab's row of parts (fields, slots, tabs): a few blank ones, for the fixed indexes the code reads
				Array parts = Array.CreateInstance(ft.GetElementType(), PartCount);
				for (int i = 0; i < PartCount; i++)
					parts.SetValue(Part(ft.GetElementType(), name + i, parent), i);
				return parts;
			}
			if (ft.IsArray)
				return ft.GetArrayRank() == 1 ? Array.CreateInstance(ft.GetElementType(), 0) : null;
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(ft);
			if (typeof(Object).IsAssignableFrom(ft))
				return Part(ft, name, parent);
			if (depth < 5 && ft.IsClass && !ft.IsAbstract && ft != typeof(string) && ft.IsSerializable
				&& !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object o = Activator.CreateInstance(ft, true);
				foreach (FieldInfo f in ft.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!Engine.IsSerialized(f) || f.GetValue(o) != null) continue;
					if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
					object v = Make(f.FieldType, f.Name, parent, depth + 1);
					if (v != null) f.SetValue(o, v);
				}
				return o;
			}
			return null;
		}

		const int AssetCount = 32;
		const int PartCount = 4;

		static bool IsPart(Type t)
		{
			return t == typeof(GameObject) || t == typeof(Transform) || t == typeof(RectTransform) || (t.Namespace == "UnityEngine.UI" && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
		}

		static bool IsAsset(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsAbstract;
		}

		static bool IsSingleton(Type t)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.FieldType == t) return true;
			return false;
		}

		static Object Part(Type ft, string name, Transform parent)
		{
			if (ft.IsAbstract) return null;
			// a part of the type being filled further up refers back to that one
			for (int i = s_Filling.Count - 2; i >= 0; i--)
				if (ft.IsInstanceOfType(s_Filling[i])) return s_Filling[i];
			// as does a part of a game class that the object's parents carry (a panel's cell to its panel)
			if (typeof(MonoBehaviour).IsAssignableFrom(ft))
				for (Transform p = parent; p != null; p = p.m_Parent)
					foreach (Component c in p.gameObject.m_Components)
						if (!c.m_Destroyed && ft.IsInstanceOfType(c)) return c;
			// a singleton the scene already holds (a static field of its own type) is that one, not a second
			if (typeof(MonoBehaviour).IsAssignableFrom(ft) && ft.Assembly != Engine.s_Stubs && IsSingleton(ft))
			{
				Object live = Object.FindObjectOfType(ft);
				if (live != null) return live;
			}
			if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
			{
				GameObject go = new GameObject(name, false, true);
				Engine.Reparent(go.transform, parent);
				go.transform.m_LocalPosition = Vector3.zero;
				// the part's object has the components its users ask for, as the scene's would
				go.m_Blank = true;
				if (ft == typeof(GameObject)) return go;
				Component c = go.GetComponent(ft) ?? Engine.AddComponent(go, ft, true);
				UI.InputField input = c as UI.InputField;
				if (input != null && input.placeholder == null)
				{
					// as Unity's own input field is made: a "Placeholder" text beside the label
					GameObject placeholder = new GameObject("Placeholder", false, true);
					Engine.Reparent(placeholder.transform, go.transform);
					input.placeholder = placeholder.AddComponent<UI.Text>();
				}
				return c;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(ft))
			{
				ScriptableObject so = ScriptableObject.CreateInstance(ft);
				so.name = name;
				return so;
			}
			if (ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			Object o = (Object)Activator.CreateInstance(ft, true);
			o.name = name;
			return o;
		}
	}
}
