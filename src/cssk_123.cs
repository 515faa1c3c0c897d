/// <summary>
/// Holds one value and returns it unchanged through GetValue.
/// </summary>
public class cssk_123 : csPassiveSkill
{
    public cssk_123() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_123";
        mSkillValueCount = 1;
    }

    public float GetValue()
    {
        return mSkillValue[0];
    }
}
