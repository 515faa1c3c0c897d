// Stand-in for Unity's SceneManager and AsyncOperation: scenes come from the Engine's registered scene list.
using System;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName, null); }

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation();
			Engine.RequestScene(sceneName, op);
			return op;
		}
	}
}

namespace UnityEngine
{
	public class AsyncOperation : CustomYieldInstruction
	{
		internal int mDoneAfterFrame = int.MaxValue;
		internal float mProgress;

		public bool allowSceneActivation { get; set; } = true;
		public bool isDone { get { return Time.frameCount > mDoneAfterFrame; } }
		public float progress { get { return isDone ? 1f : mProgress; } }
		public override bool keepWaiting { get { return !isDone; } }
	}
}
