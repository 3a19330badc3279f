using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The animation events of the clips the code waits for. There are no clips, so once the animator
/// an object holds has played its state through, the start calls the event methods as the clip would.
/// </summary>
static class Clips
{
	class Clip
	{
		public string owner;
		public string animator;
		public string target;
		public string[] events;
	}

	static readonly Clip[] clips =
	{
		new Clip { owner = "Cover", animator = "coverAnimator", target = "CoverAnimation", events = new[] { "LogoPlayComplete", "ConnectWorld" } },
		new Clip { owner = "SceneOpenController", animator = "ani", target = "SceneOpenController", events = new[] { "PlayAnimationEnd" } },
	};

	static readonly HashSet<Object> played = new HashSet<Object>();

	/// <summary>Called after each frame.</summary>
	public static void Step()
	{
		foreach (Clip clip in clips)
		{
			Type owner = SceneTable.Find(clip.owner);
			Type target = SceneTable.Find(clip.target);
			if (owner == null || target == null)
				continue;
			FieldInfo field = owner.GetField(clip.animator, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			foreach (Object o in Object.FindObjectsOfType(owner))
			{
				Animator animator = field == null ? null : field.GetValue(o) as Animator;
				if (played.Contains(o) || animator == null || !animator.isActiveAndEnabled)
					continue;
				AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
				if (state.IsName("") || state.normalizedTime < 1f)
					continue;
				played.Add(o);
				Object t = Object.FindObjectOfType(target);
				if (t == null)
					continue;
				foreach (string name in clip.events)
				{
					Console.WriteLine("start: clip event " + clip.target + "." + name);
					try
					{
						target.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(t, null);
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException);
					}
				}
			}
		}
	}
}
