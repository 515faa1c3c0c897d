/*
 * Extends the owner's attack range by mSkillValue[0] while the skill is active and reduces it
 * again on destroy.
 */
using UnityEngine;

public class cssk_28 : csPassiveSkill
{
    public cssk_28()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_28" ;
        mSkillValueCount = 1 ;
    }
    
    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill() ;

        if( mUseCharacter.mCharacter.AddBuffSkill( this , 0f ) == true )
        {
            // An owner without an attack pattern still gets the buff registration but no range
            // change.
            if( mUseCharacter.mAttackPattern )
            {
                mUseCharacter.mAttackPattern.mFindTargetPattern.AddAtkRange( mSkillValue[ 0 ] ) ;
                // Called after each range change so the find-target pattern picks up the new
                // range.
                mUseCharacter.mAttackPattern.mFindTargetPattern.RefreshAtkRange() ;
            }
        }
    }
    
    public override void DestroySkill()
    {
        base.DestroySkill() ;
        
        if( mUseCharacter.mCharacter.RemoveBuffSkill( this ) == true )
        {
            if( mUseCharacter.mAttackPattern )
            {
                mUseCharacter.mAttackPattern.mFindTargetPattern.SubAtkRange( mSkillValue[ 0 ] ) ;
                mUseCharacter.mAttackPattern.mFindTargetPattern.RefreshAtkRange() ;
            }
        }
    }
}
