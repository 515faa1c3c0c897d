/*
 * A skill button belonging to a hero card. ShowSkillActiveButton either disables the button for a
 * null skill or stores the skill, plays the Active or Idle trigger, and loads its icon from the
 * skill table row keyed "<skill key>_<level>". ButtonActionActiveSkill asks the card's live hero
 * controller to fire the stored skill. On success it hides the button and clears the skill, so the
 * skill cannot fire again until it is shown once more.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csSelectCharacterItem_SkillButton : MonoBehaviour {
    public Animator mAnimator;
    public csSelectCharacterItem mSelectCharacterItem;
    public Text mCostText;
    public Image mSkillIconImage;
    csActiveSkillBase mSkill;
    public GameObject mBlackCover;

    bool mState_Mana = false;

    /// <summary>
    /// Returns false when the button was disabled and true when a skill icon was set. For example,
    /// a skill at level 2 is looked up under "&lt;key&gt;_2".
    /// </summary>
    public bool ShowSkillActiveButton(csActiveSkillBase _skill, int _currentMana, bool _isShowEffect = false) {
        if(_skill == null) {
            mAnimator.SetTrigger("Disable");
            mSkill = _skill;
            return false;
        }

        if(_isShowEffect) {
            mAnimator.SetTrigger("Active");
        }
        else {
            mAnimator.SetTrigger("Idle");
        }
        mSkill = _skill;

        Dictionary<string, string> skillInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, string.Format("{0}_{1}", _skill.mSkillKey, _skill.mSkillLevel));
        mSkillIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconskill.assetBundle", skillInfo["Sk_Icon"]);
        return true;
    }

    public void Refresh_Mana(int _currentMana) {
    }

    public void ButtonActionActiveSkill() {
        // Needs a stored skill that reports it is ready.
        if(mSkill == null || !mSkill.IsAbleSkillActive()) {
            return;
        }
        csTeamPatternControl_Default teamCharacter = mSelectCharacterItem.GetHeroController();
        // The hero must have a live controller and a living character, and mState_Mana must be
        // true.
        if(teamCharacter && teamCharacter.mCharacter.mIsAlive && mState_Mana == true) {
            if(teamCharacter.ActiveSkill(mSkill) == true) {
                mAnimator.SetTrigger("Hide");
                mSkill = null;
            }
        }
    }
}
