// Stand-in for UnityEngine.AudioClip / AudioSource (Unity 5): what plays and for how long; no sound is made.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }

		bool m_Playing;
		bool m_Paused;
		float m_StartedAt;
		float m_Played;

		// A clip plays for its length (forever when looping), on the unscaled clock as audio does.
		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Paused || clip == null)
					return false;
				return loop || m_Played + Time.unscaledTime - m_StartedAt < clip.length;
			}
		}

		public float time
		{
			get
			{
				if (clip == null || clip.length <= 0f)
					return 0f;
				float t = m_Playing && !m_Paused ? m_Played + Time.unscaledTime - m_StartedAt : m_Played;
				return loop ? t % clip.length : Mathf.Min(t, clip.length);
			}
		}

		public void Play()
		{
			m_Playing = true;
			m_Paused = false;
			m_Played = 0f;
			m_StartedAt = Time.unscaledTime;
		}

		public void Pause()
		{
			if (!m_Playing || m_Paused)
				return;
			m_Played += Time.unscaledTime - m_StartedAt;
			m_Paused = true;
		}

		public void UnPause()
		{
			if (!m_Paused)
				return;
			m_Paused = false;
			m_StartedAt = Time.unscaledTime;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_Played = 0f;
		}
	}
}
