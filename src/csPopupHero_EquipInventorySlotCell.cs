/*
 * Draws one grid cell for the item at a flat index in the controller's mItemContainer: icon, grade
 * background, worn mark, count gauge, level and notice mark. A row calls SettingCellInfo, and
 * RefreshState reads the key by index and registers the cell with the controller. The toggle
 * reports selection back through ToggleActionSelect.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

using Valvivel;

public class csPopupHero_EquipInventorySlotCell : MonoBehaviour
{
	public csPopupHero_EquipInventory mInventoryController;

	private int mCurrentIndex = -1;
	private string mItemkey = string.Empty;

	public Image mIconImage;
	public Image mBgImage;

	public Text mItemLevelText;

	public GameObject mEquipMark;
	public Slider mGuageBarSlider;
	public Text mGuageBarText;
	public Toggle mToggle;
	public GameObject mNoticeMark;

	#region Public Methods

	public string GetItemKey()
	{
		return this.mItemkey;
	}

	public int GetIndex()
	{
		return mCurrentIndex;
	}
	
	public void SettingCellInfo(int _index)
	{
		this.mCurrentIndex = _index;

		RefreshState();

		// Cell 0 is handed to the parent popup as a tutorial target; in tutorial mode
		// RefreshItemList places "Eq_040" there.
		if(this.mCurrentIndex == 0)
		{
			mInventoryController.mHeroInfoPopupController.mTutorialObject3 = this.gameObject;
		}
	}

	public void RefreshState()
	{
		// An index at or past the list size hides the cell and returns before registering, so
		// hidden cells never enter mItemSlotList.
		if(mInventoryController.GetItemContainer().Count <= mCurrentIndex)
		{	
			this.gameObject.SetActive(false);
			return;
		}
		else
		{
			this.gameObject.SetActive(true);
		}

		mInventoryController.AddItemSlot(this);

		mItemkey = mInventoryController.GetItemContainer()[mCurrentIndex];

		if(mNoticeMark)
		{
			mNoticeMark.SetActive(mInventoryController.GetNewEquipList().Contains(mItemkey));
		}

		Dictionary<string, string> EquipTable = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, mItemkey);
		mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", EquipTable["Icon"]);

		mBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_" + csEquipInfoManager.GetCurrentEquipGrade(mItemkey));

		// Marked as worn when any hero holds the item, not only the current one.
		mEquipMark.SetActive(csEquipInfoManager.GetEquippedHero(mItemkey) != string.Empty);

		Dictionary<string, string> equipReinTable = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Equip_Rein, csEquipInfoManager.GetEquipReinKey(mItemkey, 0));
		int needCount = csEquipInfoManager.GetEquipItemCount(mItemkey).IntValue();
		int MaxitemCount = int.Parse(equipReinTable["Need"]);
		
		mGuageBarText.text = string.Format("{0}/{1}", needCount, MaxitemCount);
		mGuageBarSlider.value = Mathf.Min((float) needCount / (float) MaxitemCount, 1f);
	
		// Same rule as the left panel: the level minus one is shown as +N only when it is above
		// zero.
		BigInteger level = csEquipInfoManager.GetEquipItemLevel(mItemkey) - (BigInteger)1;

		if(level > (BigInteger)0)
		{
			mItemLevelText.gameObject.SetActive(true);
			mItemLevelText.text = "+" + level.ToString();
		}
		else
		{
			mItemLevelText.gameObject.SetActive(false);
		}


		// The checked state follows the controller's selected index, so a redrawn cell keeps or
		// loses the highlight to match.
		mToggle.isOn = mInventoryController.GetCurrentSelectItemIndex() == mCurrentIndex ;
	}

	public void RefreshToggleState(bool _isOn)
	{
	}

	public void ToggleActionSelect(bool _isOn)
	{
		RefreshToggleState(_isOn);	

		if(_isOn)
		{
			mInventoryController.SelectInventoryItem(mCurrentIndex);
		}
		else
		{
			// Clears only if this cell is the selection, so a cell switching off after another
			// cell became selected leaves that choice intact.
			if(mInventoryController.GetCurrentSelectItemIndex() == mCurrentIndex)
			{
				mInventoryController.SetSlotEmpty();
			}
		}
	}

	#endregion

}
