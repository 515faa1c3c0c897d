/*
 * Buff description popup. An empty key hides it; otherwise the name and description come from the
 * buff table, and the description's first placeholder is filled with Value times level, e.g. 1.5
 * at level 3 gives 4.5.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csBuffDesc : MonoBehaviour
{
	public Text		mBuffNameText;
	public Text		mBuffDescText;

	public void ShowCardDetail(string _buffKey, int _level)
	{
		if(_buffKey == string.Empty)
		{
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);

		Dictionary<string, string> buffTableValue = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Buff_Card, _buffKey);

		mBuffNameText.text = LO.String(buffTableValue["Name"]);
		mBuffDescText.text = string.Format(LO.String(buffTableValue["Desc"]), float.Parse(buffTableValue["Value"]) * _level);
	}

	public void ButtonActionClose()
	{
		gameObject.SetActive(false);
	}
}
