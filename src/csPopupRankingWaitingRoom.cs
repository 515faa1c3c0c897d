/*
 * Runs a ranking waiting-room popup: it fetches the player's ranking record from the server, shows
 * the tier art, score, rank, best score and field background, and starts matchmaking or a ranked
 * game. ShowPopup resets the stage type, requests the record through RefreshServerData, then calls
 * RefreshRestTimeState, which picks the idle or play layout from the world map's remaining time.
 * The server result is kept in mMyInfo and read by the test action, the matching call and the
 * reward refresh. Matching goes through the popup controller with OnMatching as the socket
 * callback, which stores the room id and hands control to the main game controller.
 */
using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Events;
using System; //delegate
using System.Collections.Generic;
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;

public class csPopupRankingWaitingRoom : csPopup
{
    #region Public Variable = { Inspector Class Field }

    /// <summary>
    /// The player's ranking record from the last successful fetch; null until then. Keys read here
    /// include RANK_POINT, RANK_NAME, RANK, RANK_ROOM_BG, RATING_KEY and LOBBY_KEY. RANK_POINT is
    /// parsed with int.Parse, so a missing or non-numeric value throws.
    /// </summary>
    public Dictionary<string, string> mMyInfo = null;
    public List<csPopupWorldMap_RankingWaitingRoomItem> mItemList = new List<csPopupWorldMap_RankingWaitingRoomItem>();
    public Image mFieldBgImage = null;
    public GameObject mIdleStateUI = null;
    public GameObject mPlayStateUI = null;
    public GameObject mButton_Left = null;
    public GameObject mButton_Right = null;
    public List<Toggle> mToggleList = new List<Toggle>();
    public Image mTierImage = null;
    public Image mTierTextImage = null;
    public Text mRankText = null;
    public Text mScoreText = null;
    public Text mBestScoreText = null;
    public GameObject mButton_FindRankingRoom = null;
    public GameObject mButton_PlayGame = null;
    public Text mRestTimeText = null;
    #endregion

    #region ■ ■ ■ ■ ■ protected[override] Memeber or Function(Public) ■ ■ ■ ■ ■

    /// <summary>
    /// Set to true by ShowPopup and replaced by OnPopupFocus; nothing in this class reads it.
    /// </summary>
    private bool mIsFocusing = false;

    /// <summary>
    /// Passed to the main game controller when playing or matching. ShowPopup resets it to
    /// STAGETYPE_END, and this class assigns it no other value.
    /// </summary>
    private csStageController.STAGETYPE mStageType = csStageController.STAGETYPE.STAGETYPE_END;

    /// <summary>
    /// Runs every time the object is activated, including the SetActive(true) calls in
    /// RefreshServerData and InvokeRefreshData.
    /// </summary>
    private void OnEnable()
    {
        RefreshTeamUI();
    }

    private void OnDisable() { }

    public void OnPopupFocus(bool _isFocusing)
    {
        mIsFocusing = _isFocusing;
    }

    /// <summary>
    /// Grants test league points on the server, then reloads the ranking record and sets an open
    /// flag for each area whose League_Point threshold the new RANK_POINT meets. The loading
    /// indicator is hidden when the grant answers, and RefreshServerData then shows it again for
    /// its own request.
    /// </summary>
    public void ButtonActionTest()
    {
        mPopupController.mLoadingIndicator.SetActive(true);
        csSolrofenHttpManager.GetInstance().AddTestLeaguePoint(
            new csSolrofenHttpManager.HttpResponser((JSONObject _resultObject, csSolrofenHttpManager.ResponseStatus _status) =>
            {
                mPopupController.mLoadingIndicator.SetActive(false);
                if(_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
                {
                    // The unlock loop runs inside the refresh callback so that it reads the
                    // RANK_POINT just fetched. The callback also runs when the fetch fails, and
                    // mMyInfo then still holds the earlier record.
                    RefreshServerData(() =>
                    {
                        Dictionary<string, Dictionary<string, string>> areaDictionary =
                            csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(
                                csGameInfoManager.TABLEKEY.TABLEKEY_Area_LeaguePoint
                            );

                        foreach(KeyValuePair<string, Dictionary<string, string>> item in areaDictionary)
                        {
                            // Example: a RANK_POINT of 1200 against thresholds of 0, 1000 and 1500
                            // sets the flags for the first two areas only. This loop only ever
                            // writes Y and never clears a flag.
                            if(
                                int.Parse(mMyInfo["RANK_POINT"]) >= int.Parse(item.Value["League_Point"])
                            )
                            {
                                // Area table keys map to stage types, and any key not listed is
                                // ignored. The stored key is IsOpenFiled_ followed by the enum
                                // member's name.
                                switch(item.Key)
                                {
                                    case "Gress":
                                        csPlayerSecure.GetInstance().SetString(
                                            string.Format("IsOpenFiled_{0}", csStageController.STAGETYPE.STAGETYPE_GRASS), "Y"
                                        );
                                        break;

                                    case "Desert":
                                        csPlayerSecure.GetInstance().SetString(
                                            string.Format(
                                                "IsOpenFiled_{0}", csStageController.STAGETYPE.STAGETYPE_DESERT
                                            ),
                                            "Y"
                                        );
                                        break;

                                    case "Snowy":
                                        csPlayerSecure.GetInstance().SetString(
                                            string.Format(
                                                "IsOpenFiled_{0}", csStageController.STAGETYPE.STAGETYPE_SNOWY
                                            ),
                                            "Y"
                                        );
                                        break;

                                    case "Fantasy":
                                        csPlayerSecure.GetInstance().SetString(
                                            string.Format(
                                                "IsOpenFiled_{0}", csStageController.STAGETYPE.STAGETYPE_FANTASY
                                            ),
                                            "Y"
                                        );
                                        break;

                                    case "Lava":
                                        csPlayerSecure.GetInstance().SetString(
                                            string.Format(
                                                "IsOpenFiled_{0}", csStageController.STAGETYPE.STAGETYPE_LAVA
                                            ),
                                            "Y"
                                        );
                                        break;
                                }
                            }
                        }
                    });
                }
            })
        );
    }

    /// <summary>
    /// Opens the popup in focus with no stage chosen, then starts the ranking fetch and sets the
    /// layout.
    /// </summary>
    public void ShowPopup(csPopupController _popupController)
    {
        ShowPopup(_popupController, null, string.Empty);
        mIsFocusing = true;

        mStageType = csStageController.STAGETYPE.STAGETYPE_END;
        // Null means there is no follow-up action. The request is asynchronous, so the two calls
        // below run before the server data arrives.
        RefreshServerData(null);

        RefreshTeamUI();
        RefreshRestTimeState();
    }

    public delegate void ServerDelegator();

    /// <summary>
    /// The world map's remaining time chooses the layout. If there is no world map controller, or
    /// the time is zero or less, the idle panel and the find-room button are shown. A positive time
    /// shows the play panel, the play button and the countdown.
    /// </summary>
    public void RefreshRestTimeState()
    {
        float restTime = csWorldMapController.GetWorldMapController() != null ? csWorldMapController.GetWorldMapController().GetRestTime() : 0;
        if(restTime <= 0)
        {
            mIdleStateUI.SetActive(true);
            mPlayStateUI.SetActive(false);
            mButton_FindRankingRoom.SetActive(true);
            mButton_PlayGame.SetActive(false);

            RefreshIdleStateUI();
        }
        else
        {
            mIdleStateUI.SetActive(false);
            mPlayStateUI.SetActive(true);
            mButton_FindRankingRoom.SetActive(false);
            mButton_PlayGame.SetActive(true);

            SetRestTimeText(restTime);
            RefreshPlayStateUI();
        }
    }

    private void RefreshIdleStateUI()
    {
        // Nothing
    }

    private void RefreshPlayStateUI()
    {
        // Nothing
    }

    /// <summary>
    /// Formats seconds as mm:ss. Minutes come from the floored value and seconds from the ceiled
    /// value, so 125.3 seconds gives 2 and 6 and shows 02:06.
    /// </summary>
    private void SetRestTimeText(float _restTime)
    {
        mRestTimeText.text = string.Format(
            "{0:00}:{1:00}", Mathf.FloorToInt(_restTime) / 60, Mathf.CeilToInt(_restTime) % 60
        );
    }

    /// <summary>
    /// Activates the popup, shows the loading indicator and requests the ranking record. Only a
    /// success status whose status field is "1" updates mMyInfo, the best score and the labels. In
    /// every outcome the delegator runs afterwards and the indicator is hidden.
    /// </summary>
    public void RefreshServerData(ServerDelegator _delegator)
    {
        gameObject.SetActive(true);
        mPopupController.mLoadingIndicator.SetActive(true);

        csSolrofenHttpManager.GetInstance().GetRankingResult(
        new csSolrofenHttpManager.HttpResponser(
        (JSONObject _result, csSolrofenHttpManager.ResponseStatus _status) =>
        {
            if(_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
            {
                JSONObject _statusObject = _result.GetField("status");
                if(_statusObject.str == "1")
                {
                    JSONObject _resultObject = _result.GetField("result");
                    mMyInfo = _resultObject.ToDictionary();

                    // The best score is stored locally as an item count and raised when RANK_POINT
                    // meets or exceeds it. With 800 stored and a RANK_POINT of 950, 950 is saved;
                    // with 1000 stored, 1000 is kept and shown.
                    int bestRankingScore = csCashItemInfoManager.GetInstance().GetItemCount("BestRankingScore").IntValue();
                    if(int.Parse(mMyInfo["RANK_POINT"]) >= bestRankingScore)
                    {
                        bestRankingScore = int.Parse(mMyInfo["RANK_POINT"]);
                        csCashItemInfoManager.GetInstance().SetItemCount("BestRankingScore", bestRankingScore);
                    }

                    mBestScoreText.text = string.Format(LO.String("Key_1158"), csStringNumberConverter.CreateDigitString(bestRankingScore));

                    if(mMyInfo != null)
                    {
                        string inputString = mMyInfo["RANK_NAME"];
                        // Each one-letter tier code picks a rank icon and a tier label sprite from
                        // the common UI bundle. An unknown code leaves the previous sprites in
                        // place.
                        switch(inputString)
                        {
                            case "C":
                                mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_6");
                                mTierTextImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "commonuinew.assetBundle", "UI_Icon_ChampionText"
                                );
                                break;

                            case "H":
                                mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_5");
                                mTierTextImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "commonuinew.assetBundle", "UI_Icon_LegendText"
                                );
                                break;

                            case "M":
                                mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_4");
                                mTierTextImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "commonuinew.assetBundle", "UI_Icon_MasterText"
                                );
                                break;

                            case "P":
                                mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_3");
                                mTierTextImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "commonuinew.assetBundle", "UI_Icon_PlatinumText"
                                );
                                break;

                            case "G":
                                mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_2");
                                mTierTextImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "commonuinew.assetBundle", "UI_Icon_GoldText"
                                );
                                break;

                            case "S":
                                mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_1");
                                mTierTextImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "commonuinew.assetBundle", "UI_Icon_SilverText"
                                );
                                break;

                            case "B":
                                mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank");
                                mTierTextImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "commonuinew.assetBundle", "UI_Icon_BronzeText"
                                );
                                break;
                        }

                        // RANK_POINT and RANK pass through the digit-string formatter here, unlike
                        // InvokeRefreshData, which shows the raw strings.
                        mScoreText.text = string.Format(
                            "{0} P", csStringNumberConverter.CreateDigitString(mMyInfo["RANK_POINT"])
                        );
                        mRankText.text = string.Format(
                            LO.String("Key_1159"), csStringNumberConverter.CreateDigitString(mMyInfo["RANK"])
                        );

                        // RANK_ROOM_BG selects the field decoration sprite from the world map
                        // bundle. An unrecognised name leaves the current background unchanged.
                        switch(mMyInfo["RANK_ROOM_BG"])
                        {
                            case "Gress":
                                mFieldBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "worldmapui.assetBundle", "Ui_Bg_WolrFieldDeco_Gress"
                                );
                                break;

                            case "Desert":
                                mFieldBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "worldmapui.assetBundle", "Ui_Bg_WolrFieldDeco_Desert"
                                );
                                break;

                            case "Snowy":
                                mFieldBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "worldmapui.assetBundle", "Ui_Bg_WolrFieldDeco_Snow"
                                );
                                break;

                            case "Fantasy":
                                mFieldBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "worldmapui.assetBundle", "Ui_Bg_WolrFieldDeco_Forest"
                                );
                                break;

                            case "Lava":
                                mFieldBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "worldmapui.assetBundle", "Ui_Bg_WolrFieldDeco_Lava"
                                );
                                break;
                        }
                    }
                }
            }

            // Called after mMyInfo has been updated, so a caller such as ButtonActionTest reads
            // the fresh record.
            if(_delegator != null)
            {
                _delegator();
            }

            mPopupController.mLoadingIndicator.SetActive(false);
        })
        , false);
    }

    public void RefreshTeamUI()
    {
        // Nothing
    }

    /// <summary>
    /// Starts matching only when the HTTP manager reports a non-empty user id. The lobby key is
    /// mMyInfo's LOBBY_KEY, and it falls back to B_1 when no record has loaded or the key is
    /// absent.
    /// </summary>
    public void ButtonActionStartRankingMode()
    {
        string uid = csSolrofenHttpManager.GetInstance().GetUId();
        if(uid != string.Empty)
        {
            mPopupController.ShowPopupMatchingIndicator(
                new SocketIOCallback(OnMatching), mMyInfo != null ? (mMyInfo.ContainsKey("LOBBY_KEY") ? mMyInfo["LOBBY_KEY"] : "B_1") : "B_1"
            );
        }
    }
    /// <summary>
    /// Shows the loading indicator and reloads the record in the idle layout; InvokeRefreshData
    /// hides the indicator when the server answers.
    /// </summary>
    public void NoticeGetReward()
    {
        mPopupController.mLoadingIndicator.SetActive(true);
        InvokeRefreshData();
    }

    /// <summary>
    /// Forces the idle layout and the find-room button before fetching, then reloads the record
    /// much as RefreshServerData does. Differences: the tier comes from RATING_KEY, score and rank
    /// are written as raw strings, and the best score and field background are left untouched.
    /// </summary>
    private void InvokeRefreshData()
    {
        bool isLoadResultMy = false;

        gameObject.SetActive(true);
        mButton_FindRankingRoom.SetActive(true);
        mButton_PlayGame.SetActive(false);
        mIdleStateUI.SetActive(true);
        mPlayStateUI.SetActive(false);

        csSolrofenHttpManager.GetInstance().GetRankingResult(
        new csSolrofenHttpManager.HttpResponser(
        (JSONObject _result, csSolrofenHttpManager.ResponseStatus _status) =>
        {
            if(_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
            {
                JSONObject _statusObject = _result.GetField("status");
                if(_statusObject.str == "1")
                {
                    JSONObject _resultObject = _result.GetField("result");
                    // The same dictionary is stored in mMyInfo and held locally for the labels
                    // below.
                    Dictionary<string, string> _resultDic = mMyInfo = _resultObject.ToDictionary();

                    if(mMyInfo != null)
                    {
                        switch(mMyInfo["RATING_KEY"])
                        {
                            case "C":
                                mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_6");
                                mTierTextImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "commonuinew.assetBundle", "UI_Icon_ChampionText"
                                );
                                break;

                            case "H":
                                mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_5");
                                mTierTextImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "commonuinew.assetBundle", "UI_Icon_LegendText"
                                );
                                break;

                            case "M":
                                mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_4");
                                mTierTextImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "commonuinew.assetBundle", "UI_Icon_MasterText"
                                );
                                break;

                            case "P":
                                mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_3");
                                mTierTextImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "commonuinew.assetBundle", "UI_Icon_PlatinumText"
                                );
                                break;

                            case "G":
                                mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_2");
                                mTierTextImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "commonuinew.assetBundle", "UI_Icon_GoldText"
                                );
                                break;

                            case "S":
                                mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_1");
                                mTierTextImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "commonuinew.assetBundle", "UI_Icon_SilverText"
                                );
                                break;

                            case "B":
                                mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank");
                                mTierTextImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                                    "commonuinew.assetBundle", "UI_Icon_BronzeText"
                                );
                                break;
                        }

                        mScoreText.text = _resultDic["RANK_POINT"] + " P";
                        mRankText.text = _resultDic["RANK"];
                    }
                }
            }

            // Set whatever the response status is, so the indicator is always hidden once the
            // server answers.
            isLoadResultMy = true;
            mPopupController.mLoadingIndicator.SetActive(!isLoadResultMy);
        })
        , false);
    }

    /// <summary>
    /// Records Ranking as the play mode before loading the play scene for mStageType.
    /// </summary>
    public void ButtonActionPlayRankingMode()
    {
        csPlayerSecure.GetInstance().SetString("PlayGameMode", "Ranking");
        csMainGameController.GetMainGameController().GoToPlayGameScene(mStageType);
    }

    /// <summary>
    /// Socket callback for a found match. The first argument is taken as the room id, so an empty
    /// args array throws. The room id and the current field name are stored, and the loading
    /// indicator stays on while the main game controller starts ranking mode.
    /// </summary>
    public void OnMatching(Socket socket, Packet packet, params object[] args)
    {
        string roomId = args[0].ToString();

        csPlayerSecure.GetInstance().SetString("RoomId", roomId);
        csPlayerSecure.GetInstance().SetString("CurrentProgressField", mStageType.ToString());

        mPopupController.mLoadingIndicator.SetActive(true);

        csMainGameController.GetMainGameController().NoticeStartRankingMode(roomId, mStageType);
    }

    /// <summary>
    /// Hands off to the popup controller's world ranking popup.
    /// </summary>
    public void ShowWorldRanking()
    {
        mPopupController.ShowPopupWorldRanking();
    }

    /// <summary>
    /// Hands off to the popup controller's score board popup.
    /// </summary>
    public void ButtonActionShowScore()
    {
        mPopupController.ShowPopupScoreBoard();
    }

    public void ButtonActionLeft()
    {
    }

    public void ButtonActionRight()
    {
    }

    #endregion

    /// <summary>
    /// Closes through the base popup's CloseObject.
    /// </summary>
    public void ButtonActionClose()
    {
        CloseObject();
    }

    /// <summary>
    /// Opens the team popup with no callback and an empty tag.
    /// </summary>
    public void ButtonActionShowTeamPopup()
    {
        mPopupController.ShowPopupTeam(null, string.Empty);
    }
}
