// Stand-in for the Mintegral SDK's MintegralManager: the static callback events, raised by the Mintegral stand-in.
// A hidden DontDestroyOnLoad instance times the one simulated second a shown video "plays".
using System;
using System.Collections;
using UnityEngine;

public class MintegralManager : MonoBehaviour
{
	public class MTGRewardData
	{
		public bool converted;

		public override string ToString()
		{
			return "MTGRewardData(converted: " + converted + ")";
		}
	}

	public static event Action<string> onRewardedVideoLoadedEvent;
	public static event Action<string> onRewardedVideoFailedEvent;
	public static event Action<string> onRewardedVideoShownFailedEvent;
	public static event Action onRewardedVideoShownEvent;
	public static event Action<string> onRewardedVideoClickedEvent;
	public static event Action<MTGRewardData> onRewardedVideoClosedEvent;

	private static MintegralManager sInstance;

	internal static void RaiseLoaded(string adUnitId) { if (onRewardedVideoLoadedEvent != null) onRewardedVideoLoadedEvent(adUnitId); }
	internal static void RaiseFailed(string errorMsg) { if (onRewardedVideoFailedEvent != null) onRewardedVideoFailedEvent(errorMsg); }
	internal static void RaiseShownFailed(string adUnitId) { if (onRewardedVideoShownFailedEvent != null) onRewardedVideoShownFailedEvent(adUnitId); }

	internal static void PlayVideo(string adUnitId)
	{
		if (sInstance == null)
		{
			GameObject go = new GameObject("MintegralManager");
			DontDestroyOnLoad(go);
			sInstance = go.AddComponent<MintegralManager>();
		}
		sInstance.StartCoroutine(sInstance.Watch(adUnitId));
	}

	private IEnumerator Watch(string adUnitId)
	{
		if (onRewardedVideoShownEvent != null) onRewardedVideoShownEvent();
		yield return new WaitForSecondsRealtime(1f);
		// The stub always reports converted = true after a fixed realtime second, with no
		// playback; in the Mintegral SDK the closed event's converted field tells whether the
		// viewer earned the reward.
		if (onRewardedVideoClosedEvent != null) onRewardedVideoClosedEvent(new MTGRewardData { converted = true });
	}
}
