// Stand-in for the Unity engine's Time: the clock Host.Frame advances (scaled and unscaled), no wall clock.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		static double real;
		static float delta;
		static float unscaledDelta;
		static int frames;

		public static float timeScale = 1f;

		public static float time
		{
			get { return (float)now; }
		}

		public static float deltaTime
		{
			get { return delta; }
		}

		public static float unscaledDeltaTime
		{
			get { return unscaledDelta; }
		}

		public static int frameCount
		{
			get { return frames; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)real; }
		}

		internal static void Advance(float dt)
		{
			frames++;
			unscaledDelta = dt;
			delta = dt * timeScale;
			now += delta;
			real += dt;
		}

		internal static void Reset()
		{
			now = 0;
			real = 0;
			delta = 0f;
			unscaledDelta = 0f;
			frames = 0;
			timeScale = 1f;
		}
	}
}
