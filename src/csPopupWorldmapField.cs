/*
 * Shows one sub-dungeon field, chosen by an index from 0 to 13, and lets the player step between
 * fields. ShowPopup and the arrow buttons set mFieldIndex, then SetFieldType derives the theme,
 * and then RefreshUI builds that field's prefab. RefreshUI hands the prefab's path items to
 * mRendererBase and shows the honor and gold values that the path returns. Stepping right is
 * allowed only once the last stage of the current field is cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Solrofen.Transform;
using Valvivel;

public class csPopupWorldmapField : csPopup {
	public Text mFieldNameText;
	public Text mAddValueText_Honor;
	public Text mAddValueText_Gold;
	public csPopupWorldmapField_MoveCharacter mRendererBase;	// 캐릭터들이 돌아다니는 오브젝트
	public GameObject mFieldBase;
	public csPopupWorldmapField_Path mPathBase;
	
	/// <summary>
	/// STAGETYPE_END means no theme is set yet. RefreshUI returns early on it, so an index outside
	/// 0 to 13 leaves the UI as it was.
	/// </summary>
	private csStageController.STAGETYPE mStageType = csStageController.STAGETYPE.STAGETYPE_END;
	private int mFieldIndex;
	public Text mClearTicketText;

	[Header("튜토리얼 오브젝트")]
	public GameObject mTutorialObject1;

	public csStageController.STAGETYPE GetStageType ()
	{
		return mStageType;
	}
	public int GetFieldIndex ()
	{
		return mFieldIndex;
	}
	public void RefreshClearTicketText()
	{
		mClearTicketText.text = string.Format ("x {0}", csCashItemInfoManager.GetInstance().GetItemCount ("SubDungeonClearTicket"));
	}
	/// <summary>
	/// The popup subscribes to cash changes on each enable, then redraws the cash and the
	/// clear-ticket count.
	/// </summary>
	private void OnEnable() 
	{
		csCashItemInfoManager.GetInstance().OnCashChangeEventDelegate += OnCashChangeEventDelegate;
		RefreshCashState ();

		RefreshClearTicketText ();
	}
	public void ShowPopup( csPopupController _popupController, int _fieldIndex )
	{
		base.ShowPopup (_popupController, null, string.Empty);
		mFieldIndex = _fieldIndex;
		// SetFieldType must run before RefreshUI, because RefreshUI switches on mStageType.
		SetFieldType ();
		RefreshUI ();
	}
	
	private void SetFieldType()
	{
		// The index ranges are 0–1 grass, 2–5 desert, 6–8 snowy, 9–10 fantasy and 11–13 lava. Any
		// other value keeps the previous mStageType.
		switch (mFieldIndex) {
		case 0:
		case 1:
			mStageType = csStageController.STAGETYPE.STAGETYPE_GRASS;
			break;

		case 2:
		case 3:
		case 4:
		case 5:
			mStageType = csStageController.STAGETYPE.STAGETYPE_DESERT;
			break;

		case 6:
		case 7:
		case 8:
			mStageType = csStageController.STAGETYPE.STAGETYPE_SNOWY;
			break;

		case 9:
		case 10:
			mStageType = csStageController.STAGETYPE.STAGETYPE_FANTASY;
			break;

		case 11:
		case 12:
		case 13:
			mStageType = csStageController.STAGETYPE.STAGETYPE_LAVA;
			break;
		}
	}

	public override void ButtonActionEscape ()
	{
		base.ButtonActionEscape ();
		CloseObject ();
	}
	public void ButtonActionLeft()
	{
		if (mFieldIndex > 0) {
			mFieldIndex--;
			SetFieldType ();
			RefreshUI ();
		}
	}
	public void ButtonActionRight()
	{
		if (mFieldIndex < 13) {
			// The last stage index is taken from the current path's item count minus one. For
			// example, 5 items on field 2 read "IsClearSubDungeon_4_2", and the step happens only
			// if that value is "Y"; otherwise a toast shows for 1.5 seconds.
			if (csPlayerSecure.GetInstance ().GetString ((string.Format ("IsClearSubDungeon_{0}_{1}", mPathBase.mItemList.Count - 1, mFieldIndex))) == "Y") 
			{
				mFieldIndex++;
				SetFieldType ();
				RefreshUI ();
			} else {
				mPopupController.mToastController.ShowDefaultMessage (LO.String ("Key_1559"), 1.5f);
			}
		}
	}
	
	private void RefreshUI()
	{
		List<int> dummyValue = null;
		GameObject effectBase = null;

		string nameKey = string.Empty;
		string prefabName = string.Empty;
		int fieldNumber = 0;

		// fieldNumber is the 1-based position inside the theme. Index 3 gives desert 2, index 9
		// gives fantasy 1, and index 11 gives lava 1.
		switch (mStageType) {
		case csStageController.STAGETYPE.STAGETYPE_GRASS:
			nameKey = "Key_0141";
			prefabName = "SubDungeon_Grass";
			fieldNumber = mFieldIndex + 1;
			break;
		case csStageController.STAGETYPE.STAGETYPE_DESERT:
			nameKey = "Key_0142";
			prefabName = "SubDungeon_Desert";
			fieldNumber = mFieldIndex - 1;
			break;
		case csStageController.STAGETYPE.STAGETYPE_SNOWY:
			nameKey = "Key_0143";
			prefabName = "SubDungeon_Snow";
			fieldNumber = mFieldIndex - 5;
			break;
		case csStageController.STAGETYPE.STAGETYPE_LAVA:
			nameKey = "Key_0144";
			prefabName = "SubDungeon_Lava";
			fieldNumber = mFieldIndex - 10;
			break;
		case csStageController.STAGETYPE.STAGETYPE_FANTASY:
			nameKey = "Key_0145";
			prefabName = "SubDungeon_Fantasy";
			fieldNumber = mFieldIndex - 8;
			break;
		default:
			return;
		}

		mFieldNameText.text = string.Format("{0}_{1}", (LO.String (nameKey)), fieldNumber);
		// The prefab name joins the theme and the number, so index 3 asks for
		// "SubDungeon_Desert2".
		effectBase	= csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(string.Format("{0}{1}", prefabName, fieldNumber), "popup/WorldMapField", mFieldBase);

		// If no object comes back, the previous path, texts and renderer list stay in place. The
		// old path is destroyed only after a replacement exists.
		if (effectBase) {
			if (mPathBase) {
				Destroy (mPathBase.gameObject);
			}
			mPathBase	= effectBase.GetComponent<csPopupWorldmapField_Path>();
			if (mPathBase) {
				mPathBase.mWorldMapFieldPopupController = this;
				dummyValue = mPathBase.RefreshUI(mFieldIndex);
				// The list from the path's RefreshUI must hold at least two entries: the first is
				// shown as honor and the second as gold.
				this.mAddValueText_Honor.text = dummyValue[0].ToString();
				this.mAddValueText_Gold.text  = dummyValue[1].ToString();
				mRendererBase.Init();
				mRendererBase.SetItemList(mPathBase.mItemList, mStageType);
				if (mStageType == csStageController.STAGETYPE.STAGETYPE_GRASS) {
					// The tutorial target points at the first path item only for grass fields.
					mTutorialObject1 = mPathBase.mItemList[0].gameObject;
				}
			}
		}
	}

	public void ButtonActionShowInfinityWatingRoom()
	{
		mPopupController.ShowPopupInfinityWaitingRoom (mStageType);
	}

	public override void CloseObject ()
	{
		base.CloseObject();
	}


}
