// Stand-in for the Unity engine's Time: the clock Host.Frame advances, scaled by timeScale; no wall clock.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		static float delta;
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

		public static int frameCount
		{
			get { return frames; }
		}

		internal static void Advance(float dt)
		{
			frames++;
			delta = dt * timeScale;
			now += delta;
		}

		internal static void Reset()
		{
			now = 0;
			delta = 0f;
			frames = 0;
			timeScale = 1f;
		}
	}
}
