/*
 * One inventory tile. SettingCellInfo takes a position in the inventory's filtered relic list and
 * stores that key, or hides the tile when the position is past the end. It then draws the icon, a
 * +reinforce badge, and a passive marker or mana cost. Clicking sends the stored position back to
 * the inventory.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Solrofen;
using Valvivel;

public class csPopupRelic_Inventory_Cell : MonoBehaviour
{
	[SerializeField] public Image mIconImage = null;
	public int mCurrentIndex;
	public csPopupRelic_Inventory mRelicInventory = null;
	[SerializeField] public GameObject mManaBase = null;
	[SerializeField] public Text mManaText = null;
	[SerializeField] public GameObject mPassiveBase = null;
	[SerializeField] public Text mReinforceCountText = null;

    private string mCardKey = string.Empty;

	public void SettingCellInfo(int _index)
	{
        // An out-of-range index hides the tile and keeps the previous mCurrentIndex and mCardKey.
        if(_index >= mRelicInventory.mRelicContainer.Count)
        {
            gameObject.SetActive(false);
            return;
        }

		mCurrentIndex = _index;

        mCardKey =  mRelicInventory.mRelicContainer[mCurrentIndex];

		gameObject.SetActive(true);

		RefreshCardCellUI();
	}

	private void RefreshCardCellUI()
	{
        if(mCardKey == string.Empty)
        {
            return;
        }

		//----------------------------------------------------------

		Dictionary<string,string> backDatum = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card, mCardKey);

		//<Initializing_Spell_Card>
		mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", backDatum["Icon"]);

		RefreshCardLevel();

		if(backDatum["Play_Type"] == "Passive")
		{
			mPassiveBase.SetActive(true);
			mManaBase.SetActive(false);
		}
		else
		{
			mPassiveBase.SetActive(false);
			mManaBase.SetActive(true);
            
			// The row key pads the owned level minus one to two digits, clamped at "_00".
			Dictionary<string,string> valueData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mCardKey, Mathf.Max(0, (csRelicInfoManager.GetRelicLevel(mCardKey) - 1).IntValue())));

			mManaText.text = valueData["Mana"];
		}
	}

	private void RefreshCardLevel()
	{
		// Owned level 1 hides the badge, and level 5 shows "+4".
		int value = (csRelicInfoManager.GetRelicLevel(mCardKey).IntValue() - 1);

		if(value > 0)
		{
			mReinforceCountText.gameObject.SetActive(true);
			mReinforceCountText.text = string.Format("+{0}", value);
		}
		else
		{
			mReinforceCountText.gameObject.SetActive(false);
		}
	}

	public void ButtonActionSelect()
	{
		// The tile sends its index, not its key, so the inventory looks up whatever sits at that
		// position in its current list.
		mRelicInventory.SelectRelicItem(mCurrentIndex);
	}
}
