/*
 * Holds one skill value and returns it through GetValue; no buff is registered here.
 */
using UnityEngine;

public class cssk_38 : csPassiveSkill
{
    public cssk_38()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_38";
        mSkillValueCount = 1;
    }

    public float GetValue()
    {
        return mSkillValue[0];
    }
}
