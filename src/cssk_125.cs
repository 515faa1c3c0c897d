/// <summary>
/// Holds a single value and exposes it unchanged through GetValue.
/// </summary>
public class cssk_125 : csPassiveSkill
{
    public cssk_125() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_125";
        mSkillValueCount = 1;
    }

    public float GetValue()
    {
        return mSkillValue[0];
    }
}
