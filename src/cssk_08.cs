/*
 * Multiplies attack damage by mSkillValue[0] for team characters whose
 * csTeamPatternControl_Default reports role "A". SetPassiveSkill sweeps the current team list and
 * then adds this skill to the controller's mGlobalSkillList. SetGlobalEffect applies the same
 * filter to a single character, and NotifySkillOver and DestroySkill take the bonus back. Each
 * stat change is made only when AddBuffSkill or RemoveBuffSkill returns true, which keeps
 * additions and removals matched.
 */
using UnityEngine;
using System.Collections.Generic;

public class cssk_08 : csPassiveSkill
{
    public cssk_08() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_08";
        // One configurable value, which every method reads as mSkillValue[0].
        mSkillValueCount = 1;
    }

    public override List<string> GetEffectImageType()
    {
        List<string> mReturnValue = new List<string>();
        mReturnValue.Add("Icon_AttackDamage_Up");

        return mReturnValue;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        List<csCharacterBase> mTeamCharacterList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM);

        foreach (csCharacterBase mCharacter in mTeamCharacterList)
        {
            csTeamPatternControl_Default mTeam = mCharacter.GetComponent<csTeamPatternControl_Default>();
            // Characters without the team component fail the null test and are skipped before
            // their role is read.
            if (mTeam && mTeam.GetCharacterRole() == "A")
            {
                if (mCharacter.AddBuffSkill(this, 0.0f))
                {
                    mCharacter.AddMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkDamage, true);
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
            // The role filter is not repeated here; the subtraction depends only on
            // RemoveBuffSkill succeeding for this skill.
            if (mCharacter.RemoveBuffSkill(this))
            {
                mCharacter.SubMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkDamage, true);
            }
        }
    }

    public override void SetGlobalEffect(csCharacterBase _character)
    {
        base.SetGlobalEffect(_character);

        csTeamPatternControl_Default mTeam = _character.GetComponent<csTeamPatternControl_Default>();
        if (mTeam && mTeam.GetCharacterRole() == "A")
        {
            if (_character.AddBuffSkill(this, 0.0f))
            {
                _character.AddMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkDamage, true);
            }
        }
    }

    public override void NotifySkillOver(csCharacterBase _character)
    {
        base.NotifySkillOver(_character);

        if (_character.RemoveBuffSkill(this))
        {
            _character.SubMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkDamage, true);
        }
    }
}
