/*
 * Shows one stage of a sub-dungeon field and either starts it or clears it with a ticket. Each
 * action maps mFieldIndex (0 to 13) to one of 14 table keys and reads the row "Wave_NN", where NN
 * is mStageIndex + 1. RefreshUI fills in the background, the reward type, the resistances, and the
 * first and repeat reward slots, and shows the clear button only when the save flag
 * "IsClearSubDungeon_{stage}_{field}" is "Y". Starting a stage stores the resistances and the
 * current indexes as item counts, sets the play mode and opens hero selection. Clearing a stage
 * spends one ticket and grants rewards directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solrofen.Transform;

using Valvivel;

public class csSubDungeonWaitingRoomPopup : csPopup {
	public Image mFieldBgImage;
	public Image mFieldFrontImage;

	public Text mRegistance_Ad;
	public Text mRegistance_Ap;
	public Image mRewardTypeImage;
	public Text mRewardDescText;
	public Text mRewardTypeText;
	public Text mClearTicketText;

	public csPopupSiegeWaitingRoom_EquipSlot mFirstRewardEquipSlot;

	public GameObject mDisableBase;
	public csPopupSiegeWaitingRoom_EquipSlot mRepeatRewardEquipSlot;

	public GameObject mEnterButton;
	public GameObject mClearButton;

	[Header("튜토리얼 오브젝트")]
	public GameObject mTutorialObject1;

	/// <summary>
	/// These stay at their defaults until ShowPopup sets them.
	/// </summary>
	private csStageController.STAGETYPE mStageType = csStageController.STAGETYPE.STAGETYPE_END;
	private int mStageIndex;
	private int mFieldIndex;

	public void RefreshClearTicketText()
	{
		mClearTicketText.text = string.Format ("x {0}", csCashItemInfoManager.GetInstance().GetItemCount ("SubDungeonClearTicket"));
	}

	public void ShowPopup( csPopupController _popupController,  csStageController.STAGETYPE _stageType, int _stageIndex, int _fieldIndex )
	{
		base.ShowPopup (_popupController, null, string.Empty);
		
		// All three values are set before RefreshUI because it reads each of them.
		mStageType = _stageType;
		mStageIndex = _stageIndex;
		mFieldIndex = _fieldIndex;

		RefreshUI ();
	}

	public override void ButtonActionEscape ()
	{
		base.ButtonActionEscape ();
		CloseObject ();
	}

public void ButtonActionShowTeamPopup()
{
	mPopupController.ShowPopupTeam (null, string.Empty);
}

	public void ButtonActionStartSubDungeon()
	{
		csGameInfoManager.TABLEKEY tKey = csGameInfoManager.TABLEKEY.TABLEKEY_END;

		// Indexes 0 to 13 pick their own table. Any other index leaves TABLEKEY_END.
		switch (mFieldIndex) {
		case 0:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information;
			break;
		case 1:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information1;
			break;
		case 2:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information;
			break;
		case 3:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information1;
			break;
		case 4:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information2;
			break;

		case 5:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information3;
			break;
		case 6:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information;
			break;
		case 7:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information1;
			break;
		case 8:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information2;
			break;
		case 9:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information;
			break;
		case 10:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information1;
			break;
		case 11:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information;
			break;
		case 12:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information1;
			break;
		case 13:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information2;
			break;
		}

		// The format {0:00} pads the stage number to two digits. Stage index 0 gives "Wave_01" and
		// index 9 gives "Wave_10".
		Dictionary<string, string> tTableData = csGameInfoManager.GetInstance ().GetTableData ( tKey, string.Format("Wave_{0:00}",mStageIndex + 1));

		// Without a row both resistances become 0. With a row, the Armo and Magic columns must
		// parse as integers.
		if(tTableData != null)
		{
			csCashItemInfoManager.GetInstance ().SetItemCount ("FieldResist_AD", int.Parse( tTableData["Armo"]) );
			csCashItemInfoManager.GetInstance ().SetItemCount ("FieldResist_AP", int.Parse( tTableData["Magic"]) );
		}
		else
		{
			csCashItemInfoManager.GetInstance ().SetItemCount ("FieldResist_AD", 0 );
			csCashItemInfoManager.GetInstance ().SetItemCount ("FieldResist_AP", 0 );
		}


		// The indexes and the play mode are stored before hero selection opens, where other code
		// can read them back.
		csCashItemInfoManager.GetInstance ().SetItemCount ("CurrentSubDungeonIndex", mStageIndex);
		csCashItemInfoManager.GetInstance ().SetItemCount ("CurrentSubDungeonFieldIndex", mFieldIndex);
		csPlayerSecure.GetInstance ().SetString ("PlayGameMode", "SubDungeon");
		mPopupController.ShowPopupSelectHero (mStageType, false, null, string.Empty);
	}
	
	private void RefreshUI()
	{

		csGameInfoManager.TABLEKEY tKey = csGameInfoManager.TABLEKEY.TABLEKEY_END;

		switch (mFieldIndex) {
		case 0:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information;
			break;
		case 1:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information1;
			break;
		case 2:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information;
			break;
		case 3:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information1;
			break;
		case 4:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information2;
			break;
		
		case 5:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information3;
			break;
		case 6:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information;
			break;
		case 7:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information1;
			break;
		case 8:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information2;
			break;
		case 9:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information;
			break;
		case 10:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information1;
			break;
		case 11:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information;
			break;
		case 12:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information1;
			break;
		case 13:
			tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information2;
			break;
		}

		// Snowy and lava have no front layer, so it is hidden. A type outside the five cases
		// leaves both images unchanged.
		switch (mStageType) {
		case csStageController.STAGETYPE.STAGETYPE_GRASS:
			mFieldBgImage.sprite = Resources.Load<Sprite> ("Images/BackGround/Bg_Gress_Ground");
			mFieldFrontImage.gameObject.SetActive (true);
			mFieldFrontImage.sprite = Resources.Load<Sprite> ("Images/BackGround/Bg_Front_Gress");

			break;
		case csStageController.STAGETYPE.STAGETYPE_DESERT:
			mFieldBgImage.sprite = Resources.Load<Sprite> ("Images/BackGround/Bg_Desert_Ground");
			mFieldFrontImage.gameObject.SetActive (true);
			mFieldFrontImage.sprite = Resources.Load<Sprite> ("Images/BackGround/Bg_Front_Desert");
			break;
		case csStageController.STAGETYPE.STAGETYPE_SNOWY:
			mFieldFrontImage.gameObject.SetActive (false);
			mFieldBgImage.sprite = Resources.Load<Sprite> ("Images/BackGround/Bg_Snow_Ground");
			break;
		case csStageController.STAGETYPE.STAGETYPE_LAVA:
			mFieldFrontImage.gameObject.SetActive (false);
			mFieldBgImage.sprite = Resources.Load<Sprite> ("Images/BackGround/Bg_Lava_Ground");
			break;
		case csStageController.STAGETYPE.STAGETYPE_FANTASY:
			mFieldBgImage.sprite = Resources.Load<Sprite> ("Images/BackGround/Bg_Fantasy_Ground");
			mFieldFrontImage.gameObject.SetActive (true);
			mFieldFrontImage.sprite = Resources.Load<Sprite> ("Images/BackGround/Bg_Front_Fantasy");
			break;
		}

		// Here the row must exist, since its columns are indexed directly.
		Dictionary<string, string> tTableData = csGameInfoManager.GetInstance ().GetTableData ( tKey, string.Format("Wave_{0:00}",mStageIndex + 1));

			// Gold takes priority over Honor, and the literal text "null" marks an empty column.
			// If both columns are "null", the reward text and icon keep their previous values.
			if (tTableData ["Gold"] != "null") {
				mRewardDescText.text = LO.String ("Key_0216");
				mRewardTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite> ("commonuinew.assetBundle", "Ui_Icon_Coin");
			mRewardTypeText.text = string.Format("+{0}",tTableData["Gold"]);
			} else if (tTableData ["Honor"] != "null") {
				mRewardDescText.text = LO.String ("Key_0217");
				mRewardTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite> ("commonuinew.assetBundle", "Ui_Icon_Honor");
			mRewardTypeText.text = string.Format("+{0}",tTableData["Honor"]);
		}

		mRegistance_Ad.text = tTableData["Armo"];
		mRegistance_Ap.text = tTableData["Magic"];

		// Fix_Item must have the form "key:count". For example, "A:3" gives key "A" and count 3; a
		// value without a colon fails at the second element.
		string[] dummyValue = tTableData ["Fix_Item"].Split (':');
		string dummyEquipString = dummyValue [0];
		int dummyEquipCount = int.Parse (dummyValue [1]);
		mFirstRewardEquipSlot.SetEquipInfo (dummyEquipString, dummyEquipCount);
		// For a cleared stage, mDisableBase is shown and the clear button is enabled.
		if (csPlayerSecure.GetInstance ().GetString ((string.Format ("IsClearSubDungeon_{0}_{1}", mStageIndex, mFieldIndex))) == "Y") 
		{
			mDisableBase.SetActive(true	);
			RefreshBtnAlign (true);
		} else {
			mDisableBase.SetActive(false	);
			RefreshBtnAlign (false);
		}
		// Repeat_Item uses the same "key:count" form as Fix_Item.
		dummyValue = tTableData ["Repeat_Item"].Split (':');
		dummyEquipString = dummyValue [0];
		dummyEquipCount = int.Parse (dummyValue [1]);
		mRepeatRewardEquipSlot.SetEquipInfo(dummyEquipString, dummyEquipCount);

		RefreshClearTicketText ();
	}
	/// <summary>
	/// With the clear button shown, the enter button moves to x = -145 to make room. Otherwise it
	/// is centered at x = 0.
	/// </summary>
	public void RefreshBtnAlign(bool _enableClearBtn) 
	{
		mClearButton.SetActive (_enableClearBtn);
		if (_enableClearBtn) {
			mEnterButton.GetComponent<RectTransform> ().localPosition = new Vector3 (-145, 0, 0);
		} else {
			mEnterButton.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 0);
		}
	}

	public void ButtonActionClear()
	{
		// A stage that is not cleared ignores the press without any message. A cleared stage with
		// no tickets shows a toast instead.
		if(csPlayerSecure.GetInstance().GetString ((string.Format ("IsClearSubDungeon_{0}_{1}", mStageIndex, mFieldIndex)) )== "Y")
		{
			if(csCashItemInfoManager.GetInstance().GetItemCount("SubDungeonClearTicket").IntValue() > 0)
			{
				csGameInfoManager.TABLEKEY tKey = csGameInfoManager.TABLEKEY.TABLEKEY_END;
				
				switch (mFieldIndex) {
				case 0:
					tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information;
					break;
				case 1:
					tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information1;
					break;
				case 2:
					tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information;
					break;
				case 3:
					tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information1;
					break;
				case 4:
					tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information2;
					break;

				case 5:
					tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information3;
					break;
				case 6:
					tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information;
					break;
				case 7:
					tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information1;
					break;
				case 8:
					tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information2;
					break;
				case 9:
					tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information;
					break;
				case 10:
					tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information1;
					break;
				case 11:
					tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information;
					break;
				case 12:
					tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information1;
					break;
				case 13:
					tKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information2;
					break;
				}

				Dictionary<string, string> tTableData = csSingleton<csGameInfoManager>.GetInstance ().GetTableData (tKey, string.Format ("Wave_{0:00}", mStageIndex + 1));
				List<KeyValuePair<string, int>> tRewardList = new List<KeyValuePair<string, int>>();
				// Random.Range with integer bounds returns 0 to 99, so a Repeat_Item_Per of 30
				// succeeds on 0 to 29, which is 30 percent. A value of 100 or more always
				// succeeds.
				if(UnityEngine.Random.Range (0, 100) < int.Parse (tTableData ["Repeat_Item_Per"])) {
					
					// The crown key uses the enum name, for example "Crown_STAGETYPE_GRASS", and
					// adds the row's Star value.
					csCashItemInfoManager.GetInstance ().AddItemCount (string.Format ("Crown_{0}", mStageType), int.Parse (tTableData ["Star"]));
					
					string[] tRepeatItemValue = tTableData ["Repeat_Item"].Split (':');
					AddItemCount (tRepeatItemValue [0], int.Parse (tRepeatItemValue [1]));

					tRewardList.Add (new KeyValuePair<string, int> (tRepeatItemValue [0], int.Parse (tRepeatItemValue [1])));
				}
				
				// Default_Gold is granted on every clear, whether or not the repeat item dropped.
				csCashItemInfoManager.GetInstance ().AddItemCount_Cash (csCashItemInfoManager.CashType.CashType_Gold, int.Parse (tTableData ["Default_Gold"]));
				tRewardList.Add (new KeyValuePair<string, int> (csCashItemInfoManager.GetInstance ().GetCashStringAtType (csCashItemInfoManager.CashType.CashType_Gold), int.Parse (tTableData ["Default_Gold"])));

				csCashItemInfoManager.GetInstance().AddItemCount("DetailCount_Legend_Quest_6", (Valvivel.BigInteger)1);
				csPlayerMissionManager.GetInstance ().AddMissionCount ("Mission_Key_7", 1);

				// The ticket is subtracted only after all rewards and counters are added.
				csCashItemInfoManager.GetInstance ().SubItemCount ((string.Format ("SubDungeonClearTicket")), 1);

				// One get-item popup opens per reward, with the repeat item first when it dropped
				// and the gold after it.
				for (int i = 0; i < tRewardList.Count; i++) {
					mPopupController.ShowPopupGetItem (tRewardList [i].Key, tRewardList [i].Value.ToString());
				}
				// The world map's ticket text and this popup's ticket text are both redrawn so
				// they match the new count.
				csWorldMapController.GetWorldMapController ().RefreshClearTicketText ();
				RefreshClearTicketText ();
			
			}else {
				mPopupController.mToastController.ShowDefaultMessage (LO.String ("Key_1931"), 1.5f);
			}
		}
	}
	/// <summary>
	/// Routes a reward by the part before the first underscore. "Eq_…" keys go to equipment.
	/// "PLAYER_GOLD", "PLAYER_BADGE" and "PLAYER_GEM" have the prefix "PLAYER", so they fall to the
	/// inner switch and become cash. Anything else becomes a plain item count.
	/// </summary>
	private void AddItemCount(string _itemKey, int _itemCount)
	{
		switch (_itemKey.Split ('_') [0]) {
		case "Eq":
			csEquipInfoManager.AddEquipItem (_itemKey, _itemCount);
			break;

		default:
			switch (_itemKey) {
			case "PLAYER_GOLD":
				csCashItemInfoManager.GetInstance ().AddItemCount_Cash (csCashItemInfoManager.CashType.CashType_Gold, _itemCount);
				break;
			case "PLAYER_BADGE":
				csCashItemInfoManager.GetInstance ().AddItemCount_Cash (csCashItemInfoManager.CashType.CashType_Badge, _itemCount);
				break;
			case "PLAYER_GEM":
				csCashItemInfoManager.GetInstance ().AddItemCount_Cash (csCashItemInfoManager.CashType.CashType_Gem, _itemCount);
				break;
			default:
				csCashItemInfoManager.GetInstance ().AddItemCount (_itemKey, _itemCount);
				break;
			}
			break;
		}
	}
}
