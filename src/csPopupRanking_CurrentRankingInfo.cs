/*
 * Shows the ranking popup's current-league panel. RefreshUI stores the ranking, personal and total
 * JSON objects and sets mStageType, either from the passed type when "rankMap" is empty ("[]") or
 * from the server's RANK_MAP league string. mStageType then drives the displayed name and icon,
 * the field-resist values, GetFieldType, GetUserInfo and the start flow. While enabled, the panel
 * is registered with the time-sync manager so RefreshRestTime keeps the countdown current. Start
 * either opens the league check popup or stores play-mode data and opens hero selection;
 * ButtonActionSelect_OK first registers the league with the server and reloads ranking info.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Valvivel;
using Valvivel.JSON;

using UnityEngine.SceneManagement;
using OneP.InfinityScrollView;


public class csPopupRanking_CurrentRankingInfo : MonoBehaviour {

	public csPopupRanking mRankingPopupController;
	public Text mRankingTypeText;
	public Text mFieldNameText;
	public Text mRestTimeText;
	public Text mMyRankText;
	public Image mFieldIconImage;
	public Text mBestScoreText;
	public Text mFieldResistText_AD;
	public Text mFieldResistText_AP;

	public InfinityScrollView mScrollView;
	public List<csPopupRanking_CurrentRankingInfo_InfoCell> mItemList;

	private JSONObject mRankingInfo;
	private JSONObject mMyRankingInfo;
	private JSONObject mTotalRankingInfo;

	private bool mIsRealMode;
	/// <summary>
	/// STAGETYPE_END means no league is set, which makes GetFieldType return an empty string.
	/// </summary>
	private csStageController.STAGETYPE mStageType = csStageController.STAGETYPE.STAGETYPE_END;

	public string GetFieldType() {
	
		switch (mStageType) {
		case csStageController.STAGETYPE.STAGETYPE_GRASS :
			return "Gress_League";
		case csStageController.STAGETYPE.STAGETYPE_DESERT :
			return "Desert_League";
		case csStageController.STAGETYPE.STAGETYPE_SNOWY :
			return "Snowy_League";
		case csStageController.STAGETYPE.STAGETYPE_FANTASY :
			return "Fantasy_League";
		case csStageController.STAGETYPE.STAGETYPE_LAVA :
			return "Lava_League";

        default:
            break;
		}

		return string.Empty;
	}

	public JSONObject GetUserInfo(int _index) {

		string fieldKey = string.Empty;

		switch (mStageType) {
		case csStageController.STAGETYPE.STAGETYPE_GRASS :
			fieldKey = "Gress_League";
			break;
		case csStageController.STAGETYPE.STAGETYPE_DESERT :
			fieldKey = "Desert_League";
			break;
		case csStageController.STAGETYPE.STAGETYPE_SNOWY :
			fieldKey = "Snowy_League";
			break;
		case csStageController.STAGETYPE.STAGETYPE_FANTASY :
			fieldKey = "Fantasy_League";
			break;
		case csStageController.STAGETYPE.STAGETYPE_LAVA :
			fieldKey = "Lava_League";
			break;
		}


		// Reads RANK_RESULT → league key → RANK_100; an index past the list's end returns null.
		if (mTotalRankingInfo && mTotalRankingInfo.GetField("RANK_RESULT").GetField(fieldKey).GetField("RANK_100").list.Count > _index) {
			return mTotalRankingInfo.GetField("RANK_RESULT").GetField(fieldKey).GetField("RANK_100").list[_index];
		}
		return null;
	}

	void OnEnable() {
		// Registers only if the end-time key already exists; a key added later is picked up at the
		// next enable.
		if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("RankingEndTime")) {
			csSolrofenTimeSyncManager.GetInstance().AddFlowTimeDelegator("RankingEndTime", RefreshRestTime);
		}
	}

	void OnDisable() {
		if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("RankingEndTime")) {
			csSolrofenTimeSyncManager.GetInstance().RemoveFlowTimeDelegator("RankingEndTime", RefreshRestTime);
		}
	}

	/// <summary>
	/// Must be called before the buttons, which read the stored JSON objects and mStageType.
	/// </summary>
	public void RefreshUI(JSONObject _rankingInfo, JSONObject _myRankingInfo, JSONObject _totalRankingInfo, bool _isReal, csStageController.STAGETYPE _type = csStageController.STAGETYPE.STAGETYPE_END) {

		mRankingInfo = _rankingInfo;
		mMyRankingInfo = _myRankingInfo;
		mTotalRankingInfo = _totalRankingInfo;
		mIsRealMode = _isReal;

		mRankingTypeText.text = !mIsRealMode ? LO.String("Key_1708") : LO.String("Key_1709");

		this.gameObject.SetActive(true);

		// An empty "rankMap" means no league is chosen, so the passed type is used; with the
		// default END no case matches and the name and icon stay unchanged.
		if (mRankingInfo.GetField("rankMap").ToString() == "[]") {
			mStageType = _type;
			
			switch (mStageType) {
			case csStageController.STAGETYPE.STAGETYPE_GRASS :
				mFieldNameText.text = string.Format("{0} {1}", LO.String("Key_0141"), LO.String("Key_1700"));
				mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_Worldmap");
				break;
			case csStageController.STAGETYPE.STAGETYPE_DESERT :
				mFieldNameText.text = string.Format("{0} {1}", LO.String("Key_0142"), LO.String("Key_1700"));
				mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_Worldmap2");
				break;
			case csStageController.STAGETYPE.STAGETYPE_SNOWY :
				mFieldNameText.text = string.Format("{0} {1}", LO.String("Key_0143"), LO.String("Key_1700"));
				mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_Worldmap4");
				break;
			case csStageController.STAGETYPE.STAGETYPE_FANTASY :
				mFieldNameText.text = string.Format("{0} {1}", LO.String("Key_0145"), LO.String("Key_1700"));
				mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_Worldmap5");
				break;
			case csStageController.STAGETYPE.STAGETYPE_LAVA :
				mFieldNameText.text = string.Format("{0} {1}", LO.String("Key_0144"), LO.String("Key_1700"));
				mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_Worldmap6");
				break;
			}

		} else {
			// An unknown league string leaves mStageType at its previous value.
			string fieldKey = mRankingInfo.GetField("rankMap").GetField("RANK_MAP").str;
			switch (fieldKey)
			{
			case "Gress_League" :
				mStageType = csStageController.STAGETYPE.STAGETYPE_GRASS;
				mFieldNameText.text = string.Format("{0} {1}", LO.String("Key_0141"), LO.String("Key_1700"));
				mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_Worldmap");
				break;
			case "Desert_League" :
				mStageType = csStageController.STAGETYPE.STAGETYPE_DESERT;
				mFieldNameText.text = string.Format("{0} {1}", LO.String("Key_0142"), LO.String("Key_1700"));
				mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_Worldmap2");
				break;
			case "Snowy_League" :
				mStageType = csStageController.STAGETYPE.STAGETYPE_SNOWY;
				mFieldNameText.text = string.Format("{0} {1}", LO.String("Key_0143"), LO.String("Key_1700"));
				mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_Worldmap4");
				break;
			case "Fantasy_League" :
				mStageType = csStageController.STAGETYPE.STAGETYPE_FANTASY;
				mFieldNameText.text = string.Format("{0} {1}", LO.String("Key_0145"), LO.String("Key_1700"));
				mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_Worldmap5");
				break;
			case "Lava_League" :
				mStageType = csStageController.STAGETYPE.STAGETYPE_LAVA;
				mFieldNameText.text = string.Format("{0} {1}", LO.String("Key_0144"), LO.String("Key_1700"));
				mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_Worldmap6");
				break;
			default :
				break;
			}
		}

		// With no personal entry, the rank shows "-" and the best score 0.
		if (mMyRankingInfo.ToString() == "[]") {
			mMyRankText.text = string.Format(LO.String("Key_1701"), "-");
			mBestScoreText.text = string.Format("BEST{0,12}", 0);
		} else {
			// Ranks 1–30 show the rank itself; lower ranks show a percentage rounded up, e.g.
			// "12.3" becomes 13, parsed culture-independently.
			if (int.Parse(mMyRankingInfo.GetField("RANK").str) <= 30) {
				mMyRankText.text = string.Format(LO.String("Key_1701"), mMyRankingInfo.GetField("RANK").str);
			} else {
				mMyRankText.text = string.Format(LO.String("Key_1702"), Mathf.CeilToInt(float.Parse(mMyRankingInfo.GetField("PERSENTAGE").str, System.Globalization.CultureInfo.InvariantCulture)));
			}

			// "{0,12}" right-aligns the score in a 12-character field after "BEST".
			mBestScoreText.text = string.Format("BEST{0,12}", csStringNumberConverter.CreateDigitString(mMyRankingInfo.GetField("POINT").str));
		}

		// Each cell gets its list index and the mode.
		for (int i = 0; i < mItemList.Count; i++) {
			mItemList[i].SetInfo(i, mIsRealMode);
		}

		// The League_Def row maps "Armo" to the AD text and "Magic" to the AP text; a missing row
		// shows 0%.
		Dictionary<string, string> rowData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_League_Def, csStageController.ConvertFieldKey(mStageType));
		if (rowData != null) {
			mFieldResistText_AD.text = string.Format("{0}%", rowData["Armo"]);
			mFieldResistText_AP.text = string.Format("{0}%", rowData["Magic"]);
		} else {
			mFieldResistText_AD.text = string.Format("{0}%", 0);
			mFieldResistText_AP.text = string.Format("{0}%", 0);
		}
	}

	private void RefreshRestTime() {
		int restTime = csSolrofenTimeSyncManager.GetInstance().GetRestTime("RankingEndTime");

		// Hours are unpadded and minutes and seconds are two digits; 3725 shows "1:02:05".
		mRestTimeText.text = string.Format("{0}:{1:00}:{2:00}", restTime / 3600, (restTime % 3600) / 60, (restTime % 3600) % 60);
	}

	public void ButtonActionStart() {
		// With no league chosen, this panel is hidden and the check popup is shown;
		// ButtonActionSelect_OK or ButtonActionSelect_Cencel then follows.
		if (mRankingInfo.GetField("rankMap").ToString() == "[]") {
			this.gameObject.SetActive(false);
			mRankingPopupController.mCheckPopup.SetActive(true);
		} else {
			// Real mode is stored as "Y" and practice as an empty string.
			csPlayerSecure.GetInstance().SetString("IsRealRankingDay", !mIsRealMode ? string.Empty : "Y");
			
			csPlayerSecure.GetInstance().SetString("PlayGameMode", "Ranking");
			csPlayerSecure.GetInstance().SetJsonObject("RankingInfo", mRankingInfo);
			Dictionary<string, string> rowData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_League_Def, csStageController.ConvertFieldKey(mStageType));
			if (rowData != null) {
				// Unlike the display in RefreshUI, this parses the table values, so they must be
				// integer strings.
				csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AD", int.Parse(rowData["Armo"]));
				csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AP", int.Parse(rowData["Magic"]));
			} else {
				csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AD", 0);
				csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AP", 0);
			}

			// Hero selection receives the league's stage type.
			mRankingPopupController.mPopupController.ShowPopupSelectHero(mStageType, false);
		}
	}

	public void ButtonActionSelect_OK() {
		// Runs only while no league is chosen, using the type RefreshUI was given; END yields no
		// key and sends no request.
		if (mRankingInfo.GetField("rankMap").ToString() == "[]") {
			string fieldKey = string.Empty;

			switch (mStageType) {
			case csStageController.STAGETYPE.STAGETYPE_GRASS :
				fieldKey = "Gress_League";
				break;
			case csStageController.STAGETYPE.STAGETYPE_DESERT :
				fieldKey = "Desert_League";
				break;
			case csStageController.STAGETYPE.STAGETYPE_SNOWY :
				fieldKey = "Snowy_League";
				break;
			case csStageController.STAGETYPE.STAGETYPE_FANTASY :
				fieldKey = "Fantasy_League";
				break;
			case csStageController.STAGETYPE.STAGETYPE_LAVA :
				fieldKey = "Lava_League";
				break;
			}
			if (fieldKey != string.Empty) {
				mRankingPopupController.mCheckPopup.SetActive(false);
				// The league choice is sent first, and ranking info is fetched only after a
				// success with status "1". A failure at either step does nothing further, leaving
				// both the check popup and this panel hidden.
				csSolrofenHttpManager.GetInstance().SetRankSelect(delegate(JSONObject _resultObject, csSolrofenHttpManager.ResponseStatus _status) {
					if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success && _resultObject.GetField("status").str == "1") {
						csSolrofenHttpManager.GetInstance().GetRankingInfo(delegate(JSONObject _resultObject1, csSolrofenHttpManager.ResponseStatus _status1) {
							// A "null" body is rejected before "status" is read.
							if (_status1 == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success && _resultObject1.ToString() != "null" && _resultObject1.GetField("status").str == "1") {
								csPlayerSecure.GetInstance().SetString("IsRealRankingDay", !mIsRealMode ? string.Empty : "Y");
								
								
								csPlayerSecure.GetInstance().SetString("PlayGameMode", "Ranking");
								// The freshly fetched info is stored, not mRankingInfo.
								csPlayerSecure.GetInstance().SetJsonObject("RankingInfo", _resultObject1);
								
								Dictionary<string, string> rowData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_League_Def, csStageController.ConvertFieldKey(mStageType));
								
								if (rowData != null) {
									csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AD", int.Parse(rowData["Armo"]));
									csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AP", int.Parse(rowData["Magic"]));
								} else {
									csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AD", 0);
									csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AP", 0);
								}
								
								// The popup refreshes before hero selection opens.
								mRankingPopupController.RefreshUI();
								
								mRankingPopupController.mPopupController.ShowPopupSelectHero(mStageType, false);
							}
						});
					}
				}, fieldKey);
			}
		}
	}

	/// <summary>
	/// Undoes the no-league branch of ButtonActionStart by showing this panel again and closing the
	/// check popup.
	/// </summary>
	public void ButtonActionSelect_Cencel() {
		this.gameObject.SetActive(true);
		mRankingPopupController.mCheckPopup.SetActive(false);
	}
}
