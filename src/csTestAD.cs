/*
 * Test harness for rewarded and interstitial ads. InitData initializes the Mintegral SDK,
 * registers the reward video unit and requests a video, while OnEnable and OnDisable attach and
 * detach handlers that log each ad event to the console and mLogText. Button methods request,
 * check or show ads, some through the csMovieAdController singleton, and IsReady requests a new
 * video whenever none is ready. Start only logs a sample reward calculation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DuplicatedHighlight;
using GoogleMobileAdsBridge;
using CoverView;
using Valvivel;
using Valvivel.Lang;
using Com.Valvivel;

public class csTestAD : MonoBehaviour {

	//REWARD
	private const string RewardVideo = "RewardVideo";
	public const string MTGSDK_RewardVideo_Unit = "55157";
	public const string MTGSDKAppIDForAndroid = "YOUR_MTG_APP_ID";
	public const string MTGSDKApiKeyForAndroid = "YOUR_MTG_API_KEY";
	public Text mLogText;
	/// <summary>
	/// Maps the RewardVideo key to an array of unit ids, here holding only MTGSDK_RewardVideo_Unit.
	/// </summary>
	Dictionary<string,string[]> _adUnitDict = new Dictionary<string, string[]>{
		{RewardVideo, new string[]{MTGSDK_RewardVideo_Unit}},
	};

	public float testValue= 5f;
	// Use this for initialization
	void Start () {
		int reward = 20;
		// With reward 20, the result is 1000 * 20 * 0.01 = 200 and CeilToInt keeps 200; any
		// fractional result would round up.
		int rewardCoin = Mathf.CeilToInt (1000f * reward * 0.01f);
		Debug.Log ("csTestAD : "+rewardCoin);
    }
		
	/// <summary>
	/// Initializes the SDK, registers the reward unit with the plugin, then requests the first
	/// video; the outcome is reported through the handlers attached in OnEnable.
	/// </summary>
	public void InitData() {
		initMTGSDK ();
		Mintegral.loadRewardedVideoPluginsForAdUnits (new string[]{ MTGSDK_RewardVideo_Unit });
		LoadRewardVideo();
	}


	public void LoadRewardVideo() {
		Mintegral.requestRewardedVideo(MTGSDK_RewardVideo_Unit);
	}

	void Update () {
	}


	public void ButtonActionTest() {
		Debug.Log ("ButtonActionTest");
	}

	public void ButtonAcitonLoad() {
		Mintegral.requestRewardedVideo(MTGSDK_RewardVideo_Unit);
	}

	public void ButtonActionShow() {
		csMovieAdController.GetInstance ().ShowAD ("TEST");
	}



	private void PlayVideo(string videoPath) {
		Debug.Log ("PlayVideo:"+videoPath);
		StartCoroutine(this.PlayVideoCoroutine(videoPath));
	}
	/// <summary>
	/// Plays the video co routine.
	/// </summary>
	/// <returns>The video co routine.</returns>
	/// <param name="videoPath">Video path.</param>
	private IEnumerator PlayVideoCoroutine(string videoPath) {
		// Plays the given file full screen on a white background with playback controls hidden,
		// then waits for the end of the frame.
		Handheld.PlayFullScreenMovie(videoPath, Color.white, FullScreenMovieControlMode.Hidden);
		yield return new WaitForEndOfFrame();
	}

	public void ButtonActionGoogleShow() {
		this.PlayVideo("downloaded_on_play_horizontal.mp4");
	}

	/// <summary>
	/// Queries readiness twice, once for the log and once for the result; when no video is ready it
	/// requests a new one and returns false.
	/// </summary>
	public bool IsReady() {
		Debug.Log ("IsReady  "+Mintegral.isVideoReadyToPlay (MTGSDK_RewardVideo_Unit));
		bool isState_Ready = Mintegral.isVideoReadyToPlay (MTGSDK_RewardVideo_Unit);
		if (isState_Ready) {
			return true;
		} else {
			this.LoadRewardVideo ();
			return false;
		}
	}
	#region mintegral call backs
	/// <summary>
	/// Scales _value by target aspect over screen aspect: on 1920x1080 the ratio is 1, so _value is
	/// returned unchanged; on 1080x1920 it is 1.778 / 0.5625 ≈ 3.16, so 2 becomes about 6.32.
	/// </summary>
	public static float MainCamOffset(float _value) {
		float targetAspect = 16.0f / 9.0f;  // (원하는 화면 비율로 변경하세요.)
		float nowWidth = Screen.width;
		float nowHeight = Screen.height;
		float windowaspect = nowWidth / nowHeight;
		float borderSize = targetAspect / windowaspect * _value;
		return borderSize;

	}

	/// <summary>
	/// Removing these same handlers in OnDisable keeps the static events from calling this
	/// component, or touching mLogText, while it is disabled or destroyed.
	/// </summary>
	void OnEnable() {
		MintegralManager.onRewardedVideoLoadedEvent += onRewardedVideoLoadedEvent;
		MintegralManager.onRewardedVideoFailedEvent += onRewardedVideoFailedEvent;
		MintegralManager.onRewardedVideoShownFailedEvent += onRewardedVideoShownFailedEvent;
		MintegralManager.onRewardedVideoShownEvent += onRewardedVideoShownEvent;
		MintegralManager.onRewardedVideoClickedEvent += onRewardedVideoClickedEvent;
		MintegralManager.onRewardedVideoClosedEvent += onRewardedVideoClosedEvent;
	}


	void OnDisable() {
		MintegralManager.onRewardedVideoLoadedEvent -= onRewardedVideoLoadedEvent;
		MintegralManager.onRewardedVideoFailedEvent -= onRewardedVideoFailedEvent;
		MintegralManager.onRewardedVideoShownFailedEvent -= onRewardedVideoShownFailedEvent;
		MintegralManager.onRewardedVideoShownEvent -= onRewardedVideoShownEvent;
		MintegralManager.onRewardedVideoClickedEvent -= onRewardedVideoClickedEvent;
		MintegralManager.onRewardedVideoClosedEvent -= onRewardedVideoClosedEvent;
	}

	void initMTGSDK() {
		Mintegral.setConsentStatusInfoType(1);
		Mintegral.initMTGSDK(MTGSDKAppIDForAndroid, MTGSDKApiKeyForAndroid);
	}

	void onRewardedVideoLoadedEvent(string adUnitId) {
		Debug.Log("onRewardedVideoLoadedEvent: " + adUnitId);
		mLogText.text="onRewardedVideoLoadedEvent: " + adUnitId;
	}

	void onRewardedVideoFailedEvent(string errorMsg) {
		Debug.Log("onRewardedVideoFailedEvent: " + errorMsg);
		mLogText.text="onRewardedVideoFailedEvent: " + errorMsg;
	}

	void onRewardedVideoShownFailedEvent(string adUnitId) {
		Debug.Log("onRewardedVideoShownFailedEvent: " + adUnitId);
		mLogText.text="onRewardedVideoShownFailedEvent: " + adUnitId;
	}

	void onRewardedVideoShownEvent() {
		Debug.Log("onRewardedVideoShownEvent");
		mLogText.text="onRewardedVideoShownEvent: ";
	}

	void onRewardedVideoClickedEvent(string errorMsg) {
		Debug.Log("onRewardedVideoClickedEvent: " + errorMsg);
		mLogText.text="onRewardedVideoClickedEvent: " + errorMsg;
	}

	void onRewardedVideoClosedEvent(MintegralManager.MTGRewardData rewardData) {
		// A reward is treated as earned only when rewardData.converted is true; otherwise No
		// Reward is logged, and in both cases mLogText shows the flag.
		if (rewardData.converted) {
			Debug.Log("onRewardedVideoClosedEvent: " + rewardData.ToString());
			Debug.Log("여기서 보상을 주면됩니다 : " + rewardData.ToString());
		} else {
			Debug.Log("onRewardedVideoClosedEvent: " + "No Reward");
		}

		mLogText.text="onRewardedVideoClosedEvent: " +rewardData.converted;
	}
	#endregion

	public void TestFunc() {
	}
		
	public void ButtonActionMoveFacebook() {
		// Shows an interstitial through the ad controller, then hands a share link to the Android
		// plugin manager to open in another process.
		csMovieAdController.GetInstance ().ShowInterstitialAd (50);
		csAndroidPlugInManager.GetInstance().MoveOtherProcess ("https://www.facebook.com/sharer/sharer.php?u=https://www.facebook.com/ExampleStudio/videos/000000000000000");

		
	}
		
	public void ButtonActionShowFullAD() {
		csMovieAdController.GetInstance ().ShowInterstitialAd (50);
	}


	public void ButtonActionShowMV_AD() {
		csMovieAdController.GetInstance ().ShowAD_Test_MV ();
	}

	public void ButtonActionShowUnity_AD() {
		csMovieAdController.GetInstance ().ShowAD_Test_UnityAD ();
	}
}
