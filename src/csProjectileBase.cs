/*
 * Base for pooled projectiles. Shoot records the target and shooter, each subclass runs its own
 * flight, and SetTargetCondition applies on-hit status effects from single-letter codes.
 */
using System.Collections.Generic;
using UnityEngine;

public class csProjectileBase : csPoolObject
{
	public float mSpeed;

	protected csCharacterBase mTarget;

	protected csCharacterBase mShooter;

	private void Awake()
	{
		// Caches the transform in mTransform, which subclasses use for every move.
		mTransform = base.transform;
	}

	private void OnDisable()
	{
		// Deactivation, as csPoolContainer.ReturnObject does, ends any running flight coroutine.
		StopAllCoroutines();
	}

	public void SetTargetCondition(csCharacterBase _target, List<string> _conditionStringList)
	{
		if ((bool)_target && _target.mIsAlive && _conditionStringList != null)
		{
			// An "Immune" entry blocks every condition: a zero immune text is shown and nothing is
			// applied.
			if (_target.GetImmunList().Contains("Immune"))
			{
				_target.mPlayGameController.mIngameUIController.ShowDamageText(mTransform.position, 0, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_IMMUNE);
				return;
			}
			foreach (string item in _conditionStringList)
			{
				if (item == null)
				{
					continue;
				}
				switch (item)
				{
				case "B":
					_target.SetBleedingDamage();
					break;
				case "P":
					_target.SetPoisonDamage();
					break;
				case "T":
				{
					_target.SetSlow();
					if ((bool)mShooter && mShooter.mIsAlive)
					{
						csTeamPatternControl_Default teamPattern = mShooter.GetComponent<csTeamPatternControl_Default>();
						if (teamPattern)
						{
							teamPattern.SendMessageToPassiveSkill("Slow", _target);
						}
					}
					break;
				}
				case "S":
					_target.Stun();
					break;
				case "N":
				{
					// Knockback pushes along x only. After normalizing, the vector is (1,0,0) or
					// (-1,0,0) pointing away from the shooter, or zero when both share the same x.
					Vector3 vector = Vector3.zero;
					vector.x = _target.mTransform.position.x - mShooter.mTransform.position.x;
					vector.Normalize();
					csMonsterPatternControl_Default component = _target.GetComponent<csMonsterPatternControl_Default>();
					if ((bool)component)
					{
						component.KnockBack(vector);
					}
					break;
				}
				}
				// Every non-null code, matched or not, is also forwarded to the shooter's passive
				// skills. This line and the knockback case rely on Shoot having set mShooter.
				if ((bool)mShooter.GetComponent<csTeamPatternControl_Default>())
				{
					mShooter.GetComponent<csTeamPatternControl_Default>().SendMessageToPassiveSkill(item, _target);
				}
			}
		}
	}

	/// <summary>
	/// Only stores the target and shooter. Subclasses call it first, then start their flight.
	/// </summary>
	public virtual void Shoot(Vector3 _shootPosition, csCharacterBase _target, float _damage, float _criticalPercent, float _criticalValue, float _pierceValue, float _fieldPierceValue, float _equipDamage, float _damageMulAddValue, string _AttackType, csCharacterBase _shooter, string _hitEffectString, List<string> _conditionStringList)
	{
		mTarget = _target;
		mShooter = _shooter;
	}
}
