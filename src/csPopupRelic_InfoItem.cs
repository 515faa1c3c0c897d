/*
 * The detail view for one relic. ShowPopupRelicInfo hides an optional previous panel, shows itself
 * and starts the preview at level 1. RefreshUI draws the icon, the name and the description from
 * the Spell_Card row of that preview level. The left and right buttons step the preview between
 * levels 1 and 11, independent of the owned level. RefreshGuageBar instead uses the owned level to
 * show the overlap count against the "Need" value. Equip/release toggles the relic in the popup's
 * current slot page. Close restores the previous panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Solrofen;
using Valvivel;

public class csPopupRelic_InfoItem : MonoBehaviour
{
	[SerializeField] public csPopupRelic mPopupRelic;

	[SerializeField] public Text mRelicNameText = null;
	[SerializeField] public Image mRelicIconImage = null;
	[SerializeField] public Text mRelicDescText = null;	
	[SerializeField] public Text mRelicBtnStateText = null;	

	//우측 상단 게이지바
	[SerializeField] public Image mGuageBarFillImage = null;
	[SerializeField] public Text mCountText = null;
	[SerializeField] public GameObject mManaBase = null;
	[SerializeField] public Text mManaText = null;
	[SerializeField] public GameObject mPassiveBase = null;

	//좌우 버튼들
	[SerializeField] public GameObject mButtonLeft = null;
	[SerializeField] public GameObject mButtonRight = null;

	private string mRelicKey = string.Empty;
	/// <summary>
	/// The previewed level, from 1 to 11, which is not the player's owned level.
	/// </summary>
	private int mCurrentLevel = 1;

    private GameObject mPreObject = null;

    public void ShowPopupRelicInfo(string _relicKey, bool _isBookMode, GameObject _preObject)
	{
        if(_preObject)
        {
            mPreObject = _preObject;
            mPreObject.SetActive(false);
        }

        gameObject.SetActive(true);

		mRelicKey = _relicKey;
		mCurrentLevel = 1;

		RefreshUI();
	}

	private void RefreshUI()
	{
		Dictionary<string,string> initData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card, mRelicKey);

		mRelicIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", initData["Icon"]);

		// Preview level 1 reads row "_00", and preview level 11 reads row "_10".
		Dictionary<string,string> asdf = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mRelicKey, Mathf.Max(0, mCurrentLevel - 1)));

		RefreshLeftRightButtonState();
		// Unlike the slot and inventory cells, the name prefix here is the preview level itself,
		// so level 1 shows "+1".
		mRelicNameText.text = string.Format("+{0} <color=#f9e4c7>{1}</color>", mCurrentLevel, LO.String(initData["Name"]));

        string desc = LO.String(initData["Desc"]);

		// The tokens "{0}" to "{4}" are filled from Value1 to Value5; a value of the literal text
		// "null" leaves its token untouched.
		for(int i = 0; i < 5; i++)
		{
			string value = asdf[("Value" + (i + 1))];
			if (value != "null") 
			{
				string format = string.Format("{{{0}}}", i);
				desc = desc.Replace(format, value);
			}
		}

		mRelicDescText.text = desc;
	}

	public void RefreshGuageBar()
	{
		// Spell_Card_Rein rows are keyed by the owned level minus one, without padding; level 3
		// reads row "2".
		int value = Mathf.Max(0, (csRelicInfoManager.GetRelicLevel(mRelicKey) - 1).IntValue());
		Dictionary<string,string> valueData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card_Rein, value.ToString());
		// int.Parse throws if the "Need" cell is not an integer.
		int limit = int.Parse(valueData["Need"]);
		int count = csRelicInfoManager.GetRelicOverlapCount(mRelicKey).IntValue();
		mCountText.text = string.Format("{0}/{1}", count, limit);
		// For example, 3 overlaps with a Need of 5 gives "3/5" and a fill of 0.6.
		mGuageBarFillImage.fillAmount = (float)count / (float)limit;
	}

	private void RefreshLeftRightButtonState()
	{
		// These limits match the clamps in ButtonActionLeft and ButtonActionRight.
		mButtonLeft.SetActive(mCurrentLevel != 1);
		mButtonRight.SetActive(mCurrentLevel != 11);
	}

	public void RefreshEquipState()
	{
		// A negative index means the relic is not in the popup's current slot page.
		int value = csRelicInfoManager.GetSlotIndexFromRelic(mPopupRelic.GetSlotPageIndex(), mRelicKey);

		if(value < 0)// 장착 중이 아님.
		{
			mRelicBtnStateText.text = LO.String("Key_0138");
		}
		else
		{
			mRelicBtnStateText.text = LO.String("Key_0139");
		}
	}

	//장착 or 지금 상태에서 빼기버튼
	public void ButtonActionEquipRelease()
	{
		int value = csRelicInfoManager.GetSlotIndexFromRelic(mPopupRelic.GetSlotPageIndex(), mRelicKey);

		if(value < 0)// 장착 중이 아님.
		{
			// 장착 해야함
			if(csRelicInfoManager.IsEnableAddSlotRelic(mPopupRelic.GetSlotPageIndex()))
			{
				// After a successful equip, the view returns to the popup base and drops
				// mPreObject without reactivating it, so an inventory panel hidden on open stays
				// hidden.
				csRelicInfoManager.AddSlotRelic(mPopupRelic.GetSlotPageIndex(), mRelicKey);

				mPopupRelic.mPopupBase.SetActive(true);
				gameObject.SetActive(false);
                mPreObject = null;
            }
            else
			{
				// When IsEnableAddSlotRelic refuses, a toast shows for 1.5 seconds and the slot
				// page is unchanged.
				mPopupRelic.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0191"), 1.5f);
			}
		}
		else // 장착 중임.
		{
			// 빼야함
			csRelicInfoManager.RemoveSlotRelic(mPopupRelic.GetSlotPageIndex(), mRelicKey);
		}

		// The popup is redrawn on every path, including the refused one.
		mPopupRelic.RefreshState();
	}

	public void ButtonActionLeft()
	{
		if(mCurrentLevel > 1)
		{
			mCurrentLevel--;
		}
		RefreshUI();
	}

	public void ButtonActionRight()
	{
		if(mCurrentLevel < 11)
		{
			mCurrentLevel++;
		}
		RefreshUI();
	}

	public void ButtonActionClose()
	{
        // Reactivates the panel that ShowPopupRelicInfo hid, then forgets it so a second close
        // does nothing to it.
        if(mPreObject)
        {
            mPreObject.SetActive(true);
            mPreObject = null;
        }

        gameObject.SetActive(false);
	}
}
