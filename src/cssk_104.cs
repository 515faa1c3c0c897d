/*
 * Raises an attack damage multiplier by mSkillValue[0], applied to the component's mAttackPattern
 * rather than to the character itself. SetPassiveSkill buffs each team character that has a
 * csTeamPatternControl_Default and registers the skill in mGlobalSkillList. SetGlobalEffect and
 * NotifySkillOver act only on characters with a csMonsterPatternControl_Default whose mIsFlying is
 * true. DestroySkill walks the team container and undoes the bonus through whichever of the two
 * components each character has, with each undo gated by RemoveBuffSkill.
 */
using System.Collections.Generic;

public class cssk_104 : csPassiveSkill
{
    public cssk_104() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_104";
        mSkillValueCount = 1;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        List<csCharacterBase> mTeamCharacterList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM);
        foreach (csCharacterBase mCharacter in mTeamCharacterList)
        {
            csTeamPatternControl_Default mTeam = mCharacter.GetComponent<csTeamPatternControl_Default>();
            // Team characters without the component receive neither the buff registration nor the
            // multiplier.
            if (mTeam)
            {
                if (mCharacter.AddBuffSkill(this, 0.0f))
                {
                    // The multiplier goes on the component's attack pattern object, so removal
                    // must target that same object.
                    mTeam.mAttackPattern.AddMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkDamage, true);
                }
            }
        }

        csPlayGameController.GetInstance().mGlobalSkillList.Add(this);
    }

    public override void DestroySkill()
    {
        base.DestroySkill();

        List<csCharacterBase> mTeamCharacterList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM);
        foreach (csCharacterBase mCharacter in mTeamCharacterList)
        {
            csTeamPatternControl_Default mTeam = mCharacter.GetComponent<csTeamPatternControl_Default>();
            if (mTeam)
            {
                if (mCharacter.RemoveBuffSkill(this))
                {
                    mTeam.mAttackPattern.SubMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkDamage, true);
                }
            }
            // Flying monsters are undone through their own attack pattern, matching what
            // SetGlobalEffect added.
            csMonsterPatternControl_Default mMonster = mCharacter.GetComponent<csMonsterPatternControl_Default>();
            if (mMonster)
            {
                if (mMonster.mIsFlying)
                {
                    if (mCharacter.RemoveBuffSkill(this))
                    {
                        mMonster.mAttackPattern.SubMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkDamage, true);
                    }
                }
            }
        }

        csPlayGameController.GetInstance().mGlobalSkillList.Remove(this);
    }

    public override void SetGlobalEffect(csCharacterBase _character)
    {
        base.SetGlobalEffect(_character);

        csMonsterPatternControl_Default mMonster = _character.GetComponent<csMonsterPatternControl_Default>();
        if (mMonster)
        {
            if (mMonster.mIsFlying)
            {
                // Monsters that are not flying, or that lack the component, pass through
                // unchanged.
                if (_character.AddBuffSkill(this, 0.0f))
                {
                    mMonster.mAttackPattern.AddMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkDamage, true);
                }
            }
        }
    }

    public override void NotifySkillOver(csCharacterBase _character)
    {
        base.NotifySkillOver(_character);

        csMonsterPatternControl_Default mMonster = _character.GetComponent<csMonsterPatternControl_Default>();
        if (mMonster)
        {
            if (mMonster.mIsFlying)
            {
                // The multiplier is restored only when this skill's buff entry was present, which
                // keeps it balanced.
                if (_character.RemoveBuffSkill(this))
                {
                    mMonster.mAttackPattern.SubMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkDamage, true);
                }
            }
        }
    }
}
