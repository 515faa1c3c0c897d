/*
 * Holds two skill values that callers read by index through GetValue.
 */
using UnityEngine;

public class cssk_43 : csPassiveSkill
{
    public cssk_43()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_43";
        mSkillValueCount = 2;
    }

    public float GetValue(int _index)
    {
        // Expects an index of 0 or 1, matching the two values loaded.
        return mSkillValue[_index];
    }
}
