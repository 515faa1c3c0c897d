using UnityEngine;

/// <summary>
/// A skill the hero uses: by chance on attacks and moves (Sk_Per plus the hero's skill chance
/// bonus), or by the player ("Battle" skills, the skill button) while it is active. The skill's
/// own class does what it does in ActiveSkill.
/// </summary>
public abstract class csActiveSkillBase : csSkillBase
{
	public bool mIsActive = true;

	public abstract void ActiveSkill(csCharacterBase _target);

	public bool IsSkillActive()
	{
		float percent = mSkillPercent + mUseCharacter.mCharacter.GetValue(csHeroInfoManager.mKey_SkillActivePercentBuffValue);
		return UnityEngine.Random.Range(0f, 100f) < percent;
	}

	public bool IsAbleSkillActive()
	{
		return mIsActive && mUseCharacter && mUseCharacter.mCharacter.mIsAlive && !mUseCharacter.mCharacter.GetCondition("S");
	}

	public override void Listener(string _tag, string _value)
	{
		base.Listener(_tag, _value);
		if (_tag == "Action" && _value == "Die")
		{
			mIsActive = false;
		}
	}
}
