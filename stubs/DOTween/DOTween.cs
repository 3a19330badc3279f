// Stand-in for DOTween (Demigiant): the generic tweens and the global controls.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			float start = 0;
			return new Tweener(null, duration, () => start = getter(), p => setter(start + (endValue - start) * p));
		}

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			int start = 0;
			return new Tweener(null, duration, () => start = getter(), p => setter((int)Math.Round(start + (endValue - start) * (double)p)));
		}

		public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			Vector2 start = Vector2.zero;
			return new Tweener(null, duration, () => start = getter(), p => setter(start + (endValue - start) * p));
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			return new Tweener(null, duration, () => start = getter(), p => setter(start + (endValue - start) * p));
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			Color start = new Color(0, 0, 0, 0);
			return new Tweener(null, duration, () => start = getter(), p => setter(new Color(start.r + (endValue.r - start.r) * p, start.g + (endValue.g - start.g) * p, start.b + (endValue.b - start.b) * p, start.a + (endValue.a - start.a) * p)));
		}

		/// <summary>Moves only the alpha of a colour.</summary>
		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			float start = 0;
			return new Tweener(null, duration, () => start = getter().a, p => {
				Color c = getter();
				c.a = start + (endValue - start) * p;
				setter(c);
			});
		}

		/// <summary>Kills every tween with this target or id; complete first jumps each to its end.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			return TweenManager.Kill(targetOrId, complete);
		}

		public static int KillAll(bool complete = false)
		{
			return TweenManager.KillAll(complete);
		}
	}
}
