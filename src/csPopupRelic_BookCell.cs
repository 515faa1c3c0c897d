/*
 * One slot in the relic book. SettingCellInfo maps a global list index to a relic key, which is
 * empty when the index is past the end of the list. RefreshCardCellUI then shows either an empty
 * placeholder or the relic's icon, localized name, and either a passive marker or a mana cost.
 * Clicking forwards the key to the book controller, even when the key is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Solrofen;
using Valvivel;

public class csPopupRelic_BookCell : MonoBehaviour
{
	[SerializeField] public csPopupRelic_Book mBookController = null;

	//UI
	[SerializeField] public GameObject mEnableBase = null;
	[SerializeField] public GameObject mEmptyBase = null;
	[SerializeField] public Image mIconImage = null;
	[SerializeField] public GameObject mManaBase = null;
	[SerializeField] public Text mManaText = null;
	[SerializeField] public GameObject mPassiveBase = null;
	[SerializeField] public Text mNameText = null;

	int mCurrentIndex = 0;
	string mCardKey = string.Empty;

	public string GetCardKey()
	{
		return mCardKey;
	}

	public void SettingCellInfo(int _index)
	{
		mCurrentIndex = _index;

		// The cell is always activated; out-of-range slots show the empty base rather than
		// disappearing.
		gameObject.SetActive(true);

		// The list is fetched again for every cell, so each page redraw reads the current card
		// set.
		List<string> relicKeyContainer = csRelicInfoManager.GetCardList(false);

		if(_index >= relicKeyContainer.Count)
		{
			mCardKey = string.Empty;
		}
		else
		{
			mCardKey = relicKeyContainer[mCurrentIndex];
		}

		RefreshCardCellUI();
	}

	private void RefreshCardCellUI()
	{
		if(mCardKey == string.Empty)
		{
			mEmptyBase.SetActive(true);
			mEnableBase.SetActive(false);
		}
		else
		{
			mEmptyBase.SetActive(false);
			mEnableBase.SetActive(true);

			//----------------------------------------------------------

			Dictionary<string,string> backDatum = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card, mCardKey);

			//<Initializing_Spell_Card>
			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", backDatum["Icon"]);

			mNameText.text = LO.String(backDatum["Name"]);

			if(backDatum["Play_Type"] == "Passive")
			{
				mPassiveBase.SetActive(true);
				mManaBase.SetActive(false);
			}
			else
			{
				mPassiveBase.SetActive(false);
				mManaBase.SetActive(true);

				// The level row key is the card key plus "_" and the owned level minus one, padded
				// to two digits. Level 3 gives "_02"; levels 0 and 1 both clamp to "_00".
				Dictionary<string,string> valueData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mCardKey, Mathf.Max(0, (csRelicInfoManager.GetRelicLevel(mCardKey) - 1).IntValue())));

				// The mana cost is shown exactly as the table text, with no parsing.
				mManaText.text = valueData["Mana"];
			}
		}
	}

	public void ButtonActionSelect()
	{
		mBookController.ShowRelicItemInfo(mCardKey);
	}
}
