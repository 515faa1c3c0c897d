/// <summary>
/// Raises the holder's physical and magic damage reduction fields by mSkillValue[0] each through
/// direct arithmetic while the skill is active. DestroySkill subtracts the same amount from both
/// only if RemoveBuffSkill finds this skill's buff, which keeps additions and subtractions paired.
/// </summary>
public class cssk_132 : csPassiveSkill
{
    public cssk_132() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_132";
        mSkillValueCount = 1;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        if (this.mUseCharacter.mCharacter.AddBuffSkill(this, 0.0f))
        {
            this.mUseCharacter.mCharacter.mDamageReduceValue_Physical += mSkillValue[0];
            this.mUseCharacter.mCharacter.mDamageReduceValue_Magic += mSkillValue[0];
        }
    }

    public override void DestroySkill()
    {
        base.DestroySkill();

        if (this.mUseCharacter.mCharacter.RemoveBuffSkill(this))
        {
            this.mUseCharacter.mCharacter.mDamageReduceValue_Physical -= mSkillValue[0];
            this.mUseCharacter.mCharacter.mDamageReduceValue_Magic -= mSkillValue[0];
        }
    }
}
