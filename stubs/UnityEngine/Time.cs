// Stand-in for UnityEngine (engine): Time, advanced only by EngineLoop.Frame.
namespace UnityEngine
{
	/// <summary>Clocks moved by the host's frames only. Within a frame, unscaledTime/
	/// realtimeSinceStartup/frameCount are the values at the frame's start; they advance when it ends.</summary>
	public static class Time
	{
		internal static double s_Time;
		internal static double s_UnscaledTime;
		internal static double s_Realtime;
		private static float s_TimeScale = 1f;

		/// <summary>Scaled: 0 while timeScale is 0.</summary>
		public static float deltaTime { get; private set; }

		public static float unscaledDeltaTime { get; private set; }

		public static float unscaledTime
		{
			get { return (float)s_UnscaledTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)s_Realtime; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		public static int frameCount { get; private set; }

		internal static void BeginFrame(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * s_TimeScale;
		}

		internal static void EndFrame(float dt)
		{
			s_Time += deltaTime;
			s_UnscaledTime += dt;
			s_Realtime += dt;
			frameCount++;
		}
	}
}
