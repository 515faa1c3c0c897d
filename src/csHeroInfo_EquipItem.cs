using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the hero info window's four equip slots: the equipped item's icon; a tap opens the
/// equip inventory for the slot.
/// </summary>
public class csHeroInfo_EquipItem : MonoBehaviour
{
	public csPopupCharacterInfo mHeroInfoPopupController;
	public int mSlotIndex = 0;
	public Image mItemIconImage;
	public Text mItemLevelText;

	private string mItemKey = string.Empty;

	public string GetItemKey()
	{
		return mItemKey;
	}

	public void SetItemInfo(string _itemKey)
	{
		mItemKey = _itemKey;
		Dictionary<string, string> info = _itemKey == string.Empty ? null : csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, _itemKey);
		mItemIconImage.gameObject.SetActive(info != null);
		mItemLevelText.text = string.Empty;
		if (info != null)
		{
			mItemIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", info["Icon"]);
			int level = csEquipInfoManager.GetEquipItemLevel(_itemKey).IntValue() - 1;
			mItemLevelText.text = level > 0 ? "+" + level : string.Empty;
		}
	}

	public void ButtonActionClick()
	{
		mHeroInfoPopupController.ShowEquipInventory(mSlotIndex);
	}
}
