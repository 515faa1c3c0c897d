/*
 * Shows the member list and score changes of the current ranking room and counts down its
 * remaining time, claiming the reward when time runs out. ShowScoreBoard and ButtonActionRefresh
 * both request the room result with the stored room id and fill the fixed rows. Update and
 * OnApplicationFocus subtract unscaled time and call GetReward at zero. The stored keys RoomId,
 * Ranking_EndTime and CurrentProgressField tie these together. Once GetReward clears them,
 * refreshes and focus events send no more requests.
 */
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;

public class csPopupWorldMap_RankingScoreBoard : MonoBehaviour
{
    public Text mRestTimeText;
    public csPopupWorldMap mWorldMapPopupController;
    public csPopupWorldMap_RankingWaitingRoom mWaitingRoomController;
    public csPopupWorldMap_RankingScoreBoardItem[] mItemArray;
    public GameObject mButton_Refresh;
    public csPopupWorldMap_RankingGetReward mRewardPopup;
    public RectTransform mContent;

    /// <summary>
    /// Seconds left in the room, and zero stops Update. Every path sets it to zero before calling
    /// GetReward, so Update claims the reward only once.
    /// </summary>
    private float mRestTime = 0;

    public void ShowScoreBoard(float _restTime)
    {
        gameObject.SetActive(true);
        // The waiting room loses focus while the board is open, and ButtonActionClose gives it
        // back.
        mWaitingRoomController.OnPopupFocus(false);
        // The room id is read first: time already used up claims the reward at once, which clears
        // it, before the member list is requested.
        string roomId = csPlayerSecure.GetInstance().GetString("RoomId");
        if(_restTime <= 0)
        {
            mButton_Refresh.SetActive(false);
            mRestTimeText.text = string.Format("남은시간 : {0}분", 0);
            mRestTime = 0;
            GetReward();
        }
        else
        {
            mButton_Refresh.SetActive(true);
            mRestTime = _restTime;
            // Minutes are rounded up: 61 seconds gives ceil(1.02) = 2, and any fraction of a
            // minute shows as at least 1.
            mRestTimeText.text = string.Format("남은시간 : {0}분", Mathf.CeilToInt(mRestTime / 60));
        }

        mWorldMapPopupController.mPopupController.mLoadingIndicator.SetActive(true);
        csSolrofenHttpManager.GetInstance().GetResultRoom((JSONObject _result, csSolrofenHttpManager.ResponseStatus _status) =>
        {
            // The indicator is hidden whatever the status. On failure the rows keep their previous
            // contents.
            mWorldMapPopupController.mPopupController.mLoadingIndicator.SetActive(false);
            if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
            {
                JSONObject memberListObject = _result.GetField("memberList");
                for (int i = 0; i < mItemArray.Length; ++i)
                {
                    if (i < memberListObject.list.Count)
                    {
                        mItemArray[i].gameObject.SetActive(true);
                        // Each row gets its 1-based position in the server list and the member
                        // count, which together select the score change the row shows.
                        mItemArray[i].SetInfo(memberListObject.list[i].ToDictionary(), i + 1, memberListObject.list.Count);
                    }
                    else
                    {
                        mItemArray[i].gameObject.SetActive(false);
                    }
                }
                // Each row is 112 units tall, so six members make the scroll content 672 high.
                mContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 112 * memberListObject.list.Count);
            }
        }, roomId);
    }

    void Update()
    {
        if (mRestTime > 0)
        {
            mRestTime -= csTimeManager.unscaledDeltaTime;
            if(mRestTime <= 0)
            {
                mRestTime = 0;
                mButton_Refresh.SetActive(false);
                GetReward();
            }
            // The text is updated after the zero check, so the last tick shows 0 minutes.
            mRestTimeText.text = string.Format("남은시간 : {0}분", Mathf.CeilToInt(mRestTime / 60));
        }
    }

    void OnApplicationFocus(bool focus)
    {
        // Unity calls this both when focus is gained and when it is lost, so both cases refresh
        // the list while a ranking end time is stored.
        if (csPlayerSecure.GetInstance().GetString("Ranking_EndTime") != string.Empty)
        {
            ButtonActionRefresh();
        }

        if (csPlayerSecure.GetInstance().GetString("RoomId") != string.Empty)
        {
            // Unlike Update, this step does not require mRestTime above zero. A stored room id
            // with no time left therefore claims the reward here.
            mRestTime -= csTimeManager.unscaledDeltaTime;
            if (mRestTime <= 0)
            {
                mRestTime = 0;
                mButton_Refresh.SetActive(false);
                GetReward();
            }
            mRestTimeText.text = string.Format("남은시간 : {0}분", Mathf.CeilToInt(mRestTime / 60));
        }
    }

    public void GetReward()
    {
        // Clearing these three keys ends the session for this class: later focus events and
        // refresh presses send no requests.
        csPlayerSecure.GetInstance().SetString("CurrentProgressField", string.Empty);
        csPlayerSecure.GetInstance().SetString("Ranking_EndTime", string.Empty);
        csPlayerSecure.GetInstance().SetString("RoomId", string.Empty);
        mRewardPopup.gameObject.SetActive(true);
        mWaitingRoomController.NoticeGetReward();
    }

    public void ButtonActionClose()
    {
        mWaitingRoomController.NoticeGetReward();
        mWaitingRoomController.OnPopupFocus(true);
    }

    public void ButtonActionRefresh()
    {
        mWorldMapPopupController.mPopupController.mLoadingIndicator.SetActive(true);
        string roomId = csPlayerSecure.GetInstance().GetString("RoomId");
        if (roomId != string.Empty)
        {
            csSolrofenHttpManager.GetInstance().GetResultRoom((JSONObject _result, csSolrofenHttpManager.ResponseStatus _status) =>
            {
                mWorldMapPopupController.mPopupController.mLoadingIndicator.SetActive(false);
                if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
                {
                    JSONObject memberListObject = _result.GetField("memberList");
                    for (int i = 0; i < mItemArray.Length; ++i)
                    {
                        if (i < memberListObject.list.Count)
                        {
                            mItemArray[i].gameObject.SetActive(true);
                            mItemArray[i].SetInfo(memberListObject.list[i].ToDictionary(), i + 1, memberListObject.list.Count);
                        }
                        else
                        {
                            mItemArray[i].gameObject.SetActive(false);
                        }
                    }
                    mContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 112 * memberListObject.list.Count);
                }
            }, roomId);
        }
    }
}
