/*
 * Gives each skill action a chance of mSkillValue[0] percent to trigger the holder's skill once
 * more through ActiveSkill(null).
 */
using UnityEngine;

public class cssk_130 : csPassiveSkill
{
    public cssk_130() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_130";
        mSkillValueCount = 1;
    }

    public override void Listener(string _tag, csCharacterBase _target)
    {
        base.Listener(_tag, _target);

        if ((_tag == "SkillAction")
            && (UnityEngine.Random.Range(0.0f, 100.0f) < mSkillValue[0]))
        {
            this.mUseCharacter.ActiveSkill(null);
        }
    }
}
