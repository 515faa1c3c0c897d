/*
 * Raises the holder's avoid multiplier by mSkillValue[0] while the skill is active. Each avoid
 * plays a sound. If ReadyRandomSkill agrees and no bonus is pending, it also adds an attack damage
 * multiplier of mSkillValue[1], which the next skill action removes.
 */
using UnityEngine;
using System.Collections.Generic;

public class cssk_129 : csPassiveSkill
{
    /// <summary>
    /// True while the avoid-triggered damage bonus is applied; this blocks stacking and pairs each
    /// removal with a single addition.
    /// </summary>
    private bool mIsAddDamage;

    public cssk_129() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_129";
        mSkillValueCount = 2;
        mIsAddDamage = false;
    }

    public override List<string> GetEffectImageType()
    {
        List<string> mReturnValue = new List<string>();
        mReturnValue.Add("Icon_AttackSpeed_UP");

        return mReturnValue;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        if (this.mUseCharacter.mCharacter.AddBuffSkill(this, 0.0f))
        {
            this.mUseCharacter.mCharacter.AddAvoidMulValue(mSkillValue[0]);
        }
    }

    public override void DestroySkill()
    {
        base.DestroySkill();

        if (this.mUseCharacter.mCharacter.RemoveBuffSkill(this))
        {
            this.mUseCharacter.mCharacter.SubAvoidMulValue(mSkillValue[0]);
        }
    }

    public override void Listener(string _tag, csCharacterBase _target)
    {
        base.Listener(_tag, _target);

        if (_tag == "Avoid")
        {
            AudioController.Play("Skill_AssasinEyes");

            // ReadyRandomSkill is evaluated only when no bonus is pending, because &&
            // short-circuits.
            if (mIsAddDamage == false 
                && this.mUseCharacter.ReadyRandomSkill())
            {
                mIsAddDamage = true;
                this.mUseCharacter.mCharacter.AddMulBuffValue(mSkillValue[1], csHeroInfoManager.mKey_AtkDamage, true);
            }
        }

        // Checked after the avoid branch, so the bonus lasts until a later SkillAction event.
        if (_tag == "SkillAction" 
            && mIsAddDamage)
        {
            mIsAddDamage = false;
            this.mUseCharacter.mCharacter.SubMulBuffValue(mSkillValue[1], csHeroInfoManager.mKey_AtkDamage, true);
        }
    }
}
