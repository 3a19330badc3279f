// Stand-in for DOTween (Demigiant): the easing curves.
using System;

namespace DG.Tweening
{
	/// <summary>
	/// This stub lacks the Flash, InFlash, OutFlash and InOutFlash eases that DOTween's Ease has.
	/// </summary>
	public enum Ease
	{
		Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce
	}

	static class EaseCurve
	{
		const float HalfPi = (float)(Math.PI / 2);

		/// <summary>The eased position for the time fraction t in [0, 1].</summary>
		public static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				// Unset gives a linear curve here, while DOTween turns an unset ease into its
				// default ease, OutQuad unless changed.
				case Ease.Unset:
				case Ease.Linear: return t;
				case Ease.InSine: return 1 - (float)Math.Cos(t * HalfPi);
				case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
				case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return -t * (t - 2);
				case Ease.InOutQuad: return InOut(t, 2);
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return Out(t, 3);
				case Ease.InOutCubic: return InOut(t, 3);
				case Ease.InQuart: return (float)Math.Pow(t, 4);
				case Ease.OutQuart: return Out(t, 4);
				case Ease.InOutQuart: return InOut(t, 4);
				case Ease.InQuint: return (float)Math.Pow(t, 5);
				case Ease.OutQuint: return Out(t, 5);
				case Ease.InOutQuint: return InOut(t, 5);
				case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
				case Ease.OutExpo: return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
				case Ease.InOutExpo:
					if (t == 0 || t == 1) return t;
					return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1 - 0.5f * (float)Math.Pow(2, -20 * t + 10);
				case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
				case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
				case Ease.InOutCirc:
					return t < 0.5f ? 0.5f * (1 - (float)Math.Sqrt(1 - 4 * t * t)) : 0.5f * ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1);
				// The Back curves use the fixed overshoot 1.70158, DOTween's default, with no way
				// to pass another value as DOTween allows.
				case Ease.InBack: return t * t * (2.70158f * t - 1.70158f);
				case Ease.OutBack: { float u = t - 1; return u * u * (2.70158f * u + 1.70158f) + 1; }
				case Ease.InOutBack:
					return t < 0.5f ? 0.5f * Evaluate(Ease.InBack, 2 * t) : 0.5f * Evaluate(Ease.OutBack, 2 * t - 1) + 0.5f;
				case Ease.InElastic: return 1 - Evaluate(Ease.OutElastic, 1 - t);
				case Ease.OutElastic:
					if (t == 0 || t == 1) return t;
					return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
				case Ease.InOutElastic:
					return t < 0.5f ? 0.5f * Evaluate(Ease.InElastic, 2 * t) : 0.5f * Evaluate(Ease.OutElastic, 2 * t - 1) + 0.5f;
				case Ease.InBounce: return 1 - Evaluate(Ease.OutBounce, 1 - t);
				case Ease.OutBounce:
					if (t < 1 / 2.75f) return 7.5625f * t * t;
					if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
				case Ease.InOutBounce:
					return t < 0.5f ? 0.5f * Evaluate(Ease.InBounce, 2 * t) : 0.5f * Evaluate(Ease.OutBounce, 2 * t - 1) + 0.5f;
			}
			return t;
		}

		static float Out(float t, int power)
		{
			return 1 - (float)Math.Pow(1 - t, power);
		}

		static float InOut(float t, int power)
		{
			return t < 0.5f ? 0.5f * (float)Math.Pow(2 * t, power) : 1 - 0.5f * (float)Math.Pow(2 - 2 * t, power);
		}
	}
}
