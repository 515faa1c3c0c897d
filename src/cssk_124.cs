/*
 * Multiplies the holder's attack damage by mSkillValue[0] while the skill is active, and charges
 * HP each time the holder performs an attack or skill action. The charge is mSkillValue[1] rounded
 * up, capped so that it never exceeds the current HP minus 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class cssk_124 : csPassiveSkill
{
    public cssk_124() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_124";
        mSkillValueCount = 2;
    }

    public override List<string> GetEffectImageType()
    {
        List<string> mReturnValue = new List<string>();
        mReturnValue.Add("Icon_AttackDamage_Up");

        return mReturnValue;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        if (this.mUseCharacter.mCharacter.AddBuffSkill(this, 0.0f))
        {
            this.mUseCharacter.mCharacter.AddMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkDamage, true);
        }
    }

    public override void DestroySkill()
    {
        base.DestroySkill();

        if (this.mUseCharacter.mCharacter.RemoveBuffSkill(this))
        {
            this.mUseCharacter.mCharacter.SubMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkDamage, true);
        }
    }

    public override void Listener(string _tag, csCharacterBase _target)
    {
        base.Listener(_tag, _target);

        if ((_tag == "AttackAction") || (_tag == "SkillAction"))
        {
            if (this.mUseCharacter 
                && this.mUseCharacter.mCharacter.mIsAlive)
            {
                int mCurHp = Mathf.CeilToInt(mSkillValue[1]);

                // kill yourself condition..
                if (this.mUseCharacter.mCharacter.GetHp() - mCurHp <= 0)
                {
                    // Example: with 5 HP and a cost of 8, the cost drops by 8 - 5 + 1 = 4 to 4,
                    // leaving 1 HP; at 1 HP the cost becomes 0 and no hit is made.
                    mCurHp -= (mCurHp - this.mUseCharacter.mCharacter.GetHp() + 1);
                }

                if (mCurHp > 0)
                {
                    this.mUseCharacter.mCharacter.Hit(mCurHp, string.Empty, null, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK, false, false, 0.0f);
                }
            }
        }
    }
}
