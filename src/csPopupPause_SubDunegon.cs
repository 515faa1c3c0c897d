/*
 * Pauses play while a sub-dungeon pause popup is open and fills it with the current wave's reward
 * and resistance values. Enabling the popup stops time and turns off hero summoning and moving.
 * Disabling it turns them back on only when the popup controller holds no other open object.
 * ShowPopup runs the base setup before RefreshUI, which reads the field and wave indices from item
 * counts, picks a table from the field and fetches that wave's row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class csPopupPause_SubDunegon : csPopup 
{
	public Text mResist_AD;
	public Text mResist_AP;
	public Text mHonorText;

	public Image mRewardIconImage;

	public Text mRewardText;
	public Text mRewardDescText;

	public csPopupPause_SubDunegon() {}
	void OnEnable () 
	{
		csTimeManager.StopTime ();
		csPlayGameController.GetInstance().mTouchController.SetHeroSummonState(false);
		csPlayGameController.GetInstance().mTouchController.SetHeroMoveState(false);	
	}
	
	void OnDisable()
	{
		// Resume only when the controller's container is empty; if another popup is still open,
		// time stays stopped and hero input stays off.
		if (mPopupController && mPopupController.mObjectContainer.Count <= 0 ) {
			csTimeManager.ContinueTime ();
			csPlayGameController playGameController = csPlayGameController.GetInstance();
			if( playGameController ) {
				playGameController.mTouchController.SetHeroSummonState(true);
				playGameController.mTouchController.SetHeroMoveState(true);
			}
		}
	}
	public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
	{
		base.ShowPopup(_popupController,_listener,_tag);

		RefreshUI ();
	}

	void RefreshUI()
	{
		// The switch has no default, so a field index outside 0 to 13 leaves TABLEKEY_END as the
		// key passed to GetTableData.
		csGameInfoManager.TABLEKEY TableKey = csGameInfoManager.TABLEKEY.TABLEKEY_END;

		// Each case maps one field index to one table key, in order from 0 to 13.
		int dungeonIndex = csCashItemInfoManager.GetInstance().GetItemCount("CurrentSubDungeonFieldIndex").IntValue();

		switch(dungeonIndex)
		{
		case 0:
			TableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information;
			break;
		case 1:
			TableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information1;
			break;
		case 2:
			TableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information;
			break;
		case 3:
			TableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information1;
			break;
		case 4:
			TableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information2;
			break;
		case 5:
			TableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information3;
			break;
		case 6:
			TableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information;
			break;
		case 7:
			TableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information1;
			break;
		case 8:
			TableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information2;
			break;
		case 9:
			TableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information;
			break;
		case 10:
			TableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information1;
			break;
		case 11:
			TableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information;
			break;
		case 12:
			TableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information1;
			break;
		case 13:
			TableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information2;
			break;
		}
		// The row key is the zero-based wave index plus one, padded to two digits: a
		// CurrentSubDungeonIndex of 4 gives "Wave_05", and 11 gives "Wave_12".
		Dictionary<string, string> DungeonInfo = csSingleton<csGameInfoManager>.GetInstance ().GetTableData (TableKey, string.Format("Wave_{0:00}", csCashItemInfoManager.GetInstance ().GetItemCount ("CurrentSubDungeonIndex").IntValue() + 1));

		// The literal string "null" marks an empty cell. Gold wins over Honor, and Key_S is shown
		// only when both are "null"; each branch sets the icon, the amount with a plus sign and
		// the localized description together.
		if (DungeonInfo ["Gold"] != "null") {
			mRewardIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite> ("commonuinew.assetBundle", "Ui_Icon_Coin");
			mRewardText.text = string.Format ("+{0}", DungeonInfo ["Gold"]);
			mRewardDescText.text = LO.String ("Key_0216");
		} 
		else if(DungeonInfo["Honor"] != "null"){
			mRewardIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite> ("commonuinew.assetBundle", "Ui_Icon_Honor");
			mRewardText.text = string.Format ("+{0}", DungeonInfo ["Honor"]);
			mRewardDescText.text = LO.String ("Key_0217");
		}
		else{							
			mRewardIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite> ("commonuinew.assetBundle", "Ui_Icon_Key");
			mRewardText.text = string.Format ("+{0}", DungeonInfo ["Key_S"]);
			mRewardDescText.text = LO.String ("Key_0218");
		}
		// Armo and Magic fill the AD and AP resistance texts whichever reward branch ran.
		mResist_AD.text = DungeonInfo ["Armo"];
		mResist_AP.text = DungeonInfo ["Magic"];
	}
	public override void ButtonActionEscape()
	{
		base.ButtonActionEscape();
		// Base escape handling runs first, then the popup closes its own object.
		CloseObject();
	}

	public void ButtonActionReturn()
	{
		// Goes through the play controller's popup controller rather than this popup's own
		// mPopupController.
		csPlayGameController.GetInstance().mPopupController.ShowPopupReturn ();
	}
}
