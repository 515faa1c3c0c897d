/*
 * Registers itself as a buff on the owner while active and exposes its values by index.
 */
using UnityEngine;

public class cssk_39 : csPassiveSkill
{
    public cssk_39()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_39";
        mSkillValueCount = 1;
    }

    public float GetValue(int idx)
    {
        // Indices at or past the count return 0f; with one value loaded, GetValue(1) returns 0f.
        if (idx < mSkillValue.Count)
        {
            return mSkillValue[idx];
        }

        return 0f;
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
