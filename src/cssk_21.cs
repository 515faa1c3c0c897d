/*
 * SetBuff registers this skill on a target, passing mSkillValue[0], and adds mSkillValue[1] as an
 * attack-damage multiplier. NotifySkillOver removes both. GetEffectImageType names the icon for
 * the effect.
 */
using System.Collections.Generic;
using UnityEngine;


public class cssk_21 : csPassiveSkill
{
    public cssk_21()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_21" ;
        mSkillValueCount = 2 ;
    }


    public override List< string > GetEffectImageType()
    {
        List< string > _result_list = new List< string >() ;

        _result_list.Add( "Icon_AttackDamage_Up" ) ;

        return _result_list ;
    }


    public void SetBuff( csCharacterBase _target )
    {
        // The multiplier follows AddBuffSkill's result, and SkillOver subtracts it only when
        // RemoveBuffSkill succeeds.
        if( _target.AddBuffSkill( this , mSkillValue[ 0 ] ) == true )
        {
            _target.AddMulBuffValue( mSkillValue[ 1 ] , csHeroInfoManager.mKey_AtkDamage , true ) ;
        }
    }
    


    public override void NotifySkillOver( csCharacterBase _character)
    {
        base.NotifySkillOver( _character ) ;
        
        SkillOver( _character ) ;
    }

    private void SkillOver( csCharacterBase _target )
    {
        if ( _target.RemoveBuffSkill( this ) == true )
        {
            _target.SubMulBuffValue( mSkillValue[ 1 ] , csHeroInfoManager.mKey_AtkDamage , true ) ;
        }
    }
}
