/*
 * Shows a short-lived match result popup. ShowMatchingReward sets a notice saying how many top
 * players gain score, restarts a five-second countdown, moves the local player's entry to the
 * front and fills the fixed row slots. Update then counts down in unscaled time and hides the
 * popup when the countdown reaches zero.
 */
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupWorldMap_MatchingResult : MonoBehaviour
{
    public csPopupWorldMap_RankingWaitingRoom mWaitingRoomController;

    public csPopupWorldMap_MatchingResultItem[] mItemArray;
    public Text mTimerText;
    public Text mNoticeText_Score;

    /// <summary>
    /// Seconds left before the popup hides itself. Update only counts down while this is above
    /// zero.
    /// </summary>
    private float mRestTime = 5;

    void Update()
    {
        if (mRestTime > 0)
        {
            mRestTime -= csTimeManager.unscaledDeltaTime;
            // Minutes come from the floored value and seconds from the ceiled one. With 4.3 s
            // left, 4 / 60 = 0 and 5 % 60 = 5, so the text reads 00:05.
            mTimerText.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(mRestTime) / 60, Mathf.CeilToInt(mRestTime) % 60);
            if (mRestTime <= 0.0f)
            {
                mRestTime = 0.0f;
                gameObject.SetActive(false);
            }
        }
    }

    public void ShowMatchingReward(List<Dictionary<string, string>> _userInfoList)
    {
        int memberCount = _userInfoList.Count;
        // Member counts outside 4 to 8 match no case, so the notice text from the previous call
        // stays in place.
        switch (memberCount)
        {
            case 4:
            case 5:
                mNoticeText_Score.text = "상위 2명의 점수 상승";
                break;
            case 6:
                mNoticeText_Score.text = "상위 3명의 점수 상승";
                break;
            case 7:
            case 8:
                mNoticeText_Score.text = "상위 4명의 점수 상승";
                break;
        }

        mRestTime = 5.0f;
        mTimerText.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(mRestTime) / 60, Mathf.CeilToInt(mRestTime) % 60);

        // 내 아이템을 제일 윗자리로 올리기.
        Dictionary<string, string> myInfo = _userInfoList.Find((Dictionary<string, string> _item) => _item["USER_ID"] == csSolrofenHttpManager.GetInstance().GetUId());
        List<Dictionary<string, string>> userInfoList = new List<Dictionary<string, string>>();
        userInfoList.Add(myInfo);
        // The comparison is by reference, so only the found entry is skipped and the others keep
        // their server order.
        foreach (Dictionary<string, string> userInfo in _userInfoList)
        {
            if (userInfo != myInfo)
            {
                userInfoList.Add(userInfo);
            }
        }
        gameObject.SetActive(true);
        // Slots past the end of the reordered list get null and show as empty. Entries beyond the
        // number of slots are not shown.
        for (int i = 0; i < mItemArray.Length; ++i)
        {
            if (i >= userInfoList.Count)
                mItemArray[i].SetMatchingResultItem(null);
            else
                mItemArray[i].SetMatchingResultItem(userInfoList[i]);
        }
    }
}
