/*
 * SetBuff gives a target a physical damage reduction bonus of mSkillValue[1], passing
 * mSkillValue[0] to AddBuffSkill; NotifySkillOver takes the bonus back.
 */
using UnityEngine;

public class cssk_18 : csPassiveSkill
{
    public cssk_18()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_18" ;
        mSkillValueCount = 2 ;
    }


    public void SetBuff( csCharacterBase _target )
    {
        if( _target.AddBuffSkill( this , mSkillValue[ 0 ] ) == true )
        {
            _target.mDamageReduceValue_Physical += mSkillValue[ 1 ] ;
        }
    }



    public override void NotifySkillOver( csCharacterBase _character)
    {
        base.NotifySkillOver( _character ) ;
        
        SkillOver( _character ) ;
    }

    private void SkillOver( csCharacterBase _target )
    {
        // Only a registered buff is reverted, so the reduction is never subtracted without a
        // matching add.
        if ( _target.RemoveBuffSkill( this ) == true )
        {
            _target.mDamageReduceValue_Physical -= mSkillValue[ 1 ] ;
        }
    }
}
