/*
 * While active, adds mSkillValue[0] as a multiplicative attack speed buff on the owner, and
 * removes it on destroy. GetEffectImageType names the icon for the effect.
 */
using System.Collections.Generic;
using UnityEngine;


public class cssk_31 : csPassiveSkill
{
    public cssk_31()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_31" ;
        mSkillValueCount = 1 ;
    }



    /// <summary>
    /// Returns a new one-entry list on each call.
    /// </summary>
    public override List< string > GetEffectImageType()
    {
        List< string > _result_list = new List< string >() ;

        _result_list.Add( "Icon_AttackSpeed_UP" ) ;

        return _result_list ;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill() ;

        // Applied only when buff registration succeeds; the matching subtraction below runs only
        // when removal succeeds.
        if( mUseCharacter.mCharacter.AddBuffSkill( this , 0f ) == true )
        {
            mUseCharacter.mCharacter.AddMulBuffValue( mSkillValue[ 0 ] , csHeroInfoManager.mKey_AtkSpeed , false ) ;
        }
    }
    
    public override void DestroySkill()
    {
        base.DestroySkill() ;

        if( mUseCharacter.mCharacter.RemoveBuffSkill( this ) == true )
        {
            mUseCharacter.mCharacter.SubMulBuffValue( mSkillValue[ 0 ] , csHeroInfoManager.mKey_AtkSpeed , false ) ;
        }
    }
}
