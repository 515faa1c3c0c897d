using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;
using Valvivel.JSON;

/// <summary>
/// Row of the house's bottom list: a hero brought back from the siege (csPopupHouse
/// GetBottomHeroList). A tap registers it into a house slot.
/// </summary>
public class csPopupHouse_BottomItem : InfinityBaseItem
{
	public csPopupHouse mPopupHouse;
	public Image mHeroIconImage;
	public Image mGradeBackgroundImage;
	public Text mLevelText;

	private string mHeroKey = string.Empty;
	private int mCurrentIndex = -1;

	public override void Reload(InfinityScrollView infinity, int _index)
	{
		mCurrentIndex = _index;
		// The row may be copied outside the house's tree: the house is then the nearest parent holding it.
		for (Transform parent = transform.parent; mPopupHouse == null && parent != null; parent = parent.parent)
		{
			mPopupHouse = parent.GetComponent<csPopupHouse>();
		}
		mPopupHouse.AddBottomItem(this);
		JSONObject list = mPopupHouse.GetBottomHeroList();
		if (list == null || list.list == null || _index >= list.Count)
		{
			mHeroKey = string.Empty;
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		mHeroKey = list[_index].GetField("HeroKey").str;

		Dictionary<string, string> heroInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey);
		mHeroIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", heroInfo["Img_Key"]);
		mGradeBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_" + csHeroInfoManager.GetCurrentHeroGrade(mHeroKey));
		mLevelText.text = "LV " + csHeroInfoManager.GetHeroLevel(mHeroKey).ToString();
	}

	public void ButtonActionClick()
	{
		mPopupHouse.SelectBottomHero(mHeroKey, mCurrentIndex);
	}
}
