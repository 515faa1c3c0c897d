/*
 * Holds one skill value and returns it through GetValue; no buff is registered here.
 */
using UnityEngine;

public class cssk_34 : csPassiveSkill
{
    public cssk_34()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_34";
        mSkillValueCount = 1;
    }

    public float GetValue()
    {
        return mSkillValue[0];
    }
}
