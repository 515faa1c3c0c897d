using UnityEngine;

/// <summary>
/// Direct hit on the found target at the attack event (guns, summoned monsters).
/// </summary>
public class csNormalAttack : csAttackPatternBase
{
	public override void Attack(bool _isCritical, float _damageRate = 1f)
	{
		csCharacterBase target = mFindTargetPattern.mTarget;
		if (target && target.mIsAlive)
		{
			HitTarget(target, _isCritical, _damageRate);
		}
	}
}
