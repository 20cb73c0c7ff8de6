// Stand-in for the Unity engine (UnityEngine): Time. UnityHost.Step advances it by
// UnityHost.FrameTime: time/deltaTime scaled by timeScale, realtimeSinceStartup not. Inside
// FixedUpdate deltaTime is fixedDeltaTime, as in Unity.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time;
		internal static double s_fixedTime;
		private static double s_realtime;
		private static float s_deltaTime;
		private static float s_timeScale = 1f;
		private static int s_frameCount;
		private static bool s_inFixedStep;

		public static float time { get { return (float)(s_inFixedStep ? s_fixedTime : s_time); } }

		// The last frame's scaled length (0 before the first frame).
		public static float deltaTime { get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; } }

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0f ? 0f : value; }
		}

		public static float realtimeSinceStartup { get { return (float)s_realtime; } }

		public static int frameCount { get { return s_frameCount; } }

		internal static void BeginFrame(float frameTime)
		{
			++s_frameCount;
			s_deltaTime = frameTime * s_timeScale;
			s_realtime += frameTime;
			s_time += s_deltaTime;
		}

		// Starts the next fixed step if the fixed clock is behind the frame's time.
		internal static bool BeginFixedStep()
		{
			if (fixedDeltaTime <= 0f || s_fixedTime + fixedDeltaTime > s_time + 1e-5)
				return false;
			s_fixedTime += fixedDeltaTime;
			s_inFixedStep = true;
			return true;
		}

		internal static void EndFixedStep()
		{
			s_inFixedStep = false;
		}

		internal static void Reset()
		{
			s_time = s_fixedTime = s_realtime = 0;
			s_deltaTime = 0f;
			s_timeScale = 1f;
			s_frameCount = 0;
			s_inFixedStep = false;
			fixedDeltaTime = 0.02f;
		}
	}
}
