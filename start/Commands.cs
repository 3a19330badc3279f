using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The typed commands: screen (and the pages the browser was asked to open); call &lt;path&gt; &lt;Component.Method&gt; [arg]; type &lt;path&gt; &lt;text&gt;;
/// touch &lt;path&gt; &lt;dx&gt; &lt;dy&gt; &lt;seconds&gt; (a finger on that object, at the screen's centre or, on an object of
/// the world with a collider, where the main camera shows it: down, moved by dx, dy pixels
/// evenly over the seconds as frames run, lifted; 0 0 0 is a tap, 0 0 1 a one-second hold, 300 0 0.05 a
/// swipe right); click &lt;path&gt; [&lt;dx&gt; &lt;dy&gt;] (the mouse pressed and released where the main camera shows that
/// object, moved by dx, dy pixels); client &lt;account&gt; &lt;Command&gt; [json] (another player's client on the game server
/// sends that command as that account, and its reply is printed); code &lt;path&gt; &lt;address&gt; (types into that input field
/// the last verification code the account server sent to that e-mail address or phone number, as its owner reads it);
/// wait &lt;seconds&gt;; quit. A path is a GameObject's path in the hierarchy; a part name[i] is the i-th
/// (from 0) child of that name. A word in double quotes may hold spaces; a line starting with # is a comment.
/// </summary>
static class Commands
{
	/// <summary>Runs one command line; false when it asks to quit.</summary>
	public static bool Run(string line, Action frame)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return true;
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "screen":
				Console.Write(Player.Dump());
				// what the system's browser was asked to open (Application.OpenURL)
				foreach (string url in Player.OpenedURLs)
					Console.WriteLine("browser: " + url);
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
			case "touch":
				Touch(rest, frame);
				return true;
			case "click":
				Click(rest, frame);
				return true;
			case "client":
				Client(rest);
				return true;
			case "code":
				Code(rest);
				return true;
			case "quit":
				return false;
			default:
				Console.WriteLine("? commands: screen | call <path> <Component.Method> [arg] | type <path> <text> | touch <path> <dx> <dy> <seconds> | click <path> [<dx> <dy>] | client <account> <Command> [json] | code <path> <address> | wait <seconds> | quit");
				return true;
		}
	}

	/// <summary>The game server's port, for the other players' clients.</summary>
	public static int GamePort;

	/// <summary>The account server, whose outbox holds the codes it sent.</summary>
	public static Servers.AccountServer Account;

	/// <summary>The player reads the code sent to their e-mail or phone and types it into the input field.</summary>
	static void Code(string rest)
	{
		string[] words = Words(rest, 2);
		if (words.Length < 2)
		{
			Console.WriteLine("? code <path> <address>");
			return;
		}
		string code = Account == null ? null : Account.LastCode(words[1]);
		if (code == null)
		{
			Console.WriteLine("? no code sent to " + words[1]);
			return;
		}
		TypeText("\"" + words[0] + "\" " + code);
	}

	static readonly System.Collections.Generic.Dictionary<string, Servers.GameClient> clients = new System.Collections.Generic.Dictionary<string, Servers.GameClient>();

	/// <summary>Another player: its client (one link an account, made at its first command) sends the command with the JSON arguments.</summary>
	static void Client(string rest)
	{
		string[] words = Words(rest, 3);
		if (words.Length < 2)
		{
			Console.WriteLine("? client <account> <Command> [json]");
			return;
		}
		Servers.GameClient client;
		if (!clients.TryGetValue(words[0], out client))
		{
			client = new Servers.GameClient("127.0.0.1", GamePort, words[0]);
			clients[words[0]] = client;
		}
		LitJson.JsonData args;
		try
		{
			args = words.Length > 2 ? LitJson.JsonMapper.ToObject(words[2]) : null;
		}
		catch (LitJson.JsonException)
		{
			Console.WriteLine("? not JSON: " + words[2]);
			return;
		}
		LitJson.JsonData reply = client.Call(words[1], args);
		string text = reply == null ? "no reply" : reply.ToJson();
		Console.WriteLine("client " + words[0] + ": " + (text.Length > 200 ? text.Substring(0, 200) + "..." : text));
	}

	static GameObject Find(string path)
	{
		GameObject go = Lookup(path);
		if (go == null)
			Console.WriteLine("? no object " + path);
		return go;
	}

	static GameObject Lookup(string path)
	{
		GameObject go = Player.Find(path);
		if (go == null && path.IndexOf('[') >= 0)
			go = FindIndexed(path.Trim('/').Split('/'));
		return go;
	}

	// a path whose parts may be name[i]: the i-th child of that name, in the order screen shows them
	static GameObject FindIndexed(string[] parts)
	{
		Transform[] level = Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToArray();
		Transform found = null;
		foreach (string part in parts)
		{
			string name = part;
			int index = 0;
			int open = part.LastIndexOf('[');
			if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index))
				name = part.Substring(0, open);
			Transform[] named = level.Where(t => t.name == name).ToArray();
			if (index >= named.Length)
				return null;
			found = named[index];
			level = Enumerable.Range(0, found.childCount).Select(i => found.GetChild(i)).ToArray();
		}
		return found == null ? null : found.gameObject;
	}

	// the words of a command, a "quoted" one may hold spaces; at most count words, the last takes the rest
	static string[] Words(string rest, int count)
	{
		var words = new System.Collections.Generic.List<string>();
		int i = 0;
		while (i < rest.Length)
		{
			if (rest[i] == ' ')
			{
				i++;
				continue;
			}
			if (words.Count == count - 1)
			{
				words.Add(rest.Substring(i).Trim().Trim('"'));
				break;
			}
			int end;
			if (rest[i] == '"')
			{
				end = rest.IndexOf('"', i + 1);
				if (end < 0)
					end = rest.Length;
				words.Add(rest.Substring(i + 1, end - i - 1));
				i = end + 1;
				continue;
			}
			end = rest.IndexOf(' ', i);
			if (end < 0)
				end = rest.Length;
			words.Add(rest.Substring(i, end - i));
			i = end;
		}
		return words.ToArray();
	}

	static void TypeText(string rest)
	{
		string[] words = Words(rest, 2);
		if (words.Length == 0)
			return;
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

	/// <summary>
	/// A finger on the object, as the event system passes it to the object's pointer handlers: down at the
	/// screen's centre, then each frame of the given seconds moved its share of (dx, dy) (a drag when it moves),
	/// then up (a click when it never moved).
	/// </summary>
	static void Touch(string rest, Action frame)
	{
		string[] words = Words(rest, 4);
		float dx = 0, dy = 0, seconds = 0;
		var inv = System.Globalization.CultureInfo.InvariantCulture;
		var number = System.Globalization.NumberStyles.Float;
		if (words.Length < 4 || !float.TryParse(words[1], number, inv, out dx) || !float.TryParse(words[2], number, inv, out dy) || !float.TryParse(words[3], number, inv, out seconds))
		{
			Console.WriteLine("? touch <path> <dx> <dy> <seconds>");
			return;
		}
		GameObject go = Find(words[0]);
		if (go == null)
			return;
		// an object of the world that a ray can meet: the finger goes down where the main camera shows it, for a frame at least
		bool world = go.GetComponent<Collider>() != null && Camera.main != null;
		Vector2 start = world ? (Vector2)Camera.main.WorldToScreenPoint(go.transform.position) : new Vector2(Screen.width / 2f, Screen.height / 2f);
		var finger = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { pointerId = 0, position = start, pressPosition = start, pointerPress = go, eligibleForClick = true };
		Send<UnityEngine.EventSystems.IPointerDownHandler>(go, h => h.OnPointerDown(finger));
		Player.Mouse(start, true);
		if (world && seconds <= 0)
			frame();
		float began = Time.unscaledTime;
		while (Time.unscaledTime < began + seconds - 1e-5f && !Player.QuitRequested && go != null)
		{
			frame();
			float share = Mathf.Min(1f, (Time.unscaledTime - began) / seconds);
			Vector2 at = start + new Vector2(dx, dy) * share;
			if (at == finger.position)
				continue;
			finger.delta = at - finger.position;
			finger.position = at;
			Player.Mouse(at, true);
			if (!finger.dragging)
			{
				finger.dragging = true;
				finger.eligibleForClick = false;
				Send<UnityEngine.EventSystems.IBeginDragHandler>(go, h => h.OnBeginDrag(finger));
			}
			Send<UnityEngine.EventSystems.IDragHandler>(go, h => h.OnDrag(finger));
		}
		if (go == null)
		{
			Player.Mouse(finger.position, false);
			return;
		}
		finger.delta = Vector2.zero;
		Send<UnityEngine.EventSystems.IPointerUpHandler>(go, h => h.OnPointerUp(finger));
		if (finger.dragging)
			Send<UnityEngine.EventSystems.IEndDragHandler>(go, h => h.OnEndDrag(finger));
		else
			Send<UnityEngine.EventSystems.IPointerClickHandler>(go, h => h.OnPointerClick(finger));
		Player.Mouse(finger.position, false);
	}

	/// <summary>
	/// The mouse's left button pressed for a frame and released for the next, on the spot of the screen where the
	/// main camera shows the object (its collider's centre, else its position), moved by dx, dy pixels.
	/// </summary>
	static void Click(string rest, Action frame)
	{
		string[] words = Words(rest, 3);
		float dx = 0, dy = 0;
		var inv = System.Globalization.CultureInfo.InvariantCulture;
		var number = System.Globalization.NumberStyles.Float;
		if (words.Length == 0 || words.Length == 2 || (words.Length == 3 && (!float.TryParse(words[1], number, inv, out dx) || !float.TryParse(words[2], number, inv, out dy))))
		{
			Console.WriteLine("? click <path> [<dx> <dy>]");
			return;
		}
		GameObject go = Find(words[0]);
		if (go == null)
			return;
		Camera camera = Camera.main;
		if (camera == null)
		{
			Console.WriteLine("? no main camera");
			return;
		}
		Collider collider = go.GetComponentInChildren<Collider>();
		Vector3 at = camera.WorldToScreenPoint(collider != null ? collider.bounds.center : go.transform.position) + new Vector3(dx, dy, 0f);
		Player.Mouse(at, true);
		frame();
		Player.Mouse(at, false);
		frame();
	}

	static void Send<T>(GameObject go, Action<T> handle) where T : class
	{
		foreach (Component c in go.GetComponents<Component>())
			if (c is T && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled))
				try
				{
					handle(c as T);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
	}

	/// <summary>What a button's Inspector listener does: calls that method on that object's component.</summary>
	static void Call(string rest)
	{
		string[] words = Words(rest, 3);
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
		// a listener may also call the object itself (GameObject.SetActive: a button that shows a form)
		object c = componentName == "GameObject" ? (object)go : go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == componentName || x.GetType().FullName == componentName);
		if (c == null)
		{
			Console.WriteLine("? no " + componentName + " on " + words[0]);
			return;
		}
		int count = arg == null ? 0 : 1;
		// of the methods of that name taking that many arguments, the one the argument converts to (a string last)
		MethodInfo[] methods = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(x => x.Name == methodName && x.GetParameters().Length == count)
			.OrderBy(x => count == 1 && x.GetParameters()[0].ParameterType == typeof(string) ? 1 : 0).ToArray();
		if (methods.Length == 0)
		{
			Console.WriteLine("? no " + componentName + "." + methodName + " taking " + count + " argument(s)");
			return;
		}
		MethodInfo m = methods[0];
		object[] args = null;
		if (arg != null)
		{
			object value = null;
			m = methods.FirstOrDefault(x => Convert(arg, x.GetParameters()[0].ParameterType, out value));
			if (m == null)
			{
				Console.WriteLine("? " + arg + " fits no " + componentName + "." + methodName);
				return;
			}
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
		else if (type == typeof(UnityEngine.EventSystems.PointerEventData))
		{
			// a tap: given by the path of the object tapped
			GameObject go = Lookup(arg);
			if (go == null)
				return false;
			value = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { pointerPress = go };
		}
		else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
		{
			GameObject go = Lookup(arg);
			if (go == null)
				return false;
			value = type == typeof(GameObject) ? (object)go : go.GetComponent(type);
			if (value as Component == null && type != typeof(GameObject))
				return false;
		}
		else
		{
			try
			{
				value = type.IsEnum ? Enum.Parse(type, arg, true) : System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
			{
				return false;
			}
		}
		return true;
	}
}
