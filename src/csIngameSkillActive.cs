/*
 * Shows a skill banner with a localized name, level, icon and type badge looked up from the skill
 * table. A positive hide time plays a sound and a flash effect and hides the banner after that
 * delay. Otherwise it holds until HideSkillUI is called.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class csIngameSkillActive : MonoBehaviour {
	
	public Animator mSkillUIAnimator;
	public Image mSkillIcon;
	public Text mSkillNameText;
	public Text mSkillLevelText;
	public Image mSkillTypeImage;
	public csObjectPoolController mObjectPoolController;
	public void ShowSkillUI(string _skillKey, int _skillLevel, float _hideTime = 0)
	{
		if(_skillLevel <= 0)
		{
			return;
		}
		// 강제 조정
		Dictionary<string, string> skkiTable = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, string.Format("{0}_{1}",_skillKey, 1));
		if(_skillLevel > int.Parse(skkiTable["Max_Level"]))
		{
			_skillLevel 			= int.Parse(skkiTable["Max_Level"]);
		}

		Dictionary<string, string> table = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, string.Format("{0}_{1}",_skillKey, Mathf.Max(1,_skillLevel)));


		gameObject.SetActive(true);
		// 데이터 Setting
		mSkillNameText.text = LO.String(table["Sk_Name"]);
		mSkillLevelText.text = string.Format("LV {0}", _skillLevel);
		mSkillIcon.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconskill.assetBundle", table["Sk_Icon"]);
		// Matching is case-sensitive, and any other type leaves the previous badge sprite in
		// place.
		switch(table["Sk_Type"])
		{
		case "attack":
			mSkillTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_ActiveSkill");
			break;
		case "move":
			mSkillTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_MovementSkill");
			break;
		case "Battle":
			mSkillTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_CompeteSkill");
			break;
		}
		if(0 < _hideTime)
		{
			AudioController.Play("Skill_Play");
			csEffectBase _effect =  mObjectPoolController.GetDisableObject<csEffectBase>("Full_light");
			_effect.ShowEffect(Vector3.zero, 1);
			mSkillUIAnimator.SetTrigger("Default");
			CancelInvoke("HideSkillUI");
			Invoke("HideSkillUI", _hideTime);
		}
		else
		{
			mSkillUIAnimator.SetTrigger("Hold");
		}
	}

	public void HideSkillUI()
	{
		gameObject.SetActive(false);
	}
}
