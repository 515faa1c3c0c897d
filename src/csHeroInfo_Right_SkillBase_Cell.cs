using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Skill tab row of the hero info: skill slot Sk&lt;n+1&gt; of the hero, with its level; a slot the
/// hero lacks ("null") hides the row. A tap opens the skill panel of the hero info window.
/// </summary>
public class csHeroInfo_Right_SkillBase_Cell : MonoBehaviour
{
	public csPopupCharacterInfo mHeroInfoPopup;
	public Image mSkillIconImage;
	public Text mSkillNameText;
	public Text mSkillLevelText;

	private string mSkillKey = string.Empty;
	private int mLevel = 0;

	public void SettingHeroKey(string _heroKey, int _slotIndex)
	{
		Dictionary<string, string> heroInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _heroKey);
		mSkillKey = heroInfo != null && heroInfo.ContainsKey("Sk" + (_slotIndex + 1)) ? heroInfo["Sk" + (_slotIndex + 1)] : "null";
		Dictionary<string, string> skill = mSkillKey == "null" ? null : csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, mSkillKey + "_1");
		gameObject.SetActive(skill != null);
		if (skill == null)
		{
			return;
		}
		mLevel = csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_Sk{1}_Level", _heroKey, _slotIndex + 1)).IntValue();
		mSkillIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconskill.assetBundle", skill["Sk_Icon"]);
		mSkillNameText.text = LO.String(skill["Sk_Name"]);
		mSkillLevelText.text = mLevel > 0 ? "LV " + mLevel : "LOCK";
	}

	public void ButtonActionClick()
	{
		for (Transform parent = transform.parent; mHeroInfoPopup == null && parent != null; parent = parent.parent)
		{
			mHeroInfoPopup = parent.GetComponent<csPopupCharacterInfo>();
		}
		if (mHeroInfoPopup != null && mSkillKey != "null")
		{
			mHeroInfoPopup.ShowSkillInfo(mSkillKey, Mathf.Max(1, mLevel));
		}
	}
}
