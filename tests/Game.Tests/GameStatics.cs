using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// The game's static state as a fresh process has it. The program is joined once a process, so its
/// classes keep what a join left (started flags, stores, caches); MainCity puts them back before and
/// after each join. Taken when the test assembly loads, before any test ran: each static field of
/// the Game assembly; a collection as a copy, a store of the game's own (made with no arguments) as
/// a new one when put back.
/// </summary>
static class GameStatics
{
	class Saved
	{
		public FieldInfo field;
		public object value;
		public bool renew;
	}

	static List<Saved> saved;

	[ModuleInitializer]
	internal static void Take()
	{
		// the engine reads the persistent data folder once a process: this process's own, for
		// every join (the Host makes none while one is set)
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")))
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", System.IO.Directory.CreateTempSubdirectory("player-").FullName);
		saved = new List<Saved>();
		Assembly game = typeof(Cover).Assembly;
		foreach (Type t in SceneTable.GameTypes())
		{
			if (t.ContainsGenericParameters || t.Assembly != game)
				continue;
			FieldInfo[] fields = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (fields.All(f => f.IsLiteral))
				continue;
			try
			{
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			}
			catch (TypeInitializationException)
			{
				continue;
			}
			foreach (FieldInfo f in fields)
			{
				if (f.IsLiteral)
					continue;
				object v = f.GetValue(null);
				var s = new Saved { field = f, value = Copy(v) };
				s.renew = v != null && v.GetType().Assembly == game && !(v is UnityEngine.Object) && !(v is Delegate) && !v.GetType().IsValueType
					&& v.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
				saved.Add(s);
			}
		}
	}

	public static void Restore()
	{
		foreach (Saved s in saved)
		{
			object v;
			if (s.renew)
				v = Activator.CreateInstance(s.value.GetType(), true);
			else
				v = Copy(s.value);
			if (!s.field.IsInitOnly)
			{
				s.field.SetValue(null, v);
				continue;
			}
			// a readonly collection: its items as they were
			object held = s.field.GetValue(null);
			if (held is IList list && !(held is Array) && v is IEnumerable items)
			{
				list.Clear();
				foreach (object item in items)
					list.Add(item);
			}
			else if (held is IDictionary dict && v is IDictionary from)
			{
				dict.Clear();
				foreach (DictionaryEntry e in from)
					dict[e.Key] = e.Value;
			}
		}
	}

	static object Copy(object v)
	{
		if (v == null)
			return null;
		Type t = v.GetType();
		if (t.IsArray)
			return ((Array)v).Clone();
		if (t.IsGenericType && t.Namespace == "System.Collections.Generic")
		{
			Type[] args = t.GetGenericArguments();
			ConstructorInfo c = null;
			if (args.Length == 2)
				c = t.GetConstructor(new[] { typeof(IDictionary<,>).MakeGenericType(args) });
			if (c == null && args.Length == 1)
				c = t.GetConstructor(new[] { typeof(IEnumerable<>).MakeGenericType(args) });
			if (c != null)
				return c.Invoke(new[] { v });
		}
		return v;
	}
}
