using UnityEngine;

/// <summary>
/// A healer's "attack": heals the found ally by attack damage, raised by the heal bonus (and by the
/// critical value on a critical).
/// </summary>
public class csHeallingAttack : csAttackPatternBase
{
	public override void Attack(bool _isCritical, float _damageRate = 1f)
	{
		csCharacterBase target = mFindTargetPattern.mTarget;
		if (!target || !target.mIsAlive)
		{
			return;
		}
		float heal = GetValue(csHeroInfoManager.mKey_AtkDamage) * _damageRate * (100f + GetValue(csHeroInfoManager.mKey_HealAddAmount)) * 0.01f;
		if (_isCritical)
		{
			heal *= GetValue(csHeroInfoManager.mKey_CriticalValue) * 0.01f;
		}
		target.Heal(heal, "FX_Heal");
	}
}
