/*
 * Drives a ranking popup. RefreshUI hides every panel, then chains server calls: the overall
 * ranking, the current round info, a claim for the past round's reward when one applies, and then
 * either league user counts or the player's league standing. It picks the view to turn on from
 * those replies. The four JSON fields cache the replies and are shared with ShowRankingPopup and
 * CloseObject, so RefreshUI must have stored a round info reply before those read it. ShowPopup, a
 * Listener tag of "End" and a round-end timer all re-run RefreshUI. GetReward maps a past
 * placement and league to fixed badge, gem and key amounts, credits them and passes them to the
 * reward panel.
 */
using System.Collections.Generic;
using Valvivel;
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;
using static csStageController;
using static csSolrofenHttpManager;
using static csSolrofenTimeSyncManager;

/// <summary>
/// Overrides ShowPopup, CloseObject, ButtonActionEscape and Listener from csPopup. Three of them
/// call the base version first; CloseObject calls it only when it does not turn the close into a
/// reload.
/// </summary>
public class csPopupRanking : csPopup
{

    /// <summary>
    /// Root of the main ranking layout. RefreshUI and ButtonActionCloseRankingInfo turn it on, and
    /// ButtonActionShowRankingInfo turns it off in favour of mRankingInfoBase.
    /// </summary>
    public GameObject mPopupBase;

    /// <summary>
    /// League selection panel. RefreshUI hides its object and later calls its RefreshUI with the
    /// real/test flag when the current round has no rankMap yet. ShowRankingPopup hides it again
    /// before loading a league's standings.
    /// </summary>
    public csPopupRanking_SelectField mSelectFieldController;
    /// <summary>
    /// Standings view for one league. CloseObject reads its active state together with an empty
    /// rankMap to decide whether closing should reload instead.
    /// </summary>
    public csPopupRanking_CurrentRankingInfo mCurrentRankingInfoController;
    /// <summary>
    /// Reward panel, filled by GetReward only after a past-round reward claim succeeds.
    /// </summary>
    public csPopupRanking_Reward mRewardController;
    /// <summary>
    /// Shows one user's details through ButtonActionShowUserInfo and is hidden again on every
    /// RefreshUI.
    /// </summary>
    public csPopupRanking_UserInfo mUserInfoController;
    /// <summary>
    /// New-round notice used when the round's RANK_TYPE is "real". The code never turns on both
    /// notices at once.
    /// </summary>
    public GameObject mNewDayBase_Real;
    /// <summary>
    /// Label on the real notice, filled in the form "ID : nickname" whenever that notice is shown.
    /// </summary>
    public Text mUserNicknameText_Real;
    /// <summary>
    /// New-round notice used for any RANK_TYPE other than "real".
    /// </summary>
    public GameObject mNewDayBase_Test;
    /// <summary>
    /// Label on the test notice, filled in the same "ID : nickname" form.
    /// </summary>
    public Text mUserNicknameText_Test;
    /// <summary>
    /// Detail page that the two ranking-info buttons swap in for mPopupBase.
    /// </summary>
    public GameObject mRankingInfoBase;
    /// <summary>
    /// Top bar. It is hidden whenever a reward or a new-round notice is showing. It also gates
    /// ButtonActionEscape, which calls CloseObject only while the bar is visible.
    /// </summary>
    public GameObject mTopBase;
    /// <summary>
    /// RefreshUI hides it at the start of every reload; nothing in this class turns it on.
    /// </summary>
    public GameObject mCheckPopup;

    /// <summary>
    /// Player's own standing from the last GetRankingUser reply that succeeded with status "1". It
    /// is passed to the standings view.
    /// </summary>
    private JSONObject mMyRankingInfo = null;
    /// <summary>
    /// Whole reply of the last successful GetRankingInfo call, not unwrapped from "result". Code
    /// reads its status, rankInfo, rankMap and pastData. It stays null until the first success.
    /// </summary>
    private JSONObject mCurrentRankingInfo = null;
    /// <summary>
    /// The "result" member of the last successful GetRanking reply. A failed call leaves the
    /// previous value in place, which is null on the first load.
    /// </summary>
    private JSONObject mTotalRankingInfo = null;
    /// <summary>
    /// RANK_MAP_USER_CNT from the last map info reply with status "1", exposed through
    /// GetUserCountInfo.
    /// </summary>
    private JSONObject mUserCountInfo = null;

    /// <summary>
    /// Callback shape for OnRankingInfoClosed: no arguments and no return value.
    /// </summary>
    public delegate void RankingInfoClosed();

    [Header("튜토리얼 오브젝트")]
    public GameObject mTutorialObject1;

    /// <summary>
    /// Optional hook invoked after the ranking info page closes. When it is null, nobody is
    /// notified.
    /// </summary>
    public RankingInfoClosed OnRankingInfoClosed;

    /// <summary>
    /// Returns the cached overall ranking. It can be null if no GetRanking call has succeeded yet.
    /// </summary>
    public JSONObject GetTotalRankingInfo()
    {
        return mTotalRankingInfo;
    }

    /// <summary>
    /// Returns the cached per-league user counts. It stays null until a map info reply with status
    /// "1" arrives.
    /// </summary>
    public JSONObject GetUserCountInfo()
    {
        return mUserCountInfo;
    }

    /// <summary>
    /// Runs the base show logic first, then starts a full reload, so each opening fetches fresh
    /// ranking data instead of reusing the cached fields.
    /// </summary>
    public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);

        RefreshUI();
    }

    /// <summary>
    /// Unhooks the round-end callback when the object is disabled, so a hidden popup is not
    /// reloaded when the round expires. The key check comes first, so removal is attempted only
    /// when an end time is registered.
    /// </summary>
    private void OnDisable()
    {
        if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("RankingEndTime") == true)
        {
            // In C#, a delegate built from the same method on the same instance compares equal to
            // the one RefreshUI added.
            csSolrofenTimeSyncManager.GetInstance().RemoveTimeTableDelegator("RankingEndTime", new TimeSyncManagerDelegate_TimeOver(RefreshUI));
        }
    }

    /// <summary>
    /// Closing becomes a reload while the standings view is up for a round with no assigned
    /// rankMap, as when a league was opened through ShowRankingPopup. The &amp;&amp; means
    /// mCurrentRankingInfo is read only when that view is active, not while it is hidden.
    /// </summary>
    public override void CloseObject()
    {
        if (mCurrentRankingInfoController.gameObject.active == true &&
            mCurrentRankingInfo.GetField("rankMap").ToString() == "[]")
        {
            // Returning here skips base.CloseObject, so the popup stays open and shows the
            // reloaded panels.
            RefreshUI();
            return;
        }

        base.CloseObject();
    }

    /// <summary>
    /// Base escape handling always runs first. The extra close applies only when the top bar is
    /// visible, so while a reward or new-round notice has hidden it, escape adds nothing here.
    /// </summary>
    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();

        if (mTopBase.active == true)
        {
            CloseObject();
        }
    }

    /// <summary>
    /// Every tag is forwarded to the base listener. Only the tag "End" also reloads the panels;
    /// other tags cause no reload here.
    /// </summary>
    public override void Listener(string _tag = "", Dictionary<string, string> _info = null)
    {
        base.Listener(_tag, _info);

        if (_tag == "End")
        {
            RefreshUI();
        }
    }

    /// <summary>
    /// Passes one user's JSON entry straight to the user info panel; this class does not inspect
    /// it.
    /// </summary>
    public void ButtonActionShowUserInfo( JSONObject _userInfo )
    {
        mUserInfoController.ShowUserInfo(_userInfo);
    }

    /// <summary>
    /// Swaps the main layout for the detail page. No data is fetched, and the cached replies stay
    /// as they are.
    /// </summary>
    public void ButtonActionShowRankingInfo()
    {
        mPopupBase.SetActive(false);
        mRankingInfoBase.SetActive(true);
    }

    /// <summary>
    /// Restores the main layout before notifying OnRankingInfoClosed, so a listener sees the layout
    /// already switched back.
    /// </summary>
    public void ButtonActionCloseRankingInfo()
    {
        mPopupBase.SetActive(true);
        mRankingInfoBase.SetActive(false);

        if (OnRankingInfoClosed != null)
        {
            OnRankingInfoClosed();
        }
    }

    /// <summary>
    /// Resets every panel to hidden, keeping only mPopupBase on, before any request goes out. That
    /// way views from an earlier state do not linger while replies arrive. Each request starts
    /// inside the previous one's callback, so the order is fixed: GetRanking, GetRankingInfo,
    /// optionally SetRankReward, then GetRankMapInfo or GetRankingUser. All panel changes happen in
    /// callbacks, whenever the replies come back.
    /// </summary>
    public void RefreshUI()
    {
        mPopupBase.SetActive(true);
        mNewDayBase_Real.SetActive(false);
        mNewDayBase_Test.SetActive(false);
        mRankingInfoBase.SetActive(false);

        mUserInfoController.gameObject.SetActive(false);
        mSelectFieldController.gameObject.SetActive(false);
        mCurrentRankingInfoController.gameObject.SetActive(false);
        mRewardController.gameObject.SetActive(false);
        mCheckPopup.SetActive(false);

        // The overall ranking is stored only on success, but the next request is issued either
        // way. A failure here still lets the rest of the refresh run, using the previous overall
        // ranking.
        csSolrofenHttpManager.GetInstance().GetRanking( (JSONObject _resultObject, ResponseStatus _status)=> {

            if (_status == ResponseStatus.ResponseStatus_Success)
            {
                // Only the "result" member is kept, which is the shape GetTotalRankingInfo and the
                // standings view receive.
                mTotalRankingInfo = _resultObject.GetField("result");
            }

            csSolrofenHttpManager.GetInstance().GetRankingInfo( (JSONObject _resultObject2, ResponseStatus _status2)=> {

                if (_status2 == ResponseStatus.ResponseStatus_Success)
                {
                    // The reply is cached before its status is checked, so even a status other
                    // than "1" replaces the stored round info.
                    mCurrentRankingInfo = _resultObject2;

                    // A JSON null reply prints as "null". That test runs first, so the status
                    // field is read only from an actual object.
                    if (mCurrentRankingInfo.ToString() != "null"
                        && mCurrentRankingInfo.GetField("status").str == "1")
                    {
                        // EXPIRE_TIMESTAMP arrives as a string and must parse as a 32-bit integer.
                        // A value that does not parse throws here, before the timer or any panel
                        // is set.
                        int timeEndTimestamp = int.Parse(mCurrentRankingInfo.GetField("rankInfo").GetField("EXPIRE_TIMESTAMP").str);
                        // Registers the round's end under the fixed key "RankingEndTime";
                        // OnDisable uses the same key to unhook the callback.
                        csSolrofenTimeSyncManager.GetInstance().AddTimeTableItem("RankingEndTime", (BigInteger)timeEndTimestamp);
                        // The callback is hooked only if the time sync manager now holds the key.
                        // When the round ends while the popup is enabled, the whole popup then
                        // reloads.
                        if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("RankingEndTime") == true)
                        {
                            csSolrofenTimeSyncManager.GetInstance().AddTimeTableDelegator("RankingEndTime", new TimeSyncManagerDelegate_TimeOver(RefreshUI));
                        }

                        // The previous round's result for this player; the text "[]" means there
                        // is none.
                        JSONObject pastData = mCurrentRankingInfo.GetField("pastData");

                        // Only a previous round of type "real" leads to a reward claim. An empty
                        // or non-real past round goes straight to the normal display further down.
                        if ( pastData.ToString() != "[]" && pastData.GetField("PAST_RANK_TYPE").str == "real" )
                        {
                            // Claims the reward for PAST_RANK_NO on the server first. The local
                            // grant in GetReward happens only when this reply succeeds with status
                            // "1".
                            csSolrofenHttpManager.GetInstance().SetRankReward( (JSONObject _resultObject3, ResponseStatus _status3)=> {

                                if (_status3 == ResponseStatus.ResponseStatus_Success)
                                {
                                    if (_resultObject3.GetField("status").str == "1")
                                    {
                                        // PAST_RANKING is compared as text. "1", "2" and "3"
                                        // select the fixed rank rewards; any other value falls
                                        // through to the percentage tiers.
                                        switch (pastData.GetField("PAST_RANKING").str)
                                        {
                                            case "1":
                                                // Each reward branch hides the top bar and loads no
                                                // league view, leaving the reward panel as the
                                                // result of this refresh.
                                                mTopBase.SetActive(false);
                                                GetReward(pastData.GetField("PAST_RANK_MAP").str, "Rank", 1);
                                                break;
                                            case "2":
                                                mTopBase.SetActive(false);
                                                GetReward(pastData.GetField("PAST_RANK_MAP").str, "Rank", 2);
                                                break;
                                            case "3":
                                                mTopBase.SetActive(false);
                                                GetReward(pastData.GetField("PAST_RANK_MAP").str, "Rank", 3);
                                                break;
                                            default:
                                                // The literal string "NULL" marks a past round
                                                // without a percentage. In that case no reward is
                                                // granted and the normal display runs instead.
                                                if (pastData.GetField("PAST_RANKING_PERSENTAGE").str != "NULL")
                                                {
                                                    // Parsed with the invariant culture, so the decimal
                                                    // point is read the same way whatever the device
                                                    // locale.
                                                    float rankingPersentage = float.Parse(pastData.GetField("PAST_RANKING_PERSENTAGE").str, System.Globalization.CultureInfo.InvariantCulture);

                                                    // Tiers are inclusive upper bounds checked from best
                                                    // to worst. For example, 10.0 gives tier 10, 25.5
                                                    // gives tier 30, 60.0 gives tier 60 and 60.1 gives
                                                    // tier 100.
                                                    if (rankingPersentage <= 10.0f)
                                                    {
                                                        mTopBase.SetActive(false);
                                                        GetReward(pastData.GetField("PAST_RANK_MAP").str, "Percentage", 10);
                                                    }
                                                    else if (rankingPersentage <= 30.0f)
                                                    {
                                                        mTopBase.SetActive(false);
                                                        GetReward(pastData.GetField("PAST_RANK_MAP").str, "Percentage", 30);
                                                    }
                                                    else if (rankingPersentage <= 60.0f)
                                                    {
                                                        mTopBase.SetActive(false);
                                                        GetReward(pastData.GetField("PAST_RANK_MAP").str, "Percentage", 60);
                                                    }
                                                    else
                                                    {
                                                        // Anything above 60 percent still earns the lowest
                                                        // tier, which is passed to GetReward as 100.
                                                        mTopBase.SetActive(false);
                                                        GetReward(pastData.GetField("PAST_RANK_MAP").str, "Percentage", 100);
                                                    }
                                                }
                                                else
                                                {
                                                    // First copy of the normal display, reached when the
                                                    // claim succeeded but the past round had no
                                                    // percentage. The notice is shown when the stored
                                                    // IsShowRankTypePopup value differs from the current
                                                    // RANK_NO, which happens the first time a new round
                                                    // number is met.
                                                    if (csPlayerSecure.GetInstance().GetString("IsShowRankTypePopup") != mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_NO").str)
                                                    {
                                                        // RANK_NO is stored before the notice is shown, so
                                                        // the next refresh in the same round skips the
                                                        // notice and goes on to the league view.
                                                        csPlayerSecure.GetInstance().SetString("IsShowRankTypePopup", mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_NO").str);

                                                        mTopBase.SetActive(false);

                                                        if (mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_TYPE").str == "real")
                                                        {
                                                            mNewDayBase_Real.SetActive(true);
                                                            // The nickname is written onto whichever notice is
                                                            // being turned on, prefixed with "ID : ".
                                                            mUserNicknameText_Real.text = string.Format("ID : {0}", csStringUtill.GetPlayerNickName());
                                                            mNewDayBase_Test.SetActive(false);
                                                        }
                                                        else
                                                        {
                                                            mNewDayBase_Real.SetActive(false);
                                                            mNewDayBase_Test.SetActive(true);
                                                            mUserNicknameText_Test.text = string.Format("ID : {0}", csStringUtill.GetPlayerNickName());
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The notice has already been seen for this round,
                                                        // so the top bar returns and the view depends on
                                                        // whether the player has a league.
                                                        mTopBase.SetActive(true);
                                                        mNewDayBase_Real.SetActive(false);
                                                        mNewDayBase_Test.SetActive(false);

                                                        JSONObject mapInfo = mCurrentRankingInfo.GetField("rankMap");

                                                        // An empty rankMap array means no league is assigned
                                                        // yet, so user counts are fetched and the selection
                                                        // panel is refreshed. Otherwise the player's
                                                        // standing in RANK_MAP is loaded.
                                                        if (mapInfo.ToString() == "[]")
                                                        {
                                                            csSolrofenHttpManager.GetInstance().GetRankMapInfo((JSONObject _resultObject5, ResponseStatus _status5) =>
                                                            {
                                                                if (_status5 == ResponseStatus.ResponseStatus_Success)
                                                                {
                                                                    if (_resultObject5.GetField("status").str == "1")
                                                                    {
                                                                        // The counts are cached before the selection panel
                                                                        // refreshes, so GetUserCountInfo already returns the
                                                                        // new counts during that refresh.
                                                                        mUserCountInfo = _resultObject5.GetField("result").GetField("RANK_MAP_USER_CNT");
                                                                        // The flag is true only when RANK_TYPE is exactly
                                                                        // "real"; any other value refreshes the panel as a
                                                                        // test round.
                                                                        mSelectFieldController.RefreshUI(mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_TYPE").str == "real");
                                                                    }
                                                                }
                                                            });
                                                            
                                                        }
                                                        else
                                                        {
                                                            // Requests the standing by league name (RANK_MAP)
                                                            // and round number (RANK_NO); both are passed after
                                                            // the callback.
                                                            csSolrofenHttpManager.GetInstance().GetRankingUser((JSONObject _resultObject4, ResponseStatus _status4) => {

                                                                if (_status4 == ResponseStatus.ResponseStatus_Success)
                                                                {
                                                                    if (_resultObject4.GetField("status").str == "1")
                                                                    {
                                                                        // Stored before the standings refresh, which
                                                                        // receives all three cached replies and the
                                                                        // real/test flag.
                                                                        mMyRankingInfo = _resultObject4.GetField("result");

                                                                        mCurrentRankingInfoController.RefreshUI(mCurrentRankingInfo, mMyRankingInfo, mTotalRankingInfo, (mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_TYPE").str == "real"));
                                                                    }
                                                                }

                                                            }, mCurrentRankingInfo.GetField("rankMap").GetField("RANK_MAP").str, mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_NO").str);
                                                        }
                                                    }
                                                }

                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // The claim was answered with a status other than "1", so
                                        // no reward is granted. The same normal display runs,
                                        // keyed on the current RANK_NO.
                                        if (csPlayerSecure.GetInstance().GetString("IsShowRankTypePopup") != mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_NO").str)
                                        {
                                            mTopBase.SetActive(false);
                                            // Recording the round number here also suppresses the
                                            // notice on later refreshes in this round, as in the
                                            // other copies.
                                            csPlayerSecure.GetInstance().SetString("IsShowRankTypePopup", mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_NO").str);

                                            if (mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_TYPE").str == "real")
                                            {
                                                mNewDayBase_Real.SetActive(true);
                                                mUserNicknameText_Real.text = string.Format("ID : {0}", csStringUtill.GetPlayerNickName());
                                                mNewDayBase_Test.SetActive(false);
                                            }
                                            else
                                            {
                                                mNewDayBase_Real.SetActive(false);
                                                mNewDayBase_Test.SetActive(true);
                                                mUserNicknameText_Test.text = string.Format("ID : {0}", csStringUtill.GetPlayerNickName());
                                            }
                                        }
                                        else
                                        {
                                            mTopBase.SetActive(true);
                                            mNewDayBase_Real.SetActive(false);
                                            mNewDayBase_Test.SetActive(false);

                                            // Same league check as above: "[]" leads to selection,
                                            // anything else to the player's standing.
                                            JSONObject mapInfo = mCurrentRankingInfo.GetField("rankMap");

                                            if (mapInfo.ToString() == "[]")
                                            {
                                                csSolrofenHttpManager.GetInstance().GetRankMapInfo((JSONObject _resultObject5, ResponseStatus _status5) =>
                                                {
                                                    if (_status5 == ResponseStatus.ResponseStatus_Success)
                                                    {
                                                        if (_resultObject5.GetField("status").str == "1")
                                                        {
                                                            mUserCountInfo = _resultObject5.GetField("result").GetField("RANK_MAP_USER_CNT");
                                                            mSelectFieldController.RefreshUI(mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_TYPE").str == "real");
                                                        }
                                                    }
                                                });

                                            }
                                            else
                                            {
                                                csSolrofenHttpManager.GetInstance().GetRankingUser((JSONObject _resultObject4, ResponseStatus _status4) => {

                                                    if (_status4 == ResponseStatus.ResponseStatus_Success)
                                                    {
                                                        if (_resultObject4.GetField("status").str == "1")
                                                        {
                                                            mMyRankingInfo = _resultObject4.GetField("result");

                                                            mCurrentRankingInfoController.RefreshUI(mCurrentRankingInfo, mMyRankingInfo, mTotalRankingInfo, (mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_TYPE").str == "real"));
                                                        }
                                                    }

                                                }, mCurrentRankingInfo.GetField("rankMap").GetField("RANK_MAP").str, mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_NO").str);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The claim request itself failed. It is handled exactly like
                                    // a rejected claim: nothing is granted and the normal display
                                    // runs.
                                    if (csPlayerSecure.GetInstance().GetString("IsShowRankTypePopup") != mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_NO").str)
                                    {
                                        mTopBase.SetActive(false);
                                        csPlayerSecure.GetInstance().SetString("IsShowRankTypePopup", mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_NO").str);

                                        if (mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_TYPE").str == "real")
                                        {
                                            mNewDayBase_Real.SetActive(true);
                                            mUserNicknameText_Real.text = string.Format("ID : {0}", csStringUtill.GetPlayerNickName());
                                            mNewDayBase_Test.SetActive(false);
                                        }
                                        else
                                        {
                                            mNewDayBase_Real.SetActive(false);
                                            mNewDayBase_Test.SetActive(true);
                                            mUserNicknameText_Test.text = string.Format("ID : {0}", csStringUtill.GetPlayerNickName());
                                        }
                                    }
                                    else
                                    {
                                        mTopBase.SetActive(true);
                                        mNewDayBase_Real.SetActive(false);
                                        mNewDayBase_Test.SetActive(false);

                                        JSONObject mapInfo = mCurrentRankingInfo.GetField("rankMap");

                                        // Same branch on rankMap: with no league, counts and
                                        // selection are loaded; with a league, the player's
                                        // standing is loaded.
                                        if (mapInfo.ToString() == "[]")
                                        {
                                            csSolrofenHttpManager.GetInstance().GetRankMapInfo((JSONObject _resultObject5, ResponseStatus _status5) =>
                                            {
                                                if (_status5 == ResponseStatus.ResponseStatus_Success)
                                                {
                                                    if (_resultObject5.GetField("status").str == "1")
                                                    {
                                                        mUserCountInfo = _resultObject5.GetField("result").GetField("RANK_MAP_USER_CNT");
                                                        mSelectFieldController.RefreshUI(mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_TYPE").str == "real");
                                                    }
                                                }
                                            });

                                        }
                                        else
                                        {
                                            csSolrofenHttpManager.GetInstance().GetRankingUser((JSONObject _resultObject4, ResponseStatus _status4) => {

                                                if (_status4 == ResponseStatus.ResponseStatus_Success)
                                                {
                                                    if (_resultObject4.GetField("status").str == "1")
                                                    {
                                                        mMyRankingInfo = _resultObject4.GetField("result");

                                                        mCurrentRankingInfoController.RefreshUI(mCurrentRankingInfo, mMyRankingInfo, mTotalRankingInfo, (mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_TYPE").str == "real"));
                                                    }
                                                }

                                            }, mCurrentRankingInfo.GetField("rankMap").GetField("RANK_MAP").str, mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_NO").str);
                                        }
                                    }
                                }

                            }, pastData.GetField("PAST_RANK_NO").str);
                        }
                        else
                        {
                            // No claimable past round: pastData is empty or its PAST_RANK_TYPE is
                            // not "real". The normal display runs without any server claim.
                            if (csPlayerSecure.GetInstance().GetString("IsShowRankTypePopup") != mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_NO").str)
                            {
                                mTopBase.SetActive(false);
                                csPlayerSecure.GetInstance().SetString("IsShowRankTypePopup", mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_NO").str);

                                if (mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_TYPE").str == "real")
                                {
                                    mNewDayBase_Real.SetActive(true);
                                    mUserNicknameText_Real.text = string.Format("ID : {0}", csStringUtill.GetPlayerNickName());
                                    mNewDayBase_Test.SetActive(false);
                                }
                                else
                                {
                                    mNewDayBase_Real.SetActive(false);
                                    mNewDayBase_Test.SetActive(true);
                                    mUserNicknameText_Test.text = string.Format("ID : {0}", csStringUtill.GetPlayerNickName());
                                }
                            }
                            else
                            {
                                // Notice already seen, so the league view is chosen the same way
                                // as in the reward-claim branches.
                                mTopBase.SetActive(true);
                                mNewDayBase_Real.SetActive(false);
                                mNewDayBase_Test.SetActive(false);

                                JSONObject mapInfo = mCurrentRankingInfo.GetField("rankMap");

                                if (mapInfo.ToString() == "[]")
                                {
                                    csSolrofenHttpManager.GetInstance().GetRankMapInfo((JSONObject _resultObject5, ResponseStatus _status5) =>
                                    {
                                        if (_status5 == ResponseStatus.ResponseStatus_Success)
                                        {
                                            if (_resultObject5.GetField("status").str == "1")
                                            {
                                                mUserCountInfo = _resultObject5.GetField("result").GetField("RANK_MAP_USER_CNT");
                                                mSelectFieldController.RefreshUI(mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_TYPE").str == "real");
                                            }
                                        }
                                    });

                                }
                                else
                                {
                                    // The standing is requested for the assigned league and the
                                    // current round number.
                                    csSolrofenHttpManager.GetInstance().GetRankingUser((JSONObject _resultObject4, ResponseStatus _status4) => {

                                        if (_status4 == ResponseStatus.ResponseStatus_Success)
                                        {
                                            if (_resultObject4.GetField("status").str == "1")
                                            {
                                                mMyRankingInfo = _resultObject4.GetField("result");

                                                mCurrentRankingInfoController.RefreshUI(mCurrentRankingInfo, mMyRankingInfo, mTotalRankingInfo, (mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_TYPE").str == "real"));
                                            }
                                        }

                                    }, mCurrentRankingInfo.GetField("rankMap").GetField("RANK_MAP").str, mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_NO").str);
                                }
                            }
                        }
                    }
                    else if (mCurrentRankingInfo.ToString() != "null")
                    {
                        // Reached without status "1"; a JSON null reply, like a failed request,
                        // shows only the empty popup base. No timer is registered here. Once the
                        // notice has been shown for this RANK_NO, league selection is loaded
                        // without checking rankMap.
                        if (csPlayerSecure.GetInstance().GetString("IsShowRankTypePopup") != mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_NO").str)
                        {
                            mTopBase.SetActive(false);
                            csPlayerSecure.GetInstance().SetString("IsShowRankTypePopup", mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_NO").str);

                            if (mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_TYPE").str == "real")
                            {
                                mNewDayBase_Real.SetActive(true);
                                mUserNicknameText_Real.text = string.Format("ID : {0}", csStringUtill.GetPlayerNickName());
                                mNewDayBase_Test.SetActive(false);
                            }
                            else
                            {
                                mNewDayBase_Real.SetActive(false);
                                mNewDayBase_Test.SetActive(true);
                                mUserNicknameText_Test.text = string.Format("ID : {0}", csStringUtill.GetPlayerNickName());
                            }
                        }
                        else
                        {
                            // The top bar is shown again here, as in the other branches where the
                            // notice has already been seen.
                            mTopBase.SetActive(true);
                            mNewDayBase_Real.SetActive(false);
                            mNewDayBase_Test.SetActive(false);

                            csSolrofenHttpManager.GetInstance().GetRankMapInfo((JSONObject _resultObject5, ResponseStatus _status5) =>
                            {
                                if (_status5 == ResponseStatus.ResponseStatus_Success)
                                {
                                    if (_resultObject5.GetField("status").str == "1")
                                    {
                                        mUserCountInfo = _resultObject5.GetField("result").GetField("RANK_MAP_USER_CNT");
                                        mSelectFieldController.RefreshUI(mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_TYPE").str == "real");
                                    }
                                }
                            });
                        }
                    }
                }
            });
        });
    }

    /// <summary>
    /// Loads the standings for one league into the current ranking view. It reads
    /// mCurrentRankingInfo directly, so RefreshUI must already have cached a round info reply. With
    /// no assigned league (rankMap "[]"), the league name comes from the stage type. Otherwise the
    /// server's RANK_MAP is used, and _stageType is only forwarded to the view.
    /// </summary>
    public void ShowRankingPopup( STAGETYPE _stageType = STAGETYPE.STAGETYPE_END )
    {
        // The selection panel is hidden before the request goes out, so it disappears even if the
        // standing request fails.
        mSelectFieldController.gameObject.SetActive(false);

        string fieldName = string.Empty;
        if (mCurrentRankingInfo.GetField("rankMap").ToString() == "[]")
        {
            // Only the five listed stage types map to a league name. Any other value, including
            // the default STAGETYPE_END, leaves fieldName as string.Empty.
            switch( _stageType )
            {
                case STAGETYPE.STAGETYPE_GRASS:
                    // Spelled "Gress_League", matching the key GetReward switches on for this
                    // league.
                    fieldName = "Gress_League";
                    break;
                case STAGETYPE.STAGETYPE_DESERT:
                    fieldName = "Desert_League";
                    break;
                case STAGETYPE.STAGETYPE_SNOWY:
                    fieldName = "Snowy_League";
                    break;
                case STAGETYPE.STAGETYPE_FANTASY:
                    fieldName = "Fantasy_League";
                    break;
                case STAGETYPE.STAGETYPE_LAVA:
                    fieldName = "Lava_League";
                    break;
            }
        }
        else
        {
            fieldName = mCurrentRankingInfo.GetField("rankMap").GetField("RANK_MAP").str;
        }

        // The standing is requested for fieldName and the current RANK_NO. Only a successful reply
        // with status "1" updates the cache and the view.
        csSolrofenHttpManager.GetInstance().GetRankingUser((JSONObject _resultObject4, ResponseStatus _status4) => {

            if (_status4 == ResponseStatus.ResponseStatus_Success)
            {
                if (_resultObject4.GetField("status").str == "1")
                {
                    mMyRankingInfo = _resultObject4.GetField("result");

                    // Unlike the calls in RefreshUI, this one also passes _stageType to the
                    // standings view.
                    mCurrentRankingInfoController.RefreshUI(mCurrentRankingInfo, mMyRankingInfo, mTotalRankingInfo, (mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_TYPE").str == "real"), _stageType);
                }
            }

        }, fieldName, mCurrentRankingInfo.GetField("rankInfo").GetField("RANK_NO").str);
    }

    /// <summary>
    /// Looks up fixed badge, gem and key amounts by reward type ("Rank" or "Percentage"), tier
    /// value and league name. It credits all three, then fills the reward panel with the same
    /// numbers. Amounts start at zero with silver keys, so an unknown league name or an unlisted
    /// Rank value credits zero of each and still fills the panel. Example: Rank 2 in Snowy_League
    /// gives 2000 badges, 200 gems and 10 gold keys.
    /// </summary>
    private void GetReward(string _field, string _type, int _value)
    {
        int normalAchievementBadgeValue = 0;
        int normalAchievementGemValue = 0;
        int normalAchievementKeyValue = 0;
        // Default key type; every table entry that matches overwrites it.
        csCashItemInfoManager.CashType keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;


        switch (_type)
        {
            case "Rank":
                // Only ranks 1 to 3 have entries; any other Rank value matches no case and keeps
                // the zero amounts.
                switch (_value)
                {
                    // First place earns gold keys in every league, from 10 in Gress_League up to
                    // 15 in Lava_League.
                    case 1:
                        switch (_field)
                        {
                            case "Gress_League":
                                normalAchievementBadgeValue = 2800;
                                normalAchievementGemValue = 250;
                                normalAchievementKeyValue = 10;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Desert_League":
                                normalAchievementBadgeValue = 3400;
                                normalAchievementGemValue = 300;
                                normalAchievementKeyValue = 11;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Snowy_League":
                                normalAchievementBadgeValue = 4000;
                                normalAchievementGemValue = 350;
                                normalAchievementKeyValue = 12;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Fantasy_League":
                                normalAchievementBadgeValue = 4600;
                                normalAchievementGemValue = 400;
                                normalAchievementKeyValue = 13;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Lava_League":
                                normalAchievementBadgeValue = 5000;
                                normalAchievementGemValue = 450;
                                normalAchievementKeyValue = 15;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                        }
                        break;
                    // Second place gives exactly half the first-place badges in each league, for
                    // example 1400 against 2800 in Gress_League. The keys are still gold.
                    case 2:
                        switch (_field)
                        {
                            case "Gress_League":
                                normalAchievementBadgeValue = 1400;
                                normalAchievementGemValue = 150;
                                normalAchievementKeyValue = 8;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Desert_League":
                                normalAchievementBadgeValue = 1700;
                                normalAchievementGemValue = 180;
                                normalAchievementKeyValue = 9;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Snowy_League":
                                normalAchievementBadgeValue = 2000;
                                normalAchievementGemValue = 200;
                                normalAchievementKeyValue = 10;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Fantasy_League":
                                normalAchievementBadgeValue = 2300;
                                normalAchievementGemValue = 260;
                                normalAchievementKeyValue = 11;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Lava_League":
                                normalAchievementBadgeValue = 2500;
                                normalAchievementGemValue = 280;
                                normalAchievementKeyValue = 12;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                        }
                        break;
                    // Third place ranges from 840 badges in Gress_League to 1500 in Lava_League,
                    // with gold keys.
                    case 3:
                        switch (_field)
                        {
                            case "Gress_League":
                                normalAchievementBadgeValue = 840;
                                normalAchievementGemValue = 100;
                                normalAchievementKeyValue = 6;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Desert_League":
                                normalAchievementBadgeValue = 1020;
                                normalAchievementGemValue = 120;
                                normalAchievementKeyValue = 7;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Snowy_League":
                                normalAchievementBadgeValue = 1200;
                                normalAchievementGemValue = 150;
                                normalAchievementKeyValue = 8;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Fantasy_League":
                                normalAchievementBadgeValue = 1380;
                                normalAchievementGemValue = 170;
                                normalAchievementKeyValue = 9;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Lava_League":
                                normalAchievementBadgeValue = 1500;
                                normalAchievementGemValue = 180;
                                normalAchievementKeyValue = 10;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                        }
                        break;
                }
                break;
            // Percentage tiers 10, 30 and 60 have their own tables. Any other value uses the
            // default table, which is how RefreshUI's tier 100 is paid.
            case "Percentage":
                switch (_value)
                {
                    // Top 10 percent is the last tier paid in gold keys; from tier 30 on, the keys
                    // are silver.
                    case 10:
                        switch (_field)
                        {
                            case "Gress_League":
                                normalAchievementBadgeValue = 700;
                                normalAchievementGemValue = 85;
                                normalAchievementKeyValue = 3;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Desert_League":
                                normalAchievementBadgeValue = 850;
                                normalAchievementGemValue = 90;
                                normalAchievementKeyValue = 4;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Snowy_League":
                                normalAchievementBadgeValue = 1000;
                                normalAchievementGemValue = 100;
                                normalAchievementKeyValue = 5;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Fantasy_League":
                                normalAchievementBadgeValue = 1150;
                                normalAchievementGemValue = 120;
                                normalAchievementKeyValue = 6;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                            case "Lava_League":
                                normalAchievementBadgeValue = 1250;
                                normalAchievementGemValue = 140;
                                normalAchievementKeyValue = 7;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Gold;
                                break;
                        }
                        break;
                    // Example: Lava_League at tier 30 gives 1000 badges, 105 gems and 15 silver
                    // keys.
                    case 30:
                        switch (_field)
                        {
                            case "Gress_League":
                                normalAchievementBadgeValue = 560;
                                normalAchievementGemValue = 60;
                                normalAchievementKeyValue = 10;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;
                                break;
                            case "Desert_League":
                                normalAchievementBadgeValue = 680;
                                normalAchievementGemValue = 65;
                                normalAchievementKeyValue = 11;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;
                                break;
                            case "Snowy_League":
                                normalAchievementBadgeValue = 800;
                                normalAchievementGemValue = 80;
                                normalAchievementKeyValue = 12;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;
                                break;
                            case "Fantasy_League":
                                normalAchievementBadgeValue = 920;
                                normalAchievementGemValue = 100;
                                normalAchievementKeyValue = 13;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;
                                break;
                            case "Lava_League":
                                normalAchievementBadgeValue = 1000;
                                normalAchievementGemValue = 105;
                                normalAchievementKeyValue = 15;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;
                                break;
                        }
                        break;
                    // Tier 60 pays fewer badges and gems than tier 30 in every league, still in
                    // silver keys.
                    case 60:
                        switch (_field)
                        {
                            case "Gress_League":
                                normalAchievementBadgeValue = 350;
                                normalAchievementGemValue = 40;
                                normalAchievementKeyValue = 7;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;
                                break;
                            case "Desert_League":
                                normalAchievementBadgeValue = 425;
                                normalAchievementGemValue = 50;
                                normalAchievementKeyValue = 8;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;
                                break;
                            case "Snowy_League":
                                normalAchievementBadgeValue = 500;
                                normalAchievementGemValue = 60;
                                normalAchievementKeyValue = 9;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;
                                break;
                            case "Fantasy_League":
                                normalAchievementBadgeValue = 575;
                                normalAchievementGemValue = 70;
                                normalAchievementKeyValue = 10;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;
                                break;
                            case "Lava_League":
                                normalAchievementBadgeValue = 625;
                                normalAchievementGemValue = 75;
                                normalAchievementKeyValue = 12;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;
                                break;
                        }
                        break;
                    // Catches tier 100 and any other unlisted percentage value.
                    default:
                        switch (_field)
                        {
                            case "Gress_League":
                                normalAchievementBadgeValue = 245;
                                normalAchievementGemValue = 30;
                                normalAchievementKeyValue = 3;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;
                                break;
                            case "Desert_League":
                                normalAchievementBadgeValue = 300;
                                normalAchievementGemValue = 35;
                                normalAchievementKeyValue = 4;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;
                                break;
                            case "Snowy_League":
                                normalAchievementBadgeValue = 350;
                                normalAchievementGemValue = 40;
                                normalAchievementKeyValue = 5;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;
                                break;
                            case "Fantasy_League":
                                normalAchievementBadgeValue = 400;
                                normalAchievementGemValue = 45;
                                normalAchievementKeyValue = 6;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;
                                break;
                            case "Lava_League":
                                normalAchievementBadgeValue = 435;
                                normalAchievementGemValue = 50;
                                normalAchievementKeyValue = 7;
                                keyType = csCashItemInfoManager.CashType.CashType_Key_Silver;
                                break;
                        }
                        break;
                }
                break;
        }

        // All three credits run even when an amount is zero. The int amounts are converted to
        // BigInteger for the cash item manager.
        csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge, (BigInteger)normalAchievementBadgeValue);
        csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, (BigInteger)normalAchievementGemValue);
        // The keys go to whichever of the gold or silver key currencies the table selected.
        csCashItemInfoManager.GetInstance().AddItemCount_Cash(keyType, (BigInteger)normalAchievementKeyValue);

        // The panel receives the same league, type, tier and amounts that were just credited.
        mRewardController.RefreshUI(_field, _type, _value, normalAchievementBadgeValue, normalAchievementGemValue, normalAchievementKeyValue, keyType);
    }
}
