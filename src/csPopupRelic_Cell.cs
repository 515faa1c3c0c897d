/*
 * One equipped-relic slot in the relic popup. SettingRelicKey stores a key, where an empty key
 * means a free slot, and RefreshState draws either the disabled placeholder or the relic's
 * details. The details are the icon, the name with a +reinforce prefix, the description with
 * placeholders filled from the owned level's row, and a passive marker or mana cost. Release
 * removes the relic from the controller's current slot page and asks the controller to redraw. Add
 * opens the relic inventory.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Solrofen;
using Valvivel;

public class csPopupRelic_Cell : MonoBehaviour
{
	public csPopupRelic mPopupController = null;

	[Header("▶ UI ")]
	[SerializeField] public Image mIconImage = null;
	[SerializeField] public Text mTreasureName = null;
	[SerializeField] public Text mTreasureDesc = null;
	[SerializeField] public GameObject mOnEnableBaseObject = null;
	[SerializeField] public GameObject mOnDisableBaseObject = null;
	[SerializeField] public GameObject mManaBase = null;
	[SerializeField] public Text mManaText = null;
	[SerializeField] public GameObject mPassiveBase = null;

	public int mCurrentCellIndex = -1;
	public string mCurrentRelicKey = string.Empty;

	public void SettingRelicKey(string _relicKey)
	{
		mCurrentRelicKey = _relicKey;

		RefreshState();
	}

	public void RefreshState()
	{
		if(mCurrentRelicKey != string.Empty)
		{
			mOnDisableBaseObject.SetActive(false);
			mOnEnableBaseObject.SetActive(true);

			//<Initializing_Spell_Card>
			Dictionary<string,string> initData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card, mCurrentRelicKey);

			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", initData["Icon"]);
			// The displayed bonus is the owned level minus one. Level 1 shows the plain name, and
			// level 4 shows "+3".
			BigInteger baseLevel = csRelicInfoManager.GetRelicLevel(mCurrentRelicKey) - 1;

			if(baseLevel > 0)
			{
				mTreasureName.text = string.Format("+{0} <color=#f9e4c7>{1}</color>", baseLevel.ToString(), LO.String(initData["Name"]));
			}
			else
			{
				mTreasureName.text = string.Format("<color=#f9e4c7>{0}</color>", LO.String(initData["Name"]));
			}

            string desc = LO.String(initData["Desc"]);
			// The row key is built as "{key}_{level-1:00}"; for example, level 2 reads row "_01".
			Dictionary<string,string> valueData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mCurrentRelicKey, Mathf.Max(0, csRelicInfoManager.GetRelicLevel(mCurrentRelicKey).IntValue() - 1)));

			// Value1 to Value5 replace the "{0}" to "{4}" tokens in the description, since the
			// escaped format "{{{0}}}" yields "{i}". A table value of the literal text "null"
			// leaves its token in the text.
			for(int i = 0; i < 5; i++)
			{
				string key = valueData["Value" + (i + 1)];
				if (key != "null") 
				{
					desc = desc.Replace(string.Format("{{{0}}}", i), key);
				}
			}

			mTreasureDesc.text = desc;

			if(initData["Play_Type"] == "Passive")
			{
				mPassiveBase.SetActive(true);
				mManaBase.SetActive(false);
			}
			else
			{
				mPassiveBase.SetActive(false);
				mManaBase.SetActive(true);

				Dictionary<string,string> valueData2 = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mCurrentRelicKey, Mathf.Max(0, (csRelicInfoManager.GetRelicLevel(mCurrentRelicKey) - 1).IntValue())));

				mManaText.text = valueData2["Mana"];
			}
		}
		else
		{
			mOnDisableBaseObject.SetActive(true);
			mOnEnableBaseObject.SetActive(false);
		}
	}

	public void ButtonActionRelease()
	{
		if(mCurrentRelicKey == string.Empty)
		{
			return;
		}

		// The relic is removed before RefreshState so that the controller's redraw sees the
		// change.
		csRelicInfoManager.RemoveSlotRelic(mPopupController.GetSlotPageIndex(), mCurrentRelicKey);
		mPopupController.RefreshState();
	}

	public void ButtonActionAdd()
	{
		mPopupController.ShowRelicInventory();
	}

	public void ToggleActionSelectTab(int _index)
	{
		switch(_index)
		{
		case 0:
			break;
		case 1:
			break;
		}
	}
}
