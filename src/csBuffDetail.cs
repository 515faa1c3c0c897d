/*
 * Shows a short buff notice with its icon and its name from the buff table, and hides itself when
 * an "End" tag reaches Listener.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csBuffDetail : csEventReceiver
{
	public Image	mBuffIconImage;
	public Text		mBuffNameText;

	public void ShowAddBuff(string _buffKey)
	{
		// Turning the object off and then on gives it a fresh enable even when it is already
		// visible.
		gameObject.SetActive(false);
		gameObject.SetActive(true);

		Dictionary<string, string> buffTableValue = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Buff_Card, _buffKey);
		
		mBuffNameText.text = string.Format(LO.String(buffTableValue["Name"]), buffTableValue["Value"]);

		mBuffIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("ingameui.assetBundle", buffTableValue["Icon"]);
	}

	public override void Listener(string _tag = "", Dictionary<string, string> _info = null)
	{
		base.Listener(_tag, _info);

		if(_tag == "End")
		{
			gameObject.SetActive(false);
		}
	}
}
