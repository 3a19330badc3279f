// Stand-in for UnityEngine.Time: each frame advances the clock by one fixed step (scaled by timeScale).
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time, s_Unscaled, s_Delta, s_UnscaledDelta, s_Real, s_FixedTime;
		internal static int s_Frame;
		internal static bool s_InFixed;
		static float s_TimeScale = 1f;

		public static float time { get { return s_InFixed ? s_FixedTime : s_Time; } }
		public static float unscaledTime { get { return s_Unscaled; } }
		/// <summary>
		/// Inside the fixed step this gives fixedDeltaTime times timeScale, unlike Unity, which
		/// returns fixedDeltaTime unchanged there, so the two differ whenever timeScale is not 1.
		/// </summary>
		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime * s_TimeScale : s_Delta; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
		public static float smoothDeltaTime { get { return s_Delta; } }
		public static float fixedTime { get { return s_FixedTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float realtimeSinceStartup { get { return s_Real; } }
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoad; } }
		internal static float s_LevelLoad;
		public static int frameCount { get { return s_Frame; } }
		public static int captureFramerate { get; set; }
		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float step)
		{
			s_Frame++;
			s_UnscaledDelta = step;
			s_Unscaled += step;
			s_Real += step;
			s_Delta = step * s_TimeScale;
			s_Time += s_Delta;
			s_FixedTime = s_Time;
		}

		internal static void Reset()
		{
			s_Time = s_Unscaled = s_Delta = s_UnscaledDelta = s_Real = s_FixedTime = s_LevelLoad = 0f;
			s_Frame = 0;
			s_TimeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
