/*
 * Adds mSkillValue[0] to the additive magic damage stat of team characters while the skill is
 * active. SetPassiveSkill covers the team present when it runs and registers the skill in
 * mGlobalSkillList. SetGlobalEffect accepts a single character only if its identity is team.
 * DestroySkill and NotifySkillOver subtract the same amount. The AddBuffSkill and RemoveBuffSkill
 * results gate each change, so a bonus is taken away only where it was recorded.
 */
using System.Collections.Generic;

public class cssk_106 : csPassiveSkill
{
    public cssk_106() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_106";
        mSkillValueCount = 1;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        List<csCharacterBase> mTeamCharacterList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM);
        foreach (csCharacterBase mCharacter in mTeamCharacterList)
        {
            if (mCharacter.AddBuffSkill(this, 0.0f))
            {
                mCharacter.AddAddBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AddDamage_Magic, true);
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
            if (mCharacter.RemoveBuffSkill(this))
            {
                mCharacter.SubAddBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AddDamage_Magic, true);
            }
        }

        // Removed from the global list after the team loop, reversing the Add in SetPassiveSkill.
        csPlayGameController.GetInstance().mGlobalSkillList.Remove(this);
    }

    public override void SetGlobalEffect(csCharacterBase _character)
    {
        base.SetGlobalEffect(_character);

        // Enemies and other identities passed here are ignored.
        if (_character.mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM)
        {
            if (_character.AddBuffSkill(this, 0.0f))
            {
                _character.AddAddBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AddDamage_Magic, true);
            }
        }
    }

    public override void NotifySkillOver(csCharacterBase _character)
    {
        base.NotifySkillOver(_character);

        if (_character.RemoveBuffSkill(this))
        {
            _character.SubAddBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AddDamage_Magic, true);
        }
    }
}
