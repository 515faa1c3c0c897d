/*
 * Adds mSkillValue[0] as a multiplicative attack-damage buff to team characters whose default team
 * pattern reports an "AP" attack type. SetPassiveSkill buffs the current team and registers the
 * skill in the global skill list. SetGlobalEffect applies the same filter to a single character,
 * and NotifySkillOver takes the buff back from one character. DestroySkill reverses the buff on
 * the current team and unregisters.
 */
using System.Collections.Generic;
using UnityEngine;


public class cssk_15 : csPassiveSkill
{
    public cssk_15()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_15" ;
        mSkillValueCount = 1 ;
    }


    /// <summary>
    /// Returns a new one-entry list naming the icon for this effect.
    /// </summary>
    public override List< string > GetEffectImageType()
    {
        List< string > _result_list = new List< string >() ;

        _result_list.Add( "Icon_AttackDamage_Up" ) ;

        return _result_list ;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill() ;

        foreach( csCharacterBase _character in csCharacterContainer.GetInstance().GetCharacterContainer( csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM ) )
        {
            csTeamPatternControl_Default _pattern = _character.GetComponent< csTeamPatternControl_Default >() ;

            // Characters without the pattern component or without an attack pattern are dropped by
            // these checks before the attack type is read.
            if( _pattern && _pattern.mAttackPattern && _pattern.mAttackPattern.GetAttackType() == "AP" )
            {
                // The buff is registered on the pattern's character, and the multiplier is added
                // only when that registration succeeds.
                if( _pattern.mCharacter.AddBuffSkill( this , 0f ) == true )
                {
                    _character.AddMulBuffValue( mSkillValue[ 0 ] , csHeroInfoManager.mKey_AtkDamage , true ) ;
                }
            }
        }

        csPlayGameController.GetInstance().mGlobalSkillList.Add( this ) ;
    }
    
    public override void DestroySkill()
    {
        base.DestroySkill() ;

        foreach( csCharacterBase _character in csCharacterContainer.GetInstance().GetCharacterContainer( csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM ) )
        {
            csTeamPatternControl_Default _pattern = _character.GetComponent< csTeamPatternControl_Default >() ;

            if( _pattern && _pattern.mAttackPattern && _pattern.mAttackPattern.GetAttackType() == "AP" )
            {
                // The subtraction follows a successful removal, so characters that never received
                // the buff are left unchanged.
                if ( _pattern.mCharacter.RemoveBuffSkill( this ) == true )
                {
                    _character.SubMulBuffValue( mSkillValue[ 0 ] , csHeroInfoManager.mKey_AtkDamage , true ) ;
                }
            }
        }

        csPlayGameController.GetInstance().mGlobalSkillList.Remove( this );
    }


    public override void SetGlobalEffect( csCharacterBase _character )
    {
        base.SetGlobalEffect( _character ) ;

        csTeamPatternControl_Default _pattern = _character.GetComponent< csTeamPatternControl_Default >() ;

        if( _pattern && _pattern.mAttackPattern && _pattern.mAttackPattern.GetAttackType() == "AP" )
        {
            if( _pattern.mCharacter.AddBuffSkill( this , 0f ) == true )
            {
                _character.AddMulBuffValue( mSkillValue[ 0 ] , csHeroInfoManager.mKey_AtkDamage , true ) ;
            }
        }
    }


    public override void NotifySkillOver( csCharacterBase _character )
    {
        base.NotifySkillOver( _character ) ;

        csTeamPatternControl_Default _pattern = _character.GetComponent< csTeamPatternControl_Default >() ;

        if( _pattern && _pattern.mAttackPattern && _pattern.mAttackPattern.GetAttackType() == "AP" )
        {
            // Uses the same filter as SetGlobalEffect, so only a character that could have
            // received the buff is examined.
            if ( _pattern.mCharacter.RemoveBuffSkill( this ) == true )
            {
                _character.SubMulBuffValue( mSkillValue[ 0 ] , csHeroInfoManager.mKey_AtkDamage , true ) ;
            }
        }
    }
}
