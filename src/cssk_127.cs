/*
 * Trades critical chance for attack speed on the skill's own character. While the skill is active,
 * the attack speed multiplier rises by mSkillValue[0] and the critical percent multiplier falls by
 * mSkillValue[1].
 */
using UnityEngine;
using System.Collections.Generic;

public class cssk_127 : csPassiveSkill
{
    public cssk_127() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_127";
        mSkillValueCount = 2;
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
            this.mUseCharacter.mCharacter.AddMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkSpeed, true);
            this.mUseCharacter.mCharacter.SubMulBuffValue(mSkillValue[1], csHeroInfoManager.mKey_CriticalPercent, true);
        }
    }

    public override void DestroySkill()
    {
        base.DestroySkill();

        if (this.mUseCharacter.mCharacter.RemoveBuffSkill(this))
        {
            // Each call is reversed by its opposite, so both stats return to where they were
            // before SetPassiveSkill, provided RemoveBuffSkill finds this skill's buff.
            this.mUseCharacter.mCharacter.SubMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkSpeed, true);
            this.mUseCharacter.mCharacter.AddMulBuffValue(mSkillValue[1], csHeroInfoManager.mKey_CriticalPercent, true);
        }
    }
}
