// Stand-in for DOTween (Demigiant): the DO* shortcuts on engine objects.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 start = Vector3.zero;
			return new Tweener(target, duration, () => start = target.position, p => target.position = start + (endValue - start) * p);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 start = Vector3.zero;
			return new Tweener(target, duration, () => start = target.localPosition, p => target.localPosition = start + (endValue - start) * p);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			float start = 0;
			return new Tweener(target, duration, () => start = target.localPosition.x, p => {
				Vector3 v = target.localPosition;
				v.x = start + (endValue - start) * p;
				target.localPosition = v;
			});
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			float start = 0;
			return new Tweener(target, duration, () => start = target.localPosition.y, p => {
				Vector3 v = target.localPosition;
				v.y = start + (endValue - start) * p;
				target.localPosition = v;
			});
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			return new Tweener(target, duration, () => start = target.localScale, p => target.localScale = start + (endValue - start) * p);
		}

		/// <summary>
		/// Shakes the position about where it started: a new random offset within strength
		/// vibrato times a second (randomness is the spread of the direction in degrees, ignored
		/// here: each axis is drawn on its own), fading to nothing if fadeOut; ends where it began.
		/// </summary>
		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
		{
			Vector3 start = Vector3.zero;
			var random = new System.Random();
			float step = vibrato > 0 ? 1f / vibrato : duration;
			float next = 0;
			return new Tweener(target, duration, () => start = target.localPosition, p => {
				if (p >= 1f)
				{
					target.localPosition = start;
					return;
				}
				float time = p * duration;
				if (time < next)
					return;
				next = time + step;
				float k = fadeOut ? 1f - p : 1f;
				Vector3 offset = new Vector3(
					strength.x * k * (float)(random.NextDouble() * 2 - 1),
					strength.y * k * (float)(random.NextDouble() * 2 - 1),
					strength.z * k * (float)(random.NextDouble() * 2 - 1));
				if (snapping)
					offset = new Vector3((float)Math.Round(offset.x), (float)Math.Round(offset.y), (float)Math.Round(offset.z));
				target.localPosition = start + offset;
			}).SetEase(Ease.Linear);
		}

		/// <summary>Kills the tweens on this component; complete first jumps each to its end.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}
	}
}
