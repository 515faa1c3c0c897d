/// <summary>
/// Holds two values; GetValue returns the one at the given index.
/// </summary>
public class cssk_126 : csPassiveSkill
{
    public cssk_126() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_126";
        mSkillValueCount = 2;
    }

    public float GetValue(int _index)
    {
        return mSkillValue[_index];
    }
}
