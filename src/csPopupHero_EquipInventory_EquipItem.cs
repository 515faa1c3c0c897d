/*
 * Shows a current and a new equip item side by side for the player to confirm. ShowEquipItemPopup
 * fills both columns through SetItem. OK and Cancel both hide the panel and reactivate the hero
 * panel's animator object, and OK then asks the inventory to equip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Compare panel of the equip inventory: the item in the slot beside the chosen one; OK equips the
/// chosen item (csPopupHero_EquipInventory.OnEquipItem). Either answer shows the hero panel again.
/// </summary>
public class csPopupHero_EquipInventory_EquipItem : MonoBehaviour
{
	public csPopupHero_EquipInventory mInventoryController;
	public Text mCurrentItemNameText;
	public Text mCurrentItemValueText;
	public Text mNewItemNameText;
	public Text mNewItemValueText;

	public void ShowEquipItemPopup(string _heroKey, string _currentItemKey, string _newItemKey)
	{
		gameObject.SetActive(true);
		SetItem(_currentItemKey, mCurrentItemNameText, mCurrentItemValueText);
		SetItem(_newItemKey, mNewItemNameText, mNewItemValueText);
	}

	private void SetItem(string _itemKey, Text _nameText, Text _valueText)
	{
		Dictionary<string, string> info = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, _itemKey);
		// An item missing from the equip table shows its key in place of a name.
		_nameText.text = info != null ? LO.String(info["Name"]) : _itemKey;
		List<string> values = new List<string>();
		// Each stat pair becomes its own line as the key, a space, then the value, so two pairs
		// give two lines.
		foreach (KeyValuePair<string, int> value in csEquipInfoManager.GetEquipValue(_itemKey))
		{
			values.Add(value.Key + " " + value.Value);
		}
		_valueText.text = string.Join("\n", values.ToArray());
	}

	public void ButtonActionOK()
	{
		// Close runs first, so the hero panel is active again before the inventory equips the
		// item.
		Close();
		mInventoryController.OnEquipItem();
	}

	public void ButtonActionCancel()
	{
		Close();
	}

	private void Close()
	{
		gameObject.SetActive(false);
		mInventoryController.mHeroInfoPopupController.mAnimator.gameObject.SetActive(true);
	}
}
