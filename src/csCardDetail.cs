/*
 * Fills a spell-card detail panel. An empty key hides it. Otherwise the base table supplies the
 * name, the description template and the play type, and the level row supplies up to five values
 * that replace placeholders {0} to {4}. The play type picks the passive or active mana icon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csCardDetail : MonoBehaviour
{
	public Image	mManaImage;
	public Text		mCardNameText;
	public Text		mCardDescText;

	public void ShowCardDetail(string _cardKey, int _level)
	{
		if(_cardKey == string.Empty)
		{
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);

		Dictionary<string, string> cardTableValue = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card, _cardKey);
		// Level rows are keyed by card key plus a zero-based two-digit level; e.g. level 3 gives
		// "Key_02", and levels 0 and 1 both map to "_00".
		Dictionary<string, string> levelTableValue = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", _cardKey, Mathf.Max(0, _level-1)));

		mCardNameText.text = LO.String(cardTableValue["Name"]);

		string descString = LO.String(cardTableValue["Desc"]);
		for(int index = 0; index < 5; index++)
		{
			string replaceValue = levelTableValue[string.Format("Value{0}", index+1)];
			
			// A literal "null" cell leaves that placeholder untouched.
			if(replaceValue != "null")
			{
				string replaceTarget = string.Format("{{{0}}}", index);

				descString = descString.Replace(replaceTarget, replaceValue);
			}
		}
		
		mCardDescText.text = descString;
		
		if(cardTableValue["Play_Type"] == "Passive")
		{
			mManaImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ManaPassive");
		}
		else
		{
			mManaImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ManaActive");
		}
	}

	public void ButtonActionClose()
	{
		gameObject.SetActive(false);
	}
}
