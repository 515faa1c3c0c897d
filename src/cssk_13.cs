/*
 * Adds mSkillValue[0] to the holder's own skill activation buff value through the additive buff
 * call while the skill is active. DestroySkill subtracts it only if RemoveBuffSkill finds this
 * skill's buff.
 */
using System.Collections.Generic;

public class cssk_13 : csPassiveSkill
{
    public cssk_13() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_13";
        mSkillValueCount = 1;
    }

    public override List<string> GetEffectImageType()
    {
        List<string> mReturnValue = new List<string>();
        mReturnValue.Add("Icon_SkillPercent_UP");

        return mReturnValue;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        if (this.mUseCharacter.mCharacter.AddBuffSkill(this, 0.0f))
        {
            // Paired with SubAddBuffValue in DestroySkill using the same value, so the two calls
            // cancel.
            this.mUseCharacter.mCharacter.AddAddBuffValue(mSkillValue[0], csHeroInfoManager.mKey_SkillActivePercentBuffValue, true);
        }
    }

    public override void DestroySkill()
    {
        base.DestroySkill();

        if (this.mUseCharacter.mCharacter.RemoveBuffSkill(this))
        {
            this.mUseCharacter.mCharacter.SubAddBuffValue(mSkillValue[0], csHeroInfoManager.mKey_SkillActivePercentBuffValue, true);
        }
    }
}
