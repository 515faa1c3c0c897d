using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reward slot of the waiting rooms and victory screens: an item (currency, Eq_, Re_, Hero_ or
/// Item_ key, through csResourceConvert) with its count.
/// </summary>
public class csPopupSiegeWaitingRoom_EquipSlot : MonoBehaviour
{
	public Image mItemImage;
	public Image mItemBgImage;
	public Image mItemOutLineImage;
	public Text mItemCountText;
	public GameObject mBlackCover;

	public void SetEquipInfo(string _itemKey, int _count)
	{
		gameObject.SetActive(true);
		Dictionary<string, string> icon = csResourceConvert.GetItemIconInfo(_itemKey);
		if (icon != null && icon.ContainsKey("FILENAME"))
		{
			mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite(icon["FILENAME"]);
		}
		mItemCountText.text = "x" + _count;
		if (mBlackCover != null)
		{
			mBlackCover.SetActive(false);
		}
	}
}
