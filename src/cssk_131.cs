/// <summary>
/// On a "Slow" event, records this skill as a buff on the target, passing mSkillValue[0] as
/// AddBuffSkill's second argument where other skills pass 0. If that succeeds, it lowers the
/// target's defense multiplier by mSkillValue[1], and NotifySkillOver adds the same amount back
/// once RemoveBuffSkill succeeds.
/// </summary>
public class cssk_131 : csPassiveSkill
{
    public cssk_131() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_131";
        mSkillValueCount = 2;
    }

    public override void NotifySkillOver(csCharacterBase _character)
    {
        base.NotifySkillOver(_character);

        if (_character.RemoveBuffSkill(this))
        {
            _character.AddMulBuffValue(mSkillValue[1], csHeroInfoManager.mKey_Def, true);
        }
    }

    public override void Listener(string _tag, csCharacterBase _target)
    {
        base.Listener(_tag, _target);

        if (_tag == "Slow")
        {
            if(_target.AddBuffSkill(this, mSkillValue[0]))
            {
                _target.SubMulBuffValue(mSkillValue[1], csHeroInfoManager.mKey_Def, true);
            }
        }
    }
}
