/*
 * Raises magic damage reduction by mSkillValue[0] on team characters by writing
 * mDamageReduceValue_Magic directly instead of going through a buff-value call. SetPassiveSkill
 * buffs the current team and registers in mGlobalSkillList, and SetGlobalEffect buffs one team
 * character. NotifySkillOver and DestroySkill subtract the same amount. Because the field changes
 * by plain arithmetic, each addition must be matched by exactly one subtraction, and the
 * AddBuffSkill and RemoveBuffSkill results gate both sides.
 */
using System.Collections.Generic;

public class cssk_110 : csPassiveSkill
{
    public cssk_110() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_110";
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
                // Example: a reduction of 10 with a value of 15 becomes 25.
                mCharacter.mDamageReduceValue_Magic += mSkillValue[0];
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
                mCharacter.mDamageReduceValue_Magic -= mSkillValue[0];
            }
        }

        csPlayGameController.GetInstance().mGlobalSkillList.Remove(this);
    }

    public override void SetGlobalEffect(csCharacterBase _character)
    {
        base.SetGlobalEffect(_character);

        if (_character.mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM)
        {
            if (_character.AddBuffSkill(this, 0.0f))
            {
                _character.mDamageReduceValue_Magic += mSkillValue[0];
            }
        }
    }

    public override void NotifySkillOver(csCharacterBase _character)
    {
        base.NotifySkillOver(_character);

        if (_character.RemoveBuffSkill(this))
        {
            _character.mDamageReduceValue_Magic -= mSkillValue[0];
        }
    }
}
