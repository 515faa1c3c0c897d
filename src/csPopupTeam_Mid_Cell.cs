using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Team slot of the team window: the hero in the slot (its Hero row) or an empty slot.
/// </summary>
public class csPopupTeam_Mid_Cell : MonoBehaviour
{
	public GameObject mHeroBase;
	public GameObject mEmptyBase;
	public Image mHeroImage;
	public Image mHeroTypeImage;
	public Text mLevelText;

	private string mHeroKey = string.Empty;

	public string GetHeroKey()
	{
		return mHeroKey;
	}

	public void SettingData(string _heroKey, Dictionary<string, string> _heroInfo)
	{
		mHeroKey = _heroKey;
		bool isHero = _heroKey != string.Empty && _heroInfo != null;
		mHeroBase.SetActive(isHero);
		mEmptyBase.SetActive(!isHero);
		if (isHero)
		{
			mHeroImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", _heroInfo["Img_Key"]);
			mHeroTypeImage.sprite = csUIResourcesUtill.Get_Hero_Type_Icon_Sprite(_heroInfo["Role"]);
			mLevelText.text = "LV " + csHeroInfoManager.GetHeroLevel(_heroKey).ToString();
		}
	}
}
