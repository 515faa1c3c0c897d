/*
 * Lowers physical and magic damage reduction by mSkillValue[0] on flying enemies. SetPassiveSkill
 * sweeps the enemy container and registers the skill in mGlobalSkillList. SetGlobalEffect handles
 * one character with the same tests. NotifySkillOver and DestroySkill add the value back, and
 * DestroySkill also leaves the global list. A character qualifies only when it has a
 * csMonsterPatternControl_Default whose mIsFlying is true, and each change is made only when
 * AddBuffSkill or RemoveBuffSkill returns true.
 */
using System.Collections.Generic;

public class cssk_103 : csPassiveSkill
{
    public cssk_103() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_103";
        mSkillValueCount = 1;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        List<csCharacterBase> mMonsterCharacterList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
        foreach (csCharacterBase mCharacter in mMonsterCharacterList)
        {
            csMonsterPatternControl_Default mMonster = mCharacter.GetComponent<csMonsterPatternControl_Default>();
            // Characters without the monster component fail this test and are left unchanged.
            if (mMonster)
            {
                if (mMonster.mIsFlying)
                {
                    if (mCharacter.AddBuffSkill(this, 0.0f))
                    {
                        // Subtracting lowers the target's reduction; for example, 30 with a value
                        // of 10 becomes 20, and both damage kinds move by the same amount.
                        mCharacter.mDamageReduceValue_Physical -= mSkillValue[0];
                        mCharacter.mDamageReduceValue_Magic -= mSkillValue[0];
                    }
                }
            }
        }

        csPlayGameController.GetInstance().mGlobalSkillList.Add(this);
    }

    public override void DestroySkill()
    {
        base.DestroySkill();

        List<csCharacterBase> mMonsterCharacterList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
        foreach (csCharacterBase mCharacter in mMonsterCharacterList)
        {
            csMonsterPatternControl_Default mMonster = mCharacter.GetComponent<csMonsterPatternControl_Default>();
            if (mMonster)
            {
                if (mMonster.mIsFlying)
                {
                    // The flying test is repeated on removal, and only monsters that pass it are
                    // checked for the buff.
                    if (mCharacter.RemoveBuffSkill(this))
                    {
                        mCharacter.mDamageReduceValue_Physical += mSkillValue[0];
                        mCharacter.mDamageReduceValue_Magic += mSkillValue[0];
                    }
                }
            }
        }

        // Leaving the global list pairs with the Add at the end of SetPassiveSkill.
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
                if (_character.AddBuffSkill(this, 0.0f))
                {
                    _character.mDamageReduceValue_Physical -= mSkillValue[0];
                    _character.mDamageReduceValue_Magic -= mSkillValue[0];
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
                // The restore mirrors SetGlobalEffect's subtraction exactly, so a monster that is
                // buffed and then released returns to its previous reduction values.
                if (_character.RemoveBuffSkill(this))
                {
                    _character.mDamageReduceValue_Physical += mSkillValue[0];
                    _character.mDamageReduceValue_Magic += mSkillValue[0];
                }
            }
        }
    }
}
