using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Read-only skill panel (Skill row "&lt;skill&gt;_&lt;level&gt;": name, icon, type, chance and the
/// description with its values); it hides the given panel while it shows and shows it again on close.
/// </summary>
public class csHeroInfo_SkillInfo : MonoBehaviour
{
	public Image mSkillIconImage;
	public Text mSkillNameText;
	public Text mSkillLevelText;
	public Text mSkillTypeText;
	public Text mSkillDescText;

	private GameObject mPopupBase;

	public void ShowSkillInfo(string _skillKey, int _level, GameObject _popupBase)
	{
		Dictionary<string, string> skill = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, string.Format("{0}_{1}", _skillKey, _level));
		if (skill == null)
		{
			return;
		}
		mPopupBase = _popupBase;
		if (mPopupBase != null)
		{
			mPopupBase.SetActive(false);
		}
		gameObject.SetActive(true);

		mSkillIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconskill.assetBundle", skill["Sk_Icon"]);
		mSkillNameText.text = LO.String(skill["Sk_Name"]);
		mSkillLevelText.text = string.Format("<size=25>LV</size> {0}", _level);
		mSkillTypeText.text = skill["Sk_Type"] == "Passive" ? "Passive" : string.Format("Active {0}%", skill["Sk_Per"]);

		string desc = LO.String(skill["Sk_Desc"]);
		for (int i = 0; i < 4; i++)
		{
			desc = desc.Replace("{" + i + "}", skill["Sk_Value" + (i + 1)]);
		}
		mSkillDescText.text = desc;
	}

	public void ButtonActionClose()
	{
		gameObject.SetActive(false);
		if (mPopupBase != null)
		{
			mPopupBase.SetActive(true);
		}
	}
}
