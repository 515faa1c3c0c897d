// Stand-in for Unity's Time: simulated time, every frame is 1/30 s; timeScale scales the game time.
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal const double Frame = 1.0 / 30.0;
		internal static double sTime, sRealtime;
		static float sDelta, sUnscaledDelta, sScale = 1f;
		static int sFrame;

		public static float timeScale { get { return sScale; } set { sScale = Math.Max(0f, value); } }
		public static float deltaTime { get { return sDelta; } }
		public static float unscaledDeltaTime { get { return sUnscaledDelta; } }
		public static float time { get { return (float)sTime; } }
		public static float realtimeSinceStartup { get { return (float)sRealtime; } }
		public static int frameCount { get { return sFrame; } }

		internal static void Advance()
		{
			sFrame++;
			sUnscaledDelta = (float)Frame;
			sDelta = (float)(Frame * sScale);
			sTime += Frame * sScale;
			sRealtime += Frame;
		}

		internal static void Reset()
		{
			sTime = sRealtime = 0;
			sDelta = sUnscaledDelta = 0f;
			sScale = 1f;
			sFrame = 0;
		}
	}
}
