/*
 * World map screen. On each show it plays the entry animation unless a scoreboard was requested,
 * hides both waiting rooms, and marks the grass field and the grass ranking dungeon open in secure
 * storage. It then asks the server for recent info on the stored progress field. A successful
 * reply yields the ranking time left, which goes to every field item and, when requested, to the
 * ranking waiting room. Failures and missing progress pass 0 instead.
 */
using System.Collections.Generic;
using UnityEngine;

using Tabomsoft;
using Tabomsoft.JSON;
using Valvivel;
using Valvivel.JSON;

public class csPopupWorldMap : csPopup
{
	public Animator mAnimator; //스코어보드 진입 시 괌괌 효과를 주기 위함
	public csPopupWorldMap_FieldItem mFieldItem_Gress;
	public csPopupWorldMap_FieldItem mFieldItem_Desert;
	public csPopupWorldMap_FieldItem mFieldItem_Desert2;
	public csPopupWorldMap_FieldItem mFieldItem_Snowy;
	public csPopupWorldMap_FieldItem mFieldItem_Lava;
	public csPopupWorldMap_FieldItem mFieldItem_Fantasy;

	public csPopupWorldMap_InfinityWaitingRoom mWaitingRoom_Infinity; 
	public csPopupWorldMap_RankingWaitingRoom mWaitingRoom_Ranking;

	public GameObject mMatcingIndicator;
	public csPopupWorldMap_MatchingResult mMatchingResultPopupController;

	//--------------------------------------------------------------------------------------------------------------------------------
	//                                                  ▶ Public 함수
	//--------------------------------------------------------------------------------------------------------------------------------

	//매니저에서 호출할 때 사용하는 함수
	public void ShowPopup(csPopupController _popupController, bool _isShowScoreBoard, csEventReceiver _listener = null, string _tag = "")
	{
		base.ShowPopup(_popupController, _listener, _tag);

		if (!_isShowScoreBoard)
		{
			// The "Play" trigger fires only when no scoreboard is to be shown.
			mAnimator.SetTrigger("Play");
		}
		mWaitingRoom_Infinity.gameObject.SetActive(false); //무한 대기실 초기화
		mWaitingRoom_Ranking.gameObject.SetActive(false); //순위 대기실 초기화

		// The key is built from the enum name, such as "IsOpenFiled_STAGETYPE_GRASS", and
		// rewritten as "Y" on every show.
		csPlayerSecure.GetInstance().SetString(string.Format("IsOpenFiled_{0}", csStageController.STAGETYPE.STAGETYPE_GRASS.ToString()), "Y");
		csPlayerSecure.GetInstance().SetString(string.Format("IsOpenRankingDungeon_{0}", csStageController.STAGETYPE.STAGETYPE_GRASS.ToString()), "Y");

		GetServerData(_isShowScoreBoard);
	}

	//서버에서 받아온 데이터 확인
	public void GetServerData(bool _isShowScoreBoard)
	{
		string stageType = csPlayerSecure.GetInstance().GetString("CurrentProgressField");
		// An empty stored value becomes STAGETYPE_END, which skips the server call.
		csStageController.STAGETYPE currentProgressField = stageType == string.Empty ? csStageController.STAGETYPE.STAGETYPE_END : csStaticValue.ParseEnum<csStageController.STAGETYPE>(stageType);
		if (currentProgressField != csStageController.STAGETYPE.STAGETYPE_END)
		{
			string sendStage = string.Empty;
			// Maps the stage enum to the server's stage name, e.g. STAGETYPE_DESERT → "Desert";
			// any other value leaves sendStage empty.
			switch(currentProgressField)
			{
				case csStageController.STAGETYPE.STAGETYPE_GRASS:
					sendStage = "Gress";
					break;

				case csStageController.STAGETYPE.STAGETYPE_DESERT:
					sendStage = "Desert";
					break;

				case csStageController.STAGETYPE.STAGETYPE_SNOWY:
					sendStage = "Snowy";
					break;

				case csStageController.STAGETYPE.STAGETYPE_LAVA:
					sendStage = "Lava";
					break;

				case csStageController.STAGETYPE.STAGETYPE_FANTASY:
					sendStage = "Fantasy";
					break;
			}
			csSolrofenHttpManager.GetInstance().GetRecentInfo(
				delegate (JSONObject _resultObject, csSolrofenHttpManager.ResponseStatus _status)
				{
					float restTime = 0; //남은 시간
					if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
					{
						if (_resultObject.GetField("message").str == "success")
						{
							JSONObject resultValue = _resultObject.GetField("result");
							if (resultValue != null)
							{
								Dictionary<string, string> dic = resultValue.ToDictionary();
								// "Ranking_EndTime" must hold an int string, since int.Parse
								// throws otherwise. For end 1000 and synced time 940, restTime is
								// 60; at time 1000 or later it is 0.
								BigInteger rankEndTime = int.Parse(csPlayerSecure.GetInstance().GetString("Ranking_EndTime"));
								BigInteger currentTime = csSolrofenTimeSyncManager.GetInstance().GetSyncTimeStamp();

								if (currentTime >= rankEndTime)
								{
									restTime = 0;
								}
								else
								{
									restTime = (rankEndTime - currentTime).IntValue();
								}
							}

							// The ranking room opens only on a successful reply and only when
							// requested; button states update in both cases.
							if (_isShowScoreBoard)
							{
								ShowWaitingRoom_Ranking(currentProgressField, restTime);
							}
							SetButtonState(currentProgressField, restTime);
						}
						else
						{
							// The failure paths use the default rest time of 0.
							SetButtonState(currentProgressField);
						}
					}
					else
					{
						SetButtonState(currentProgressField);
					}
				}, sendStage
			);
		}
		else
		{
			SetButtonState(currentProgressField);
		}
	}


	//진행도에 따른 버튼 잠금
	public void SetButtonState(csStageController.STAGETYPE _progressStage, float _restTime = 0f) //해금되지 않은 지역은 버튼비활성, 비쥬얼 갱신
	{
		// Every field item receives the same rest time.
		mFieldItem_Gress.SetItemState(_restTime);
		mFieldItem_Desert.SetItemState(_restTime);
		mFieldItem_Desert2.SetItemState(_restTime);
		mFieldItem_Snowy.SetItemState(_restTime);
		mFieldItem_Lava.SetItemState(_restTime);
		mFieldItem_Fantasy.SetItemState(_restTime);
	}

	public void ShowWaitingRoom_Infinity(csStageController.STAGETYPE _stage)
	{
		mWaitingRoom_Infinity.ShowWaitingRoom(_stage);
	}

	public void ShowWaitingRoom_Ranking(csStageController.STAGETYPE _stage, float _restTime)
	{
		mWaitingRoom_Ranking.ShowWaitingRoom(_stage, _restTime);
	}

	//팀 설정창 열기
	public void ShowTeamSettingPopup()
	{
		// Opens the team popup with no listener and an empty tag.
		mPopupController.ShowPopupTeam(null, string.Empty);
	}
}
