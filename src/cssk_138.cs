/*
 * While the skill is set, adds mSkillValue[0] as a multiplicative buff on the critical value key
 * for every current team character. It also registers in the global skill list, so SetGlobalEffect
 * can apply the same buff to a single character. DestroySkill takes the buff off team characters
 * and unregisters.
 */
using UnityEngine;

public class cssk_138 : csPassiveSkill
{
    public cssk_138()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_138";
        mSkillValueCount = 1;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        csCharacterContainer _manager = csCharacterContainer.GetInstance();

        foreach (csCharacterBase _traverseCharacter in _manager.GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM))
        {
            // Only characters for which AddBuffSkill succeeds get the multiplier, and
            // SubMulBuffValue runs only where RemoveBuffSkill succeeds.
            if (_traverseCharacter.AddBuffSkill(this, 0f))
            {
                _traverseCharacter.AddMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_CriticalValue, true);
            }
        }

        csPlayGameController.GetInstance().mGlobalSkillList.Add(this);
    }

    public override void SetGlobalEffect(csCharacterBase _character)
    {
        base.SetGlobalEffect(_character);

        // Unlike SetPassiveSkill, this makes no identity check on the character.
        if (_character.AddBuffSkill(this, 0f))
        {
            _character.AddMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_CriticalValue, true);
        }
    }

    public override void DestroySkill()
    {
        base.DestroySkill();

        csCharacterContainer _manager = csCharacterContainer.GetInstance();

        foreach (csCharacterBase _traverseCharacter in _manager.GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM))
        {
            if (_traverseCharacter.RemoveBuffSkill(this))
            {
                _traverseCharacter.SubMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_CriticalValue, true);
            }
        }

        csPlayGameController.GetInstance().mGlobalSkillList.Remove(this);
    }
}
