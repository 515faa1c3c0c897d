using UnityEngine;

// Video ads through Mintegral: a video is kept loaded; when one shown by ShowAD has been watched to the
// end, OnMoveShowFinish is raised with its type. Interstitials use the same video and reward nothing.
public class csMovieAdController
{
    public delegate void MovieShowFinish(string _type);

    public event MovieShowFinish OnMoveShowFinish;

    private const string MTG_APP_ID = "YOUR_MTG_APP_ID";
    private const string MTG_API_KEY = "YOUR_MTG_API_KEY";
    private const string REWARD_VIDEO_UNIT = "55157";

    private static csMovieAdController _instance;

    // Type of the rewarded show in progress; null for none or an interstitial.
    private string mShowingType = null;

    public static csMovieAdController GetInstance()
    {
        if (_instance == null)
        {
            _instance = new csMovieAdController();
            _instance.InitAD();
        }
        return _instance;
    }

    private void InitAD()
    {
        Mintegral.setConsentStatusInfoType(1);
        Mintegral.initMTGSDK(MTG_APP_ID, MTG_API_KEY);
        Mintegral.loadRewardedVideoPluginsForAdUnits(new string[] { REWARD_VIDEO_UNIT });
        MintegralManager.onRewardedVideoClosedEvent += OnRewardedVideoClosed;
        Mintegral.requestRewardedVideo(REWARD_VIDEO_UNIT);
    }

    // False (and a new load started) when no video is loaded yet.
    public bool IsReady()
    {
        if (Mintegral.isVideoReadyToPlay(REWARD_VIDEO_UNIT))
        {
            return true;
        }
        Mintegral.requestRewardedVideo(REWARD_VIDEO_UNIT);
        return false;
    }

    public void ShowAD(string _type)
    {
        if (!IsReady())
        {
            return;
        }
        mShowingType = _type;
        Mintegral.showRewardedVideo(REWARD_VIDEO_UNIT);
    }

    public void ShowAD_Test_MV()
    {
        ShowAD("Test_MV");
    }

    public void ShowAD_Test_UnityAD()
    {
        ShowAD("Test_UnityAD");
    }

    // Shows an interstitial with a chance of _percent in 100.
    public void ShowInterstitialAd(int _percent)
    {
        if (Random.Range(0, 100) < _percent && IsReady())
        {
            mShowingType = null;
            Mintegral.showRewardedVideo(REWARD_VIDEO_UNIT);
        }
    }

    private void OnRewardedVideoClosed(MintegralManager.MTGRewardData _rewardData)
    {
        string type = mShowingType;
        mShowingType = null;
        Mintegral.requestRewardedVideo(REWARD_VIDEO_UNIT);
        if (type != null && _rewardData.converted && OnMoveShowFinish != null)
        {
            OnMoveShowFinish(type);
        }
    }
}
