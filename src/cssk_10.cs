/*
 * Counts the holder's normal and critical normal attacks and toggles a temporary +200 critical
 * percent. With mSkillValue[0] at 3, the second attack brings mCount to 2 and adds the bonus. The
 * third attack reaches 3, removes the bonus and resets mCount to 0.
 */
using UnityEngine;

public class cssk_10 : csPassiveSkill
{
    private int mCount;

    public cssk_10() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_10";
        mSkillValueCount = 1;
    }

    public override void Listener(string _tag, csCharacterBase _target)
    {
        base.Listener(_tag, _target);

        if ((_tag == "NormalAttack") || (_tag == "NormalAttack_Cri"))
        {
            this.mCount++;
            if (this.mCount >= this.mSkillValue[0])
            {
                this.mUseCharacter.mCharacter.SubAddBuffValue(200.0f, csHeroInfoManager.mKey_CriticalPercent, true);
                this.mCount = 0;
            }
            else if (this.mCount >= this.mSkillValue[0] - 1)
            {
                this.mUseCharacter.mCharacter.AddAddBuffValue(200.0f, csHeroInfoManager.mKey_CriticalPercent, true);
            }
        }
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        // The count starts over each time the passive is set.
        this.mCount = 0;
    }
}
