/*
 * Shows the result board of a ranking room. It displays the remaining time from the world map
 * controller, one row per room member fetched over HTTP, and a refresh button while time remains.
 * OnEnable and OnDisable attach and detach OnFlowTime on the world map's time delegate, so the
 * label ticks only while the popup is active. ShowPopup and ButtonActionRefresh both request the
 * room result for the stored RoomId and fill the same fixed row array. ShowPopup also reads the
 * room's field kind into mStageType. Closing the board reopens the ranking waiting room.
 */
using UnityEngine;
using UnityEngine.UI;
using Valvivel;
using Valvivel.JSON;


public class csPopupScoreBoard : csPopup
{
    public Text mRestTimeText;

    public csPopupWorldMap_RankingScoreBoardItem[] mItemArray;
    public GameObject mButton_Refresh;
    public RectTransform mContent;

    private csStageController.STAGETYPE mStageType = csStageController.STAGETYPE.STAGETYPE_END;

    void OnEnable()
    {
        if (csWorldMapController.GetWorldMapController() != null) csWorldMapController.GetWorldMapController().mFlowTimeDelegator += OnFlowTime;
    }

    void OnDisable()
    {
        if (csWorldMapController.GetWorldMapController() != null) csWorldMapController.GetWorldMapController().mFlowTimeDelegator -= OnFlowTime;
    }

    void OnFlowTime(int _restTime)
    {
        // Shows the seconds divided by 60 as a float, e.g. 90 seconds appears as 1.5, unlike the
        // whole minutes shown when the popup opens.
        mRestTimeText.text = string.Format("남은시간 : {0}분", _restTime / 60f);
    }

    public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
    {
        // The listener and tag arguments are not passed on; the base always receives null and an
        // empty tag.
        base.ShowPopup(_popupController, null, string.Empty);
        gameObject.SetActive(true);

        float restTime = csWorldMapController.GetWorldMapController() != null ? csWorldMapController.GetWorldMapController().GetRestTime() : 0;
        // With no world map controller the rest time counts as 0, which takes this ended branch
        // and hides refresh.
        if (restTime <= 0f)
        {
            mButton_Refresh.SetActive(false);
            mRestTimeText.text = "게임 종료";
        }
        else
        {
            mButton_Refresh.SetActive(true);
            // Rounded up to whole minutes, e.g. 61 seconds shows 2.
            mRestTimeText.text = string.Format("남은시간 : {0}분", Mathf.CeilToInt(restTime / 60f));
        }

        // The indicator is hidden in the callback whatever the response status, and a failed
        // request leaves the rows as they were.
        mPopupController.mLoadingIndicator.SetActive(true);
        string roomId = csPlayerSecure.GetInstance().GetString("RoomId");
        csSolrofenHttpManager.GetInstance().GetResultRoom((JSONObject _result, csSolrofenHttpManager.ResponseStatus _status) =>
        {
            mPopupController.mLoadingIndicator.SetActive(false);
            if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
            {
                JSONObject member = _result.GetField("memberList");
                // Rows beyond the member count are hidden, and members beyond the array length get
                // no row. Each row receives its 1-based rank and the member total.
                for (int i = 0; i < mItemArray.Length; i++)
                {
                    if (i < member.list.Count)
                    {
                        mItemArray[i].gameObject.SetActive(true);
                        mItemArray[i].SetInfo(member.list[i].ToDictionary(), i + 1, member.list.Count);
                    }
                    else
                    {
                        mItemArray[i].gameObject.SetActive(false);
                    }
                }
                // The height is 112 per member, counted from the full member list rather than the
                // visible rows.
                mContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 112 * member.list.Count);

                JSONObject roomInfoJson = _result.GetField("result");
                string gameKind = roomInfoJson.ToDictionary()["RANK_GB"];
                // An unrecognized RANK_GB value leaves mStageType as it was.
                switch (gameKind)
                {
                    case "Gress":
                        mStageType = csStageController.STAGETYPE.STAGETYPE_GRASS;
                        break;
                    case "Desert":
                        mStageType = csStageController.STAGETYPE.STAGETYPE_DESERT;
                        break;
                    case "Snowy":
                        mStageType = csStageController.STAGETYPE.STAGETYPE_SNOWY;
                        break;
                    case "Fantasy":
                        mStageType = csStageController.STAGETYPE.STAGETYPE_FANTASY;
                        break;
                    case "Lava":
                        mStageType = csStageController.STAGETYPE.STAGETYPE_LAVA;
                        break;
                    default:
                        break;
                }
            }
        }, roomId);
    }

    public override void CloseObject()
    {
        base.CloseObject();

        mPopupController.ShowPopupRankingWaitingRoom();
    }

    public void ButtonActionRefresh()
    {
        mPopupController.mLoadingIndicator.SetActive(true);
        string roomId = csPlayerSecure.GetInstance().GetString("RoomId");
        // Without a stored room id no request is made and the indicator is hidden at once. Unlike
        // ShowPopup, a refresh does not update mStageType.
        if (roomId != System.String.Empty)
        {
            csSolrofenHttpManager.GetInstance().GetResultRoom((JSONObject _result, csSolrofenHttpManager.ResponseStatus _status) =>
            {
                mPopupController.mLoadingIndicator.SetActive(false);
                if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
                {
                    JSONObject member = _result.GetField("memberList");
                    for (int i = 0; i < mItemArray.Length; i++)
                    {
                        if (i < member.list.Count)
                        {
                            mItemArray[i].gameObject.SetActive(true);
                            mItemArray[i].SetInfo(member.list[i].ToDictionary(), i + 1, member.list.Count);
                        }
                        else
                        {
                            mItemArray[i].gameObject.SetActive(false);
                        }
                    }
                    mContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 112 * member.list.Count);
                }
            }, roomId);
        }
        else
        {
            mPopupController.mLoadingIndicator.SetActive(false);
        }
    }
}
