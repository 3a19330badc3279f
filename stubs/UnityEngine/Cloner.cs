// Stand-in for Instantiate: deep-clones a GameObject tree as name(Clone), copying the serialized fields and
#pragma warning disable SYSLIB0050
// remapping references that point inside the cloned tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly object Skip = new object();

		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				// an asset's serialized fields are copied deep, the rest start fresh (as a new instance)
				Object copy = original is ScriptableObject ? ScriptableObject.CreateInstance(original.GetType()) : original.CloneShallow();
				if (original is ScriptableObject) CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
				copy.m_Destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject dst = CloneTree(src, map, pairs);
			dst.name = src.name + "(Clone)";
			dst.m_Blank = src.m_Blank;
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			// a prefab's parts are there whether or not the clone wakes (it may go under an inactive parent)
			foreach (var p in pairs) if (p.Value is MonoBehaviour) Blanks.Fill((MonoBehaviour)p.Value);
			Transform st = src.transform, dt = dst.transform;
			if (parent != null && !parent.m_Destroyed)
			{
				dt.m_Parent = parent;
				parent.m_Children.Add(dt);
				Engine.s_Roots.Remove(dt);
			}
			if (pos.HasValue)
			{
				dt.position = pos.Value;
				dt.rotation = rot.Value;
			}
			else if (worldSpace && parent != null)
			{
				dt.position = st.position;
				dt.rotation = st.rotation;
			}
			else if (parent == null && !src.m_Asset)
			{
				dt.m_LocalPosition = st.position;
				dt.m_LocalRotation = st.rotation;
				dt.m_LocalScale = st.lossyScale;
			}
			Engine.Refresh(dst);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			Transform st = src.transform;
			GameObject dst = new GameObject(src.name, false, st is RectTransform);
			map[src] = dst;
			dst.tag = src.tag;
			dst.layer = src.layer;
			// a blank part stays one in the copy: it has the components its users ask for
			dst.m_Blank = src.m_Blank;
			dst.m_ActiveSelf = src.m_ActiveSelf;
			Transform dt = dst.transform;
			map[st] = dt;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			RectTransform sr = st as RectTransform, dr = dt as RectTransform;
			if (sr != null)
			{
				dr.m_AnchorMin = sr.m_AnchorMin; dr.m_AnchorMax = sr.m_AnchorMax;
				dr.m_Pivot = sr.m_Pivot; dr.m_SizeDelta = sr.m_SizeDelta;
			}
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = Engine.Create(c.GetType());
				n.m_GameObject = dst;
				dst.m_Components.Add(n);
				if (n is MonoBehaviour) Engine.s_Behaviours.Add((MonoBehaviour)n);
				if (c is Behaviour) ((Behaviour)n).m_Enabled = ((Behaviour)c).m_Enabled;
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in st.m_Children)
			{
				if (child.m_Destroyed || child.gameObject.m_Destroyed) continue;
				GameObject cd = CloneTree(child.gameObject, map, pairs);
				Engine.s_Roots.Remove(cd.transform);
				cd.transform.m_Parent = dt;
				dt.m_Children.Add(cd.transform);
			}
			return dst;
		}

		static bool IsEngineBase(Type t)
		{
			return t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); !IsEngineBase(t); t = t.BaseType)
			{
				bool stub = t.Assembly == Engine.s_Stubs;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (!stub && !Engine.IsSerialized(f)) continue;
					object v = Copy(f.GetValue(src), f.FieldType, map, 0);
					if (v != Skip) f.SetValue(dst, v);
				}
			}
		}

		static object Copy(object v, Type declared, Dictionary<Object, Object> map, int depth)
		{
			if (typeof(Delegate).IsAssignableFrom(declared)) return Skip;
			// A null reference field stays null in the clone, whereas Unity's serializer turns a
			// null field of a plain serializable class into a fresh instance.
			if (v == null) return declared.IsValueType ? Skip : null;
			Object o = v as Object;
			if (o != null)
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			// The copy keeps the value's runtime type, so a subclass survives, whereas Unity's
			// serializer, without SerializeReference, rebuilds a plain class as the field's
			// declared type.
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t.IsValueType) return v;
			if (depth > 7) return Skip;
			Array a = v as Array;
			if (a != null)
			{
				if (a.Rank != 1) return Skip;
				Type et = t.GetElementType();
				Array r = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e = Copy(a.GetValue(i), et, map, depth + 1);
					if (e == Skip) return Skip;
					r.SetValue(e, i);
				}
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = t.GetGenericArguments()[0];
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
				{
					object c = Copy(e, et, map, depth + 1);
					if (c == Skip) return Skip;
					r.Add(c);
				}
				return r;
			}
			if (t.IsSerializable && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !(v is IDictionary))
			{
				object r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
						object c = Copy(f.GetValue(v), f.FieldType, map, depth + 1);
						if (c != Skip) f.SetValue(r, c);
					}
				return r;
			}
			return Skip;
		}
	}
}
