// Stand-in for the Mintegral ads SDK's calls. It shows nothing. After setConsentStatusInfoType/initMTGSDK and
// loadRewardedVideoPluginsForAdUnits, requestRewardedVideo(unit) makes that unit's video ready (onRewardedVideoLoadedEvent);
// showRewardedVideo(unit) raises onRewardedVideoShownEvent and, one simulated (realtime) second later,
// onRewardedVideoClosedEvent with converted = true (watched). Failures go to the Failed / ShownFailed events.
using System.Collections.Generic;

public static class Mintegral
{
	private static bool sInitialized;
	private static readonly HashSet<string> sRewardedUnits = new HashSet<string>();
	private static readonly HashSet<string> sReadyUnits = new HashSet<string>();

	public static void setConsentStatusInfoType(int status)
	{
		// Consent does not change what the stand-in does: it shows nothing either way.
	}

	public static void initMTGSDK(string appId, string appKey)
	{
		sInitialized = !string.IsNullOrEmpty(appId) && !string.IsNullOrEmpty(appKey);
	}

	public static void loadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
	{
		if (adUnitIds == null) return;
		foreach (string id in adUnitIds) sRewardedUnits.Add(id);
	}

	public static void requestRewardedVideo(string adUnitId)
	{
		if (!sInitialized) { MintegralManager.RaiseFailed("SDK not initialized"); return; }
		if (!sRewardedUnits.Contains(adUnitId)) { MintegralManager.RaiseFailed("unknown ad unit " + adUnitId); return; }
		sReadyUnits.Add(adUnitId);
		MintegralManager.RaiseLoaded(adUnitId);
	}

	public static bool isVideoReadyToPlay(string adUnitId)
	{
		return sInitialized && sReadyUnits.Contains(adUnitId);
	}

	public static void showRewardedVideo(string adUnitId)
	{
		if (!isVideoReadyToPlay(adUnitId)) { MintegralManager.RaiseShownFailed(adUnitId); return; }
		sReadyUnits.Remove(adUnitId);
		MintegralManager.PlayVideo(adUnitId);
	}
}
