using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands: screen; call &lt;path&gt; &lt;Component.Method&gt; [arg]; type &lt;path&gt; &lt;text&gt;;
/// wait &lt;seconds&gt;; quit. A path is a GameObject's path in the hierarchy.
/// </summary>
static class Commands
{
	/// <summary>Runs one command line; false when it asks to quit.</summary>
	public static bool Run(string line, Action frame)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "screen":
				Console.Write(Player.Dump());
				return true;
			case "wait":
				float seconds;
				if (!float.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
				{
					Console.WriteLine("? wait <seconds>");
					return true;
				}
				float end = Time.unscaledTime + seconds;
				while (Time.unscaledTime < end - 1e-5f && !Player.QuitRequested)
					frame();
				return true;
			case "call":
				Call(rest);
				return true;
			case "type":
				TypeText(rest);
				return true;
			case "quit":
				return false;
			default:
				Console.WriteLine("? commands: screen | call <path> <Component.Method> [arg] | type <path> <text> | wait <seconds> | quit");
				return true;
		}
	}

	static GameObject Find(string path)
	{
		GameObject go = Player.Find(path);
		if (go == null)
			Console.WriteLine("? no object " + path);
		return go;
	}

	static void TypeText(string rest)
	{
		string[] words = rest.Split(new[] { ' ' }, 2);
		GameObject go = Find(words[0]);
		if (go == null)
			return;
		InputField input = go.GetComponent<InputField>();
		if (input == null)
		{
			Console.WriteLine("? no InputField on " + words[0]);
			return;
		}
		input.text = words.Length > 1 ? words[1] : "";
		input.onEndEdit.Invoke(input.text);
	}

	/// <summary>What a button's Inspector listener does: calls that method on that object's component.</summary>
	static void Call(string rest)
	{
		string[] words = rest.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		int dot = words.Length > 1 ? words[1].LastIndexOf('.') : -1;
		if (dot < 0)
		{
			Console.WriteLine("? call <path> <Component.Method> [arg]");
			return;
		}
		GameObject go = Find(words[0]);
		if (go == null)
			return;
		string componentName = words[1].Substring(0, dot);
		string methodName = words[1].Substring(dot + 1);
		string arg = words.Length > 2 ? words[2] : null;
		Component c = go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == componentName || x.GetType().FullName == componentName);
		if (c == null)
		{
			Console.WriteLine("? no " + componentName + " on " + words[0]);
			return;
		}
		int count = arg == null ? 0 : 1;
		MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == count);
		if (m == null)
		{
			Console.WriteLine("? no " + componentName + "." + methodName + " taking " + count + " argument(s)");
			return;
		}
		object[] args = null;
		if (arg != null)
		{
			object value;
			if (!Convert(arg, m.GetParameters()[0].ParameterType, out value))
				return;
			args = new[] { value };
		}
		try
		{
			m.Invoke(c, args);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException);
		}
	}

	// an object argument is given by its path, as the Inspector names an object of the scene
	static bool Convert(string arg, System.Type type, out object value)
	{
		value = null;
		if (type == typeof(string))
			value = arg;
		else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
		{
			GameObject go = Find(arg);
			if (go == null)
				return false;
			value = type == typeof(GameObject) ? (object)go : go.GetComponent(type);
			if (value as Component == null && type != typeof(GameObject))
			{
				Console.WriteLine("? no " + type.Name + " on " + arg);
				return false;
			}
		}
		else
		{
			try
			{
				value = type.IsEnum ? Enum.Parse(type, arg, true) : System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
			{
				Console.WriteLine("? " + arg + " is not a " + type.Name);
				return false;
			}
		}
		return true;
	}
}
