/*
 * Shows the locally stored mails as one numbered text block and hands out a mail's item when its
 * index is taken. Each action reads the list again from player storage, so the text always matches
 * what is stored.
 */
using UnityEngine;
using UnityEngine.UI;
using Valvivel.JSON;

/// <summary>
/// Mail box (Prefabs/popup/PopupMail): the local mails (csMailController, "LocalMailList"); taking
/// a mail gives its item and removes it.
/// </summary>
public class csPopupMail : csPopup
{
	public Text mMailListText;

	public void ShowPopup()
	{
		RefreshUI();
	}

	private JSONObject GetMailList()
	{
		JSONObject list = csPlayerSecure.GetInstance().GetJsonObject("LocalMailList");
		// A missing list becomes an empty array, so callers can count and index it without a null
		// check.
		return list ? list : new JSONObject(JSONObject.Type.ARRAY);
	}

	private void RefreshUI()
	{
		JSONObject list = GetMailList();
		string text = string.Empty;
		for (int i = 0; i < list.Count; ++i)
		{
			text += string.Format("{0}. {1} ({2} x{3})\n", i, LO.String(list[i].GetField("Title").str), list[i].GetField("ItemKey").str, list[i].GetField("Count").str);
		}
		mMailListText.text = text;
	}

	public void ButtonActionGetReward(int _index)
	{
		JSONObject list = GetMailList();
		if (_index < 0 || _index >= list.Count)
		{
			return;
		}
		JSONObject mail = list[_index];
		// The mail is removed and the list saved before the item is given, so the stored list no
		// longer holds that mail when the reward is granted.
		list.list.RemoveAt(_index);
		csPlayerSecure.GetInstance().SetJsonObject("LocalMailList", list);
		csMailController.TryGetRewardItem(mail.GetField("ItemKey").str, mail.GetField("Count").str, mPopupController);
		RefreshUI();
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
