/*
 * Shows one hero card in a selection grid and reports clicks on it. SetItemInfo takes a hero key
 * and fills in the level text, the portrait, the role icon, the grade-specific frame and a row of
 * stars derived from the hero's reinforce item count. An empty key hides the cell instead.
 * SetItemInfo must run before ButtonActionClick, because it stores the listener that the click
 * handler calls with "Select" and the hero key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Solrofen;
using OneP.InfinityScrollView;

public class csPopupRegisterHouseSlot_Cell : MonoBehaviour
{
	public Image mCharacterBG;
	public Image mCharacterOutLine;
	public Image mCharacterImage = null;
	public Image mCharacterTypeImage;
	public List<Image> mStarContainer = new List<Image>();
	public Text mLevelText = null;
	public GameObject mDisableCoverBase = null;
	public GameObject mSelectArrow = null;

	private string mHeroKey = string.Empty;
	private int mCount;

	/// <summary>
	/// Assigned on every SetItemInfo call, including the empty-key path, and stays null until that
	/// first call.
	/// </summary>
	private csEventReceiver mListener = null;

	public string GetHeroKey()
	{
		return mHeroKey;
	}

	public void SetItemInfo(string _heroKey, csEventReceiver _listener)
	{
		mListener = _listener;

		// An empty key only deactivates the cell; mHeroKey and the sprites keep whatever the
		// previous call set.
		if (_heroKey != string.Empty)
		{
			mHeroKey = _heroKey;

			mLevelText.text = string.Format("LV {0}", csHeroInfoManager.GetHeroLevel(mHeroKey));

			Dictionary<string,string> heroData = (csSingleton<csGameInfoManager>.GetInstance()).GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey);

			mCharacterImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", heroData["Img_Key"]);

			if(mCharacterTypeImage)
			{
				mCharacterTypeImage.sprite = csUIResourcesUtill.Get_Hero_Type_Icon_Sprite(heroData["Role"]);
			}

			string grade = csHeroInfoManager.GetCurrentHeroGrade(mHeroKey);

			// Any grade string not listed here leaves the background and outline sprites as they
			// were.
			switch(grade)
			{
			case "C":
				mCharacterBG.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_common");
				mCharacterOutLine.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_common");
				break;
			case "R":
				mCharacterBG.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_rare");
				mCharacterOutLine.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_rare");
				break;
			case "E":
				mCharacterBG.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_epic");
				mCharacterOutLine.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_epic");
				break;
			case "U":
				mCharacterBG.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_unique");
				mCharacterOutLine.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_unique");
				break;
			case "L":
				mCharacterBG.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_legend");
				mCharacterOutLine.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_legend");
				break;
			case "Ex":
				mCharacterBG.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_EX");
				mCharacterOutLine.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_EX");
				break;
			}

			mCount = csHeroInfoManager.GetMaxLife(mHeroKey);

			int nReinforceCount = csCashItemInfoManager.GetInstance().GetItemCount(mHeroKey + "_Reinforce").IntValue();

			// For example, with 5 star images and a reinforce count of 7: (6 % 5) + 1 = 2 stars
			// are shown, at tier 6 / 5 = 1, which loads "Ui_Icon_Star_1". With a count of 5: 5
			// stars at tier 0. With a count of 0: C# remainder gives -1 + 1 = 0 stars, and the
			// tier is clamped to 0.
			int nsetcount = ((nReinforceCount - 1) % (mStarContainer.Count)) + 1;
			int nreinforcelevel = Mathf.Max(0, (nReinforceCount - 1) / (mStarContainer.Count));

			// All stars share one sprite, so the tier changes the look of the whole row while
			// nsetcount decides how many stars are visible.
			Sprite star = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", string.Format("Ui_Icon_Star_{0}", nreinforcelevel));

			for(int i = 0; i < mStarContainer.Count; i++)
			{
				mStarContainer[i].sprite = star;
				mStarContainer[i].gameObject.SetActive(i < nsetcount);
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void ButtonActionClick()
	{
		mListener.Listener("Select", mHeroKey);
	}

	/// <summary>
	/// State 0 clears both markers, 1 shows the selection arrow, and 2 shows the disabled cover;
	/// any other value leaves both as they are.
	/// </summary>
	public void RefreshButtonState(int _state)
	{
		switch(_state)
		{
		case 0:
			mSelectArrow.SetActive(false);
			mDisableCoverBase.SetActive(false);
			break;
		case 1:
			mSelectArrow.SetActive(true);
			mDisableCoverBase.SetActive(false);
			break;
		case 2:
			mSelectArrow.SetActive(false);
			mDisableCoverBase.SetActive(true);
			break;
		}
	}
}
