/*
 * Adds mSkillValue[0] to the critical percent of team characters through the additive buff call,
 * shown with the critical percent icon. SetPassiveSkill buffs the current team and registers in
 * mGlobalSkillList, and SetGlobalEffect buffs one character if it is on the team. NotifySkillOver
 * and DestroySkill subtract the value wherever RemoveBuffSkill succeeds, and DestroySkill also
 * leaves the global list.
 */
using System.Collections.Generic;

public class cssk_11 : csPassiveSkill
{
    public cssk_11() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_11";
        mSkillValueCount = 1;
    }

    public override List<string> GetEffectImageType()
    {
        List<string> mReturnValue = new List<string>();
        mReturnValue.Add("Icon_CriticalPercent_UP");

        return mReturnValue;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        List<csCharacterBase> mTeamCharacterList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM);

        foreach (csCharacterBase mCharacter in mTeamCharacterList)
        {
            if (mCharacter.AddBuffSkill(this, 0.0f))
            {
                // Uses the additive buff call rather than the multiplier calls used by the attack
                // skills; SubAddBuffValue with the same value is its matching undo.
                mCharacter.AddAddBuffValue(mSkillValue[0], csHeroInfoManager.mKey_CriticalPercent, true);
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
                mCharacter.SubAddBuffValue(mSkillValue[0], csHeroInfoManager.mKey_CriticalPercent, true);
            }
        }

        csPlayGameController.GetInstance().mGlobalSkillList.Remove(this);
    }

    public override void SetGlobalEffect(csCharacterBase _character)
    {
        base.SetGlobalEffect(_character);

        // Only team characters qualify; enemies passed here are left untouched.
        if (_character.mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM)
        {
            if (_character.AddBuffSkill(this, 0.0f))
            {
                _character.AddAddBuffValue(mSkillValue[0], csHeroInfoManager.mKey_CriticalPercent, true);
            }
        }
    }

    public override void NotifySkillOver(csCharacterBase _character)
    {
        base.NotifySkillOver(_character);

        // There is no identity test here; removal relies on RemoveBuffSkill reporting that this
        // skill's buff was held.
        if (_character.RemoveBuffSkill(this))
        {
            _character.SubAddBuffValue(mSkillValue[0], csHeroInfoManager.mKey_CriticalPercent, true);
        }
    }
}
