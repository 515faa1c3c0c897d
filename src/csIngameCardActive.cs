/*
 * Shows a spell card's icon and localized name from its table row, then hides itself after 1.5
 * seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csIngameCardActive : MonoBehaviour {

	public Image mCardImage;
	public Text mCardNameText;


	public void ShowCardUI(string _cardKey)
	{
		gameObject.SetActive(true);
		Dictionary<string,string> table = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card, _cardKey);

		mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", table["Icon"]);
		mCardNameText.text = LO.String(table["Name"]);

		// Cancelling first restarts the timer, so repeated cards keep the panel up for a full 1.5
		// seconds after the latest one.
		if(IsInvoking("HideUI"))
		{
			CancelInvoke("HideUI");
		}

		Invoke("HideUI", 1.5f);
	}

	private void HideUI()
	{

		gameObject.SetActive(false);
	}
}
