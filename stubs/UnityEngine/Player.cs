// Stand-in for the Unity player loop, driven from outside: Frame, Run, Reset, Dump, Find, Scenes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Player
	{
		// scene name -> creates that scene's root objects
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		// "Class.field": serialized fields the scenes and prefabs leave None (a target the code sets as it runs): no blank part fills them
		public static readonly HashSet<string> Unassigned = new HashSet<string>();
		// errors and exceptions logged since the last Reset
		public static readonly List<string> Errors = new List<string>();
		// the pages Application.OpenURL handed to the system's browser since the last Reset
		public static readonly List<string> OpenedURLs = new List<string>();
		// pace frames to the wall clock (one fixed step of real time a frame)
		public static bool RealTime;
		public static bool QuitRequested { get { return Application.s_Quit; } }

		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static double s_NextFrame;

		public static void Frame()
		{
			if (RealTime)
			{
				double wait = s_NextFrame - s_Clock.Elapsed.TotalSeconds;
				if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
				s_NextFrame = Math.Max(s_NextFrame, s_Clock.Elapsed.TotalSeconds - 1) + Time.fixedDeltaTime;
			}
			Time.Advance(Time.fixedDeltaTime);
			Input.Step();
			Engine.ProcessDestroys();
			SceneManagement.SceneManager.ProcessPending();
			Engine.RunStarts();
			if (Time.timeScale > 0f)
			{
				Time.s_InFixed = true;
				try
				{
					Engine.CallAll("FixedUpdate");
					Animator.StepAll(true);
					Physics2D.Step();
					Scheduler.Resume(Scheduler.Phase.FixedUpdate);
				}
				finally { Time.s_InFixed = false; }
			}
			NavMeshAgent.StepAll(Time.deltaTime);
			Engine.CallAll("Update");
			Scheduler.RunInvokes();
			Scheduler.Resume(Scheduler.Phase.Update);
			Animator.StepAll(false);
			Engine.CallAll("LateUpdate");
			Scheduler.Resume(Scheduler.Phase.EndOfFrame);
			Engine.ProcessDestroys();
		}

		public static void Run(float seconds)
		{
			float end = Time.s_Unscaled + seconds;
			while (Time.s_Unscaled < end - 1e-5f && !Application.s_Quit) Frame();
		}

		public static void Reset()
		{
			// what an OnDestroy makes on the way (a singleton asked for again) goes too
			for (int pass = 0; pass < 10 && Engine.Roots().Count > 0; pass++)
				foreach (Transform t in Engine.Roots()) Engine.DestroyNow(t.gameObject);
			Engine.Reset();
			Scheduler.Reset();
			SceneManagement.SceneManager.Reset();
			Resources.Reset();
			Application.s_Persistent = null;
			PlayerPrefs.Reset();
			Physics2D.Reset();
			Input.Reset();
			Time.Reset();
			Application.s_Quit = false;
			Application.s_Persistent = null;
			lock (Errors) Errors.Clear();
			OpenedURLs.Clear();
		}

		/// <summary>The mouse from the next frame on: at that screen point, its left button held or not.</summary>
		public static void Mouse(Vector3 position, bool held)
		{
			Input.s_SetPosition = position;
			Input.s_SetHeld = held;
		}

		public static GameObject Find(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string[] parts = path.Trim('/').Split('/');
			foreach (Transform root in Engine.Roots())
			{
				if (root.gameObject.name != parts[0]) continue;
				Transform t = root;
				for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		public static string Dump()
		{
			var sb = new StringBuilder();
			foreach (Transform root in Engine.Roots())
				Dump(root, 0, sb);
			return sb.ToString();
		}

		static void Dump(Transform t, int depth, StringBuilder sb)
		{
			GameObject go = t.gameObject;
			if (!go.activeInHierarchy) return;
			sb.Append(new string(' ', depth * 2)).Append(go.name);
			foreach (Component c in go.m_Components)
			{
				if (c.m_Destroyed || (c is Behaviour && !((Behaviour)c).enabled)) continue;
				string kind = UiKind(c.GetType());
				if (kind == null) continue;
				switch (kind)
				{
					case "Text":
						sb.Append(" \"").Append(Flat(Prop(c, "text"))).Append('"');
						break;
					case "InputField":
						sb.Append(" [InputField \"").Append(Flat(Prop(c, "text"))).Append("\"]");
						break;
					case "Toggle":
						sb.Append(" [Toggle ").Append(Equals(Prop(c, "isOn"), true) ? "on" : "off").Append(']');
						break;
					case "Button":
						sb.Append(Equals(Prop(c, "interactable"), false) ? " [Button disabled]" : " [Button]");
						break;
				}
			}
			sb.Append('\n');
			foreach (Transform c in t.m_Children.ToArray()) Dump(c, depth + 1, sb);
		}

		static string UiKind(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
				if (t.Namespace == "UnityEngine.UI" && (t.Name == "Text" || t.Name == "Button" || t.Name == "Toggle" || t.Name == "InputField"))
					return t.Name;
			return null;
		}

		static object Prop(object o, string name)
		{
			PropertyInfo p = o.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			if (p != null) return p.GetValue(o);
			FieldInfo f = o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
			return f != null ? f.GetValue(o) : null;
		}

		static string Flat(object s)
		{
			return s == null ? "" : s.ToString().Replace("\r", "").Replace("\n", "\\n");
		}
	}
}
