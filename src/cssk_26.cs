/*
 * Holds one skill value and returns it through GetValue; no buff is registered here.
 */
using UnityEngine;

public class cssk_26 : csPassiveSkill {
    public cssk_26()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_26";
        mSkillValueCount = 1;
    }

    public float GetValue()
    {
        return mSkillValue[0];
    }
}
