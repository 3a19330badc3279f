/*
 * Runs the game in a console process. It starts Host, hands its port and account to Commands, runs
 * the initialize methods and loads the scene SceneTable.Register names. It then loops, running one
 * typed command when one is waiting and otherwise one frame. A background thread feeds stdin lines
 * into a queue so that frames keep going while no input waits. Errors collected in Player.Errors
 * are printed after each frame and at the end.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: stands in for the Unity player holding the first scene. Starts the server stand-ins,
/// runs the RuntimeInitializeOnLoadMethod methods, loads the cover scene and runs frames, taking
/// the typed commands from stdin between them.
/// </summary>
static class Program
{
	/// <summary>
	/// How many entries of Player.Errors are already printed, so ShowErrors prints each error only
	/// once.
	/// </summary>
	static int errorsShown;

	static int Main(string[] args)
	{
		using (Host host = new Host())
		{
			host.Start();
			Commands.GamePort = host.game.Port;
			Commands.Account = host.account;
			Console.WriteLine("start: game server 127.0.0.1:" + host.game.Port + ", account server " + host.account.Url + ", assets " + host.assets);
			Console.WriteLine("start: settings " + host.settings + ", persistent data " + Application.persistentDataPath);

			RunInitializeMethods();
			string cover = SceneTable.Register();
			SceneManager.LoadScene(cover);
			Player.RealTime = true;

			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null)
					lines.Add(line);
				// Marks the queue finished at end of input, which lets the main loop stop once the
				// queue is drained.
				lines.CompleteAdding();
			}) { IsBackground = true };
			reader.Start();

			while (!Player.QuitRequested)
			{
				string line;
				if (lines.TryTake(out line))
				{
					if (Console.IsInputRedirected)
						Console.WriteLine("> " + line);
					// Commands.Run gets Frame so a command can run frames itself. A false result
					// ends the loop.
					if (!Commands.Run(line, Frame))
						break;
				}
				else if (lines.IsCompleted)
					break;
				else
					Frame();
			}
			Application.Quit();
			ShowErrors();
		}
		return 0;
	}

	static void Frame()
	{
		try
		{
			Player.Frame();
			Clips.Step();
		}
		catch (Exception e)
		{
			// Logs the exception rather than letting it escape, so one failing frame does not end
			// the loop.
			Debug.LogException(e);
		}
		ShowErrors();
	}

	static void ShowErrors()
	{
		lock (Player.Errors)
		{
			for (; errorsShown < Player.Errors.Count; errorsShown++)
				Console.WriteLine("! " + Player.Errors[errorsShown].Replace("\n", "\n! "));
		}
	}

	/// <summary>Every [RuntimeInitializeOnLoadMethod] static method of the Game assembly.</summary>
	static void RunInitializeMethods()
	{
		foreach (Type t in SceneTable.GameTypes())
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) || m.GetParameters().Length != 0)
					continue;
				Console.WriteLine("start: " + t.FullName + "." + m.Name + "()");
				try
				{
					m.Invoke(null, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
			}
		}
	}
}
