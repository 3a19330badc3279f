// Stand-in for DOTween (Demigiant): the running tweens, moved on by a hidden component each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	/// <summary>The hidden object whose Update moves every tween on.</summary>
	public class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			float scale = Time.timeScale;
			TweenManager.Update(Time.deltaTime, scale > 0 ? Time.deltaTime / scale : Time.fixedDeltaTime);
		}
	}
}

namespace DG.Tweening
{
	static class TweenManager
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static Core.DOTweenComponent driver;

		public static void Add(Tween t)
		{
			if (driver == null)
			{
				// After an engine reset the old tweens went with their objects.
				tweens.Clear();
				var go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<Core.DOTweenComponent>();
			}
			tweens.Add(t);
		}

		public static void Update(float deltaTime, float unscaledDeltaTime)
		{
			foreach (var t in tweens.ToArray())
			{
				if (!t.Advance(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime))
					tweens.Remove(t);
			}
		}

		/// <summary>Kills the tweens whose target or id is the given object; how many.</summary>
		public static int Kill(object targetOrId, bool complete)
		{
			int n = 0;
			foreach (var t in tweens.ToArray())
			{
				if (Equals(t.target, targetOrId) || Equals(t.id, targetOrId))
				{
					tweens.Remove(t);
					t.DoKill(complete);
					n++;
				}
			}
			return n;
		}

		public static void Kill(Tween t, bool complete)
		{
			tweens.Remove(t);
			t.DoKill(complete);
		}

		public static int KillAll(bool complete)
		{
			var all = tweens.ToArray();
			tweens.Clear();
			foreach (var t in all)
				t.DoKill(complete);
			return all.Length;
		}
	}
}
