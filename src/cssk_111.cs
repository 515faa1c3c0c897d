/*
 * Registers itself only as a buff on its own character and exposes its values for other code to
 * read.
 */
using UnityEngine;

public class cssk_111 : csPassiveSkill
{
    public cssk_111() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_111";
        mSkillValueCount = 1;
    }

    public float GetValue(int idx)
    {
        // Indices at or past the value count return 0 instead of throwing.
        if(idx < mSkillValue.Count)
        {
            return mSkillValue[idx];
        }

        return 0.0f;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        this.mUseCharacter.mCharacter.AddBuffSkill(this, 0.0f);
    }

    public override void DestroySkill()
    {
        base.DestroySkill();

        this.mUseCharacter.mCharacter.RemoveBuffSkill(this);
    }
}
