// Stand-in for UnityEngine.ParticleSystem (Unity 5): play state and the system's clock; no particles are made.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public float duration { get; set; } = 5f;
		public float playbackSpeed { get; set; } = 1f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;

		bool m_Playing;
		bool m_Paused;
		float m_StartedAt;
		float m_Elapsed;
		// After Stop, the particles already out live on for their lifetime unless cleared.
		float m_StoppedAt = float.NegativeInfinity;

		// Seconds into the current cycle; without looping it stops at duration.
		float Elapsed()
		{
			return m_Playing && !m_Paused ? m_Elapsed + Time.time - m_StartedAt : m_Elapsed;
		}

		public float time
		{
			get
			{
				float t = Elapsed() - startDelay;
				if (t < 0f)
					return 0f;
				if (loop)
					return duration > 0f ? t % duration : 0f;
				return Mathf.Min(t, duration);
			}
			set
			{
				m_Elapsed = value + startDelay;
				m_StartedAt = Time.time;
			}
		}

		public bool isPlaying
		{
			get { return m_Playing && !m_Paused && (loop || Elapsed() < startDelay + duration); }
		}

		public bool isPaused
		{
			get { return m_Paused; }
		}

		public bool isStopped
		{
			get { return !IsAlive(); }
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			if (!m_Playing || m_Paused)
			{
				if (!m_Playing)
					m_Elapsed = 0f;
				m_StartedAt = Time.time;
			}
			m_Playing = true;
			m_Paused = false;
			if (withChildren)
				foreach (var p in Children())
					p.Play(false);
		}

		public void Pause()
		{
			Pause(true);
		}

		public void Pause(bool withChildren)
		{
			if (m_Playing && !m_Paused)
			{
				m_Elapsed = Elapsed();
				m_Paused = true;
			}
			if (withChildren)
				foreach (var p in Children())
					p.Pause(false);
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			m_Elapsed = Elapsed();
			if (m_Playing && m_Elapsed > startDelay)
				m_StoppedAt = Time.time;
			m_Playing = false;
			m_Paused = false;
			if (withChildren)
				foreach (var p in Children())
					p.Stop(false);
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
		{
			m_StoppedAt = float.NegativeInfinity;
			if (withChildren)
				foreach (var p in Children())
					p.Clear(false);
		}

		// Runs the clock on by t seconds (from the start when restart is set) and leaves the system paused there.
		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			m_Elapsed = (restart ? 0f : Elapsed()) + t;
			m_Playing = true;
			m_Paused = true;
			if (withChildren)
				foreach (var p in Children())
					p.Simulate(t, false, restart);
		}

		// Alive while it plays, or while the last particles emitted may still live.
		public bool IsAlive()
		{
			return IsAlive(true);
		}

		public bool IsAlive(bool withChildren)
		{
			bool alive;
			if (m_Playing)
				alive = loop || Elapsed() < startDelay + duration + startLifetime;
			else
				alive = Time.time < m_StoppedAt + startLifetime;
			if (!alive && withChildren)
				foreach (var p in Children())
					if (p.IsAlive(false))
						return true;
			return alive;
		}

		ParticleSystem[] Children()
		{
			var all = GetComponentsInChildren<ParticleSystem>();
			return System.Array.FindAll(all, p => p != this);
		}
	}
}
