/*
 * Drives a ranking waiting-room popup: it shows the top of the ranking list and the player's own
 * tier, points, rank and percentile, finds a match room over a socket, and counts down the time
 * left in that room. ShowWaitingRoom, and NoticeGetReward through InvokeRefreshData, each send two
 * GetRankingResult requests, one filling mRankingInfoBoxArray and one filling the player's own
 * fields, and keep the shared loading indicator up until both callbacks have run.
 * ButtonActionStartRankingMode opens a room socket whose OnMatching handler stores the room id in
 * csPlayerSecure, fetches the room info and sets mRestTime. Update and OnApplicationFocus then
 * shrink mRestTime and, when it reaches zero while the popup has focus, open the score board.
 */
using UnityEngine;
using OneP.InfinityScrollView;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Globalization;
using Valvivel.JSON;

public class csPopupWorldMap_RankingWaitingRoom : MonoBehaviour
{
	public csPopupWorldMap mWorldMapPopupController ;
	public csPopupWorldMap_RankingInfoBox[] mRankingInfoBoxArray ;
	public List<csPopupWorldMap_RankingWaitingRoomItem> mItemList = new List<csPopupWorldMap_RankingWaitingRoomItem>() ;

	/// <summary>
	/// The player's own ranking record from the last successful request; the display code reads its
	/// RATING_KEY, RANK_POINT, PERSENTAGE and RANK entries.
	/// </summary>
	public Dictionary<string, string> mMyInfo ;

	public Text	mTeamNameText ;
	public GameObject mButton_Left ;
	public GameObject mButton_Right ;

	public Image	mTierImage ;
	public Text		mTierText ;
	public Text		mRankText ;
	public Text		mRankPercentText ;
	public Text		mScoreText ;

	/// <summary>
	/// Stays STAGETYPE_END until ShowWaitingRoom sets it; OnMatching saves its name as
	/// CurrentProgressField.
	/// </summary>
	csStageController.STAGETYPE mStageType = csStageController.STAGETYPE.STAGETYPE_END ;
	public csPopupWorldMap_RankingScoreBoard mScoreBoardController ;

	public GameObject mButton_FindRankingRoom ;
	public GameObject mButton_PlayGame ;
	public Text mButton_PlayGameText ;
	/// <summary>
	/// Seconds left in the current room; any value above zero means a countdown is running and
	/// Update keeps decrementing it.
	/// </summary>
	float mRestTime = 0.0f ;

	/// <summary>
	/// MinValue means focus has not been lost since this component was created, so
	/// OnApplicationFocus skips the catch-up.
	/// </summary>
	DateTime mFocusLostTime = DateTime.MinValue ;
	float mRestTimeAtFocusLost = 0.0f ;

	/// <summary>
	/// Gates the automatic score board when the countdown ends; ShowWaitingRoom sets it true and
	/// OnPopupFocus updates it.
	/// </summary>
	bool mIsFocusing = false ;

	private void OnEnable()
	{
		RefreshUIState();
	}

	public void OnPopupFocus( bool _isFocusing )
	{
		mIsFocusing = _isFocusing ;
	}

	/// <summary>
	/// Ticks on unscaled time so the countdown does not follow the game's time scale. The label
	/// takes whole minutes from the floor and seconds from the ceiling, e.g. 125.0 gives 2 and 5,
	/// shown as "02:05". Once the value drops to zero it is clamped to exactly 0, so the outer
	/// check fails from then on and the score board opens at most once per countdown.
	/// </summary>
	private void Update()
	{
		if ( mRestTime > 0.0f )
		{
			mRestTime -= csTimeManager.unscaledDeltaTime ;
			mButton_PlayGameText.text = string.Format( "{0:00}:{1:00}", Mathf.FloorToInt( mRestTime ) / 60, Mathf.CeilToInt( mRestTime ) % 60 ) ;
			if ( mRestTime <= 0.0f )
			{
				mRestTime = 0.0f;
				if ( mIsFocusing == true )
				{
					mScoreBoardController.ShowScoreBoard( mRestTime ) ;
				}
			}
		}
	}

	/// <summary>
	/// Losing focus records the time and the rest time. Gaining focus, while a room id is stored
	/// and a countdown runs, deducts the wall-clock time spent without focus.
	/// </summary>
	private void OnApplicationFocus( bool focus )
	{
		if ( focus == false )
		{
			mFocusLostTime = DateTime.UtcNow ;
			mRestTimeAtFocusLost = mRestTime ;
			return ;
		}
		if( mRestTime > 0.0f && mRestTimeAtFocusLost > 0.0f && mFocusLostTime != DateTime.MinValue && csPlayerSecure.GetInstance().GetString( "RoomId" ) != string.Empty )
		{
			// Update may keep ticking while the app has no focus, so the smaller of the ticked
			// value and the wall-clock estimate is kept. Example: 300 s left at focus loss, 120 s
			// away, Update ran down to 295 → min(295, 180) = 180.
			mRestTime = Mathf.Min( mRestTime, mRestTimeAtFocusLost - (float)( DateTime.UtcNow - mFocusLostTime ).TotalSeconds ) ;
			mButton_PlayGameText.text = string.Format( "{0:00}:{1:00}", Mathf.FloorToInt( mRestTime ) / 60, Mathf.CeilToInt( mRestTime ) % 60 ) ;
			if ( mRestTime <= 0.0f )
			{
				mRestTime = 0.0f;
				if ( mIsFocusing == true )
				{
					mScoreBoardController.ShowScoreBoard( mRestTime ) ;
				}
			}
		}
	}

	/// <summary>
	/// Posts a result for the stored room with random values from 100 to 999 and from 50 to 99
	/// (Random.Range with ints excludes the upper bound); the response is ignored.
	/// </summary>
	public void ButtonActionTest()
	{
		string roomId = csPlayerSecure.GetInstance().GetString( "RoomId" ) ;

		csSolrofenHttpManager.GetInstance().SendResult( ( _result, _status ) =>
		{
		}, roomId, UnityEngine.Random.Range( 100, 1000 ).ToString(), UnityEngine.Random.Range( 50, 100 ).ToString() );
	}
	/// <summary>
	/// The three local flags are captured by both callbacks below; whichever response arrives last
	/// finds all three true and hides the loading indicator, whatever their order.
	/// </summary>
	public void ShowWaitingRoom( csStageController.STAGETYPE _stageType, float _restTime )
	{
		mIsFocusing = true ;
		bool isLoadResultAll = false ;
		bool isLoadResultMy = false ;
		bool isCheckProgressing = false ;

		gameObject.SetActive( true ) ;

		isCheckProgressing = true ;

		// With no time left, a stored room id means the room has already ended, so the score board
		// opens at once; with no room id the player is offered the find-room button instead.
		if ( _restTime <= 0.0f )
		{
			if ( csPlayerSecure.GetInstance().GetString( "RoomId" ) != string.Empty )
			{
				mRestTime = 0.0f ;
				mScoreBoardController.ShowScoreBoard( mRestTime ) ;
			}
			else
			{
				mButton_FindRankingRoom.SetActive( true ) ;
				mButton_PlayGame.SetActive( false ) ;
			}
		}
		else
		{
			// Only the countdown branch turns the indicator on up front; it evaluates to true here
			// because neither response has arrived yet.
			mWorldMapPopupController.mPopupController.mLoadingIndicator.SetActive( ( isLoadResultMy && isLoadResultAll && isCheckProgressing ) == false ) ;
			mButton_FindRankingRoom.SetActive( false ) ;
			mButton_PlayGame.SetActive( true ) ;
			mRestTime = _restTime ;
			mButton_PlayGameText.text = string.Format( "{0:00}:{1:00}", Mathf.FloorToInt( mRestTime ) / 60, Mathf.CeilToInt( mRestTime ) % 60 ) ;
		}

		// The request with true is handled as a list of ranking entries spread over the info
		// boxes.
		csSolrofenHttpManager.GetInstance().GetRankingResult( ( _result, _status ) => {
			if( _status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success )
			{
				if( _result.GetField( "status").str == "1" )
				{
					JSONObject resultMemList = _result.GetField( "result" ) ;

					// Boxes past the end of the list are cleared with null, e.g. 5 boxes and 3
					// entries leave boxes 3 and 4 empty.
					for( int i = 0 ; i < mRankingInfoBoxArray.Length ; i ++ )
					{
						if( i >= resultMemList.list.Count )
						{
							mRankingInfoBoxArray[i].SetRankingInfoBox( null ) ;
						}
						else
						{
							mRankingInfoBoxArray[i].SetRankingInfoBox( resultMemList.list[ i ].ToDictionary() ) ;
						}
					}
				}
				else
				{
					for( int i = 0 ; i < mRankingInfoBoxArray.Length ; i ++ )
					{
						mRankingInfoBoxArray[i].SetRankingInfoBox( null ) ;
					}
				}
			}
			else
			{
				for( int i = 0 ; i < mRankingInfoBoxArray.Length ; i ++ )
				{
					mRankingInfoBoxArray[i].SetRankingInfoBox( null ) ;
				}
			}

			isLoadResultAll = true ;
			mWorldMapPopupController.mPopupController.mLoadingIndicator.SetActive( ( isLoadResultMy && isLoadResultAll && isCheckProgressing ) == false ) ;

		}, true );

		// The request with false is handled as a single record for the player.
		csSolrofenHttpManager.GetInstance().GetRankingResult( ( _result, _status ) => {
			if( _status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success )
			{
				if( _result.GetField( "status").str == "1" )
				{
					JSONObject resultMemList = _result.GetField( "result" ) ;
					mMyInfo = resultMemList.ToDictionary() ;
					if ( mMyInfo != null )
					{
						// Each known rating letter picks a tier sprite and a hard-coded tier name;
						// an unknown letter leaves the previous sprite and name in place.
						switch ( mMyInfo[ "RATING_KEY" ] )
						{
						case "C":
							mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_6" );
							mTierText.text = "챔피언" ;
							break;
						case "H":
							mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_5" );
							mTierText.text = "레전드" ;
							break;
						case "M":
							mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_4" );
							mTierText.text = "마스터" ;
							break;
						case "P":
							mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_3" );
							mTierText.text = "플래티넘" ;
							break;
						case "G":
							mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_2" );
							mTierText.text = "골드" ;
							break;
						case "S":
							mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_1" );
							mTierText.text = "실버" ;
							break;
						case "B":
							mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank" );
							mTierText.text = "브론즈" ;
							break;
						default:
							break;
						}

						// The dictionary indexer throws when one of these keys is missing from the
						// record.
						mScoreText.text = string.Format( "{0} P", mMyInfo[ "RANK_POINT" ] ) ;
						// The percentile is parsed with the invariant culture so a '.' decimal
						// point works under any device locale, then rounded up: "12.3" becomes 13
						// and shows "(13%)".
						mRankPercentText.text = string.Format( "({0}%)", Mathf.CeilToInt( float.Parse( mMyInfo[ "PERSENTAGE" ], CultureInfo.InvariantCulture ) ) ) ;
						mRankText.text = mMyInfo[ "RANK" ] ;
					}
				}
			}

			isLoadResultMy = true ;
			mWorldMapPopupController.mPopupController.mLoadingIndicator.SetActive( ( isLoadResultMy && isLoadResultAll && isCheckProgressing ) == false ) ;

		}, false );

		mStageType = _stageType ;
		RefreshUIState() ;
	}

	public void RefreshUIState()
	{
	}

	/// <summary>
	/// Shows the matching indicator and, when a user id exists, opens the room socket with
	/// OnMatching as its handler before joining with that id; with an empty id nothing else happens
	/// and the indicator stays on.
	/// </summary>
	public void ButtonActionStartRankingMode()
	{

		mWorldMapPopupController.mMatcingIndicator.SetActive( true ) ;
		string myId = csSolrofenHttpManager.GetInstance().GetUId() ;

		if ( myId != string.Empty )
		{
			csSolrofenSocketIOManager.GetInstance().CreateSocket_Room( OnMatching ) ;
			csSolrofenSocketIOManager.GetInstance().Join( myId ) ;
		}
	}

	/// <summary>
	/// Turns the loading indicator on before the refresh, whose callbacks switch it off once both
	/// responses are in.
	/// </summary>
	public void NoticeGetReward()
	{
		mWorldMapPopupController.mPopupController.mLoadingIndicator.SetActive( true ) ;
		InvokeRefreshData() ;
	}

	/// <summary>
	/// Resets the world-map button state to no stage and zero time, shows the find-room button,
	/// then repeats ShowWaitingRoom's two ranking requests; tier names here come from localization
	/// keys rather than hard-coded strings, and no progress flag takes part in hiding the
	/// indicator.
	/// </summary>
	private void InvokeRefreshData()
	{
		mWorldMapPopupController.SetButtonState( csStageController.STAGETYPE.STAGETYPE_END, 0 ) ;
		bool isLoadResultAll = false ;
		bool isLoadResultMy = false ;
		gameObject.SetActive( true ) ;

		mButton_FindRankingRoom.SetActive( true ) ;
		mButton_PlayGame.SetActive( false ) ;

		csSolrofenHttpManager.GetInstance().GetRankingResult( ( _result, _status ) =>
		{
			if( _status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success )
			{
				if( _result.GetField( "status").str == "1" )
				{
					JSONObject resultMemList = _result.GetField( "result" ) ;
					for( int i = 0 ; i < mRankingInfoBoxArray.Length ; i ++ )
					{
						if( i >= resultMemList.list.Count )
						{
							mRankingInfoBoxArray[i].SetRankingInfoBox( null ) ;
						}
						else
						{
							mRankingInfoBoxArray[i].SetRankingInfoBox( resultMemList.list[ i ].ToDictionary() ) ;
						}
					}
				}
				else
				{
					for( int i = 0 ; i < mRankingInfoBoxArray.Length ; i ++ )
					{
						mRankingInfoBoxArray[i].SetRankingInfoBox( null ) ;
					}
				}
			}
			else
			{
				for( int i = 0 ; i < mRankingInfoBoxArray.Length ; i ++ )
				{
					mRankingInfoBoxArray[i].SetRankingInfoBox( null ) ;
				}
			}

			isLoadResultAll = true ;
			mWorldMapPopupController.mPopupController.mLoadingIndicator.SetActive( ( isLoadResultMy && isLoadResultAll ) == false ) ;

		}, true );

		csSolrofenHttpManager.GetInstance().GetRankingResult( ( _result, _status ) =>
		{
			if( _status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success )
			{
				if( _result.GetField( "status").str == "1" )
				{
					JSONObject resultMemList = _result.GetField( "result" ) ;
					mMyInfo = resultMemList.ToDictionary() ;
					if ( mMyInfo != null )
					{
						switch ( mMyInfo[ "RATING_KEY" ] )
						{
						case "C":
							mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_6" );
							mTierText.text = LO.String( "Key_0226" );
							break;
						case "H":
							mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_5" );
							mTierText.text = LO.String( "Key_0225" );
							break;
						case "M":
							mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_4" );
							mTierText.text = LO.String( "Key_0224" );
							break;
						case "P":
							mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_3" );
							mTierText.text = LO.String( "Key_0223" );
							break;
						case "G":
							mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_2" );
							mTierText.text = LO.String( "Key_0222" );
							break;
						case "S":
							mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_1" );
							mTierText.text = LO.String( "Key_0221" );
							break;
						case "B":
							mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank" );
							mTierText.text = LO.String( "Key_0220" );
							break;
						default:
							break;
						}

						mScoreText.text = string.Format( "{0} P", mMyInfo[ "RANK_POINT" ] ) ;
						mRankPercentText.text = string.Format( "({0}%)", Mathf.CeilToInt( float.Parse( mMyInfo[ "PERSENTAGE" ], CultureInfo.InvariantCulture ) ) ) ;
						mRankText.text = mMyInfo[ "RANK" ] ;
					}
				}
			}

			isLoadResultMy = true ;
			mWorldMapPopupController.mPopupController.mLoadingIndicator.SetActive( ( isLoadResultMy && isLoadResultAll ) == false ) ;

		}, false );
	}

	public void ButtonActionPlayRankingMode()
	{
		csPlayerSecure.GetInstance().SetString( "PlayGameMode", "Ranking" ) ;
	}

	/// <summary>
	/// Takes the room id from the first socket argument and saves it with the current stage type
	/// before asking for the room's details.
	/// </summary>
	public void OnMatching( BestHTTP.SocketIO.Socket socket, BestHTTP.SocketIO.Packet packet, params object[] args )
	{
		string roomId = args[0].ToString() ;

		csPlayerSecure.GetInstance().SetString( "RoomId", roomId ) ;
		csPlayerSecure.GetInstance().SetString( "CurrentProgressField", mStageType.ToString() ) ;
		// A provisional 600 seconds; it stays if the room info request fails, since only the
		// success branch overwrites it.
		mRestTime = 600.0f ;
		mWorldMapPopupController.mMatcingIndicator.SetActive( true ) ;
		csSolrofenHttpManager.GetInstance().GetRoomInfo(( _result, _status ) =>
		{
			mWorldMapPopupController.mMatcingIndicator.SetActive( false ) ;
			if ( _status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success )
			{
				Dictionary<string, string> roomResult = _result.GetField( "result" ).ToDictionary();
				csPlayerSecure.GetInstance().SetString( "Ranking_EndTime", roomResult[ "END_DT_TIMESTAMP" ] ) ;
				// The time from the synced now until the room's end stamp, kept between zero and
				// the span between the room's start and end stamps.
				mRestTime = Mathf.Clamp( ( int.Parse(roomResult[ "END_DT_TIMESTAMP" ]) - csSolrofenTimeSyncManager.GetInstance().GetSyncTimeStamp() ).IntValue(), 0, int.Parse(roomResult[ "END_DT_TIMESTAMP" ]) - int.Parse(roomResult[ "START_DT_TIMESTAMP" ]) );
				mButton_PlayGameText.text = string.Format( "{0:00}:{1:00}", Mathf.FloorToInt( mRestTime ) / 60, Mathf.CeilToInt( mRestTime ) % 60 ) ;

				mWorldMapPopupController.SetButtonState( mStageType, mRestTime ) ;

				// Every member entry is converted to a dictionary and the whole list is handed to
				// the matching-result popup.
				JSONObject resultMemList = _result.GetField( "memberList" ) ;
				List<Dictionary<string, string>> rewardList = new List<Dictionary<string, string>>() ;
				foreach( JSONObject person in resultMemList.list )
				{
					rewardList.Add( person.ToDictionary() ) ;
				}

				mWorldMapPopupController.mMatchingResultPopupController.ShowMatchingReward( rewardList ) ;

				mButton_FindRankingRoom.SetActive( false ) ;
				mButton_PlayGame.SetActive( true ) ;
			}
		}, roomId ) ;
	}

	public void ButtonActionShowWeeklyReward()
	{

	}

	/// <summary>
	/// Opens the score board with the seconds still left, which is zero once the countdown has
	/// finished.
	/// </summary>
	public void ButtonActionShowScore()
	{
		mScoreBoardController.ShowScoreBoard( mRestTime ) ;
	}

	public void ButtonActionLeft()
	{
		RefreshUIState() ;
	}

	public void ButtonActionRight()
	{
		RefreshUIState() ;
	}

	/// <summary>
	/// Removes the room socket only when one of the room-info type exists;
	/// ButtonActionCancelMatching removes it without checking and also hides the matching
	/// indicator.
	/// </summary>
	public void ButtonActionClose()
	{
		if( csSolrofenSocketIOManager.GetInstance().IsHaveSocket( csSolrofenSocketIOManager.Type_Socket.Type_Socket_RoomInfo ) == true )
		{
			csSolrofenSocketIOManager.GetInstance().RemoveSocket_Room() ;
		}
	}

	public void ButtonActionCancelMatching()
	{
		csSolrofenSocketIOManager.GetInstance().RemoveSocket_Room() ;
		mWorldMapPopupController.mMatcingIndicator.SetActive( false ) ;
	}
}
