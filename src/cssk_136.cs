/*
 * On a normal or critical normal attack, makes a living target bleed with a chance of
 * mSkillValue[0] percent.
 */
using UnityEngine;

public class cssk_136 : csPassiveSkill
{
    public cssk_136()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_136";
        mSkillValueCount = 1;
    }

    public override void Listener( string _tag , csCharacterBase _target)
    {
        base.Listener(_tag, _target);

        if (_tag == "NormalAttack" || _tag == "NormalAttack_Cri")
        {
            // The integer Random.Range(0,100) returns 0 to 99, so a value of 30 triggers on 30 of
            // the 100 outcomes.
            if (_target && _target.mIsAlive && Random.Range(0,100) < mSkillValue[0])
            {
                _target.SetBleedingDamage();
            }
        }
    }
}
