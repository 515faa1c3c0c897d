/*
 * While the skill is active, adds mSkillValue[0] to the heal add amount on the owner's attack
 * pattern, and subtracts it on destroy.
 */
using UnityEngine;

public class cssk_17 : csPassiveSkill
{
    public cssk_17()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_17" ;
        mSkillValueCount = 1 ;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill() ;

        if( mUseCharacter.mCharacter.AddBuffSkill( this , 0f ) == true )
        {
            mUseCharacter.mAttackPattern.AddAddBuffValue( mSkillValue[ 0 ] , csHeroInfoManager.mKey_HealAddAmount , true ) ;
        }
    }

    public override void DestroySkill()
    {
        base.DestroySkill() ;

        // The subtraction runs only when the buff registration is removed, matching the earlier
        // add.
        if( mUseCharacter.mCharacter.RemoveBuffSkill( this ) == true )
        {
            mUseCharacter.mAttackPattern.SubAddBuffValue( mSkillValue[ 0 ] , csHeroInfoManager.mKey_HealAddAmount , true ) ;
        }
    }
}
