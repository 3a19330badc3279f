// Stand-in for UnityEngine.ScriptableObject.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			foreach (string m in new[] { "Awake", "OnEnable" })
			{
				MethodInfo mi = Engine.FindMethod(type, m, null, false);
				if (mi != null) Engine.Invoke(so, mi, null);
			}
			return so;
		}
		public static ScriptableObject CreateInstance(string className)
		{
			Type t = JsonUtility.FindType(className);
			return t == null ? null : CreateInstance(t);
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
