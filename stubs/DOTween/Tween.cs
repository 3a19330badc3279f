// Stand-in for DOTween (Demigiant): a value moved from its start to an end over time, on the engine's frame clock.
using System;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public abstract class Tween
	{
		public object id;
		public object target;
		public TweenCallback onComplete;
		public TweenCallback onUpdate;
		public TweenCallback onKill;

		internal float duration;
		internal float delay;
		internal Ease ease = Ease.OutQuad;
		internal bool isIndependentUpdate;
		internal bool active = true;
		internal bool playing = true;
		float elapsedDelay;
		float elapsed;
		bool started;

		public float Duration() { return duration; }
		public bool IsActive() { return active; }
		public bool IsPlaying() { return active && playing; }

		/// <summary>Reads the start value (once the delay is over).</summary>
		protected abstract void Startup();
		/// <summary>Sets the value at the eased position (0 start, 1 end).</summary>
		protected abstract void Apply(float position);

		/// <summary>Moves time on by dt; false once the tween has ended.</summary>
		internal bool Advance(float dt)
		{
			if (!active)
				return false;
			if (!playing)
				return true;
			if (elapsedDelay < delay)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay)
					return true;
				dt = elapsedDelay - delay;
			}
			if (!started)
			{
				started = true;
				Startup();
			}
			elapsed += dt;
			bool end = elapsed >= duration;
			Apply(end ? 1f : EaseCurve.Evaluate(ease, elapsed / duration));
			if (onUpdate != null)
				onUpdate();
			if (end)
			{
				active = false;
				if (onComplete != null)
					onComplete();
				if (onKill != null)
					onKill();
				return false;
			}
			return true;
		}

		/// <summary>Stops the tween; with complete, it first jumps to its end and calls OnComplete.</summary>
		internal void DoKill(bool complete)
		{
			if (!active)
				return;
			active = false;
			if (complete)
			{
				if (!started)
				{
					started = true;
					Startup();
				}
				Apply(1f);
				if (onComplete != null)
					onComplete();
			}
			if (onKill != null)
				onKill();
		}
	}

	public class Tweener : Tween
	{
		readonly Action startup;
		readonly Action<float> apply;

		internal Tweener(object target, float duration, Action startup, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.startup = startup;
			this.apply = apply;
			TweenManager.Add(this);
		}

		protected override void Startup()
		{
			if (startup != null)
				startup();
		}

		protected override void Apply(float position)
		{
			apply(position);
		}
	}
}
