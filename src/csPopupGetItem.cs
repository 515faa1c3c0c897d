/*
 * Fills one icon, an optional grade badge and a caption, either from an item key with its count or
 * from a caller-given icon, grade and text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "You got" window (Prefabs/popup/GetRewardPopup): an item key and count, or a custom icon, grade
/// and text. It only shows; the caller gives the item.
/// </summary>
public class csPopupGetItem : csPopup
{
	public Image mIconImage;
	public Image mGradeImage;
	public Text mDescText;

	public void ShowPopup(string _itemKey, string _itemCount)
	{
		Dictionary<string, string> icon = csResourceConvert.GetItemIconInfo(_itemKey);
		// Without a FILENAME entry the icon keeps the sprite it already had.
		if (icon != null && icon.ContainsKey("FILENAME"))
		{
			mIconImage.sprite = csSpriteRESManager.GetInstance().GetSprite(icon["FILENAME"]);
		}
		mGradeImage.gameObject.SetActive(false);
		Dictionary<string, string> postData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_REWARD_ETCINFO, _itemKey);
		// The caption falls back to the raw key when REWARD_ETCINFO has no row; a count of "3"
		// gives the name followed by x3.
		mDescText.text = string.Format("{0} x{1}", postData != null ? LO.String(postData["Name"]) : _itemKey, _itemCount);
	}

	public void ShowPopup(string _iconName, string _grade, string _text)
	{
		mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", _iconName);
		mGradeImage.gameObject.SetActive(true);
		// The grade picks the sprite Ui_Icon_QuestType_ followed by _grade.
		mGradeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_QuestType_" + _grade);
		mDescText.text = _text;
	}

	public void ButtonActionClose()
	{
		CloseObject();
	}

	public override void ButtonActionEscape()
	{
		CloseObject();
	}
}
