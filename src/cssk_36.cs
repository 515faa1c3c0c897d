/*
 * When set, adds mSkillValue[0] as a multiplicative critical value buff to each character in
 * container 1 and registers itself in the global skill list. SetGlobalEffect buffs a single
 * character only when it has team identity. NotifySkillOver removes the buff from one character.
 * DestroySkill unregisters and removes the buff from container 1.
 */
using System.Collections.Generic;
using UnityEngine;


public class cssk_36 : csPassiveSkill
{
    public cssk_36()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_36" ;
        mSkillValueCount = 1 ;
    }


    public override List< string > GetEffectImageType()
    {
        List< string > _result_list = new List< string >() ;

        _result_list.Add( "Icon_CriticalValue_UP" ) ;

        return _result_list ;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill() ;

        // The skill joins the global list before the characters already present are buffed.
        csPlayGameController.GetInstance().mGlobalSkillList.Add( this ) ;
        
        // 현재 존재하는 영웅에 대한 처리
        {
            List< csCharacterBase > _characterList = csCharacterContainer.GetInstance().GetCharacterContainer( 1 ) ;

            foreach( csCharacterBase _traverseCharacter in _characterList )
            {
                // The multiplier is added only where AddBuffSkill succeeds, and the subtraction in
                // DestroySkill only where RemoveBuffSkill succeeds.
                if( _traverseCharacter.AddBuffSkill( this , 0f ) == true )
                {
                    _traverseCharacter.AddMulBuffValue( mSkillValue[ 0 ] , csHeroInfoManager.mKey_CriticalValue , false ) ;
                }
            }
        }
    }
    
    public override void DestroySkill()
    {
        base.DestroySkill() ;

        csPlayGameController.GetInstance().mGlobalSkillList.Remove( this );

        // 현재 존재하는 영웅에 대한 처리
        {
            List< csCharacterBase > _characterList = csCharacterContainer.GetInstance().GetCharacterContainer( 1 ) ;

            foreach( csCharacterBase _traverseCharacter in _characterList )
            {
                if ( _traverseCharacter.RemoveBuffSkill( this ) == true )
                {
                    _traverseCharacter.SubMulBuffValue( mSkillValue[ 0 ] , csHeroInfoManager.mKey_CriticalValue , false ) ;
                }
            }
        }
    }

    public override void SetGlobalEffect( csCharacterBase _character )
    {
        base.SetGlobalEffect( _character ) ;

        // 영웅만 처리
        if( _character.mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM )
        {
            if( _character.AddBuffSkill( this , 0f ) == true )
            {
                _character.AddMulBuffValue( mSkillValue[ 0 ] , csHeroInfoManager.mKey_CriticalValue , false ) ;
            }
        }
    }


    public override void NotifySkillOver( csCharacterBase _character )
    {
        base.NotifySkillOver( _character ) ;
        
        // No identity check is made here; any character whose registration is removed loses the
        // multiplier.
        if( _character.RemoveBuffSkill( this ) == true )
        {
            _character.SubMulBuffValue( mSkillValue[ 0 ] , csHeroInfoManager.mKey_CriticalValue , false ) ;
        }
    }
}
