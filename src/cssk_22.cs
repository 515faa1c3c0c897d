/*
 * Registers this skill as a buff on the owner while it is active and exposes its first value
 * through GetValue; it changes no stat itself.
 */
using UnityEngine;

public class cssk_22 : csPassiveSkill
{
    public cssk_22()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_22";
        mSkillValueCount = 1;
    }

    public float GetValue()
    {
        return mSkillValue[0];
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        mUseCharacter.mCharacter.AddBuffSkill(this, 0f);
    }

    public override void DestroySkill()
    {
        base.DestroySkill();

        mUseCharacter.mCharacter.RemoveBuffSkill(this);
    }
}
