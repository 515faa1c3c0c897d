using System;
using System.Collections.Generic;
using Valvivel.JSON;

/// <summary>
/// Local mails are kept in csPlayerSecure "LocalMailList" as a JSON array of {Title, Desc, ItemKey,
/// Count}; the mailbox takes their rewards through TryGetRewardItem.
/// </summary>
public class csMailController
{
	public static void CreateLocalMail(string _title, string _desc, string _itemKey, string _count)
	{
		JSONObject mailList = csPlayerSecure.GetInstance().GetJsonObject("LocalMailList");
		if (!mailList)
		{
			mailList = new JSONObject(JSONObject.Type.ARRAY);
		}

		JSONObject mail = new JSONObject();
		mail.AddField("Title", _title);
		mail.AddField("Desc", _desc);
		mail.AddField("ItemKey", _itemKey);
		mail.AddField("Count", _count);
		mailList.Add(mail);

		csPlayerSecure.GetInstance().SetJsonObject("LocalMailList", mailList);
	}

	/// <summary>
	/// Gives the item: PLAYER_* currencies, Eq_ equipment, Hero_ heroes (acquired at level 1), any
	/// other key as an item count. With a popup controller a toast names it (Post row Name).
	/// </summary>
	public static bool TryGetRewardItem(string _itemKey, string _count, csPopupController _popupController)
	{
		int count = int.Parse(_count);
		if (count <= 0)
		{
			return false;
		}

		if (_itemKey.StartsWith("Eq_"))
		{
			csEquipInfoManager.AddEquipItem(_itemKey, count);
		}
		else if (_itemKey.StartsWith("Hero_"))
		{
			csHeroInfoManager.AcquireHero(_itemKey, true, 1);
		}
		else
		{
			csCashItemInfoManager.GetInstance().AddItemCount(_itemKey, count);
		}

		if (_popupController)
		{
			Dictionary<string, string> postData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_REWARD_ETCINFO, _itemKey);
			if (postData != null)
			{
				_popupController.mToastController.ShowDefaultMessage(string.Format("{0} x{1}", LO.String(postData["Name"]), count), 1.5f);
			}
		}
		return true;
	}
}
