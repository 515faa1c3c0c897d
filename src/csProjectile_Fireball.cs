/*
 * Flies a fireball in a straight line at the middle of a target's body, then explodes. The
 * explosion damages every living character on the target's side within range and applies status
 * conditions. ShootFireball stores the explosion range and starts FireballLoop. FireballLoop moves
 * the fireball, plays the explosion, deals damage per character, notifies the shooter's passive
 * skills and returns the fireball to its pool.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class csProjectile_Fireball : csProjectileBase
{
	/// <summary>
	/// Explosion radius, overwritten by each ShootFireball call.
	/// </summary>
	public float mAttackRange;

	public csEffectBase mFireballEffect;

	public void ShootFireball(Vector3 _shootPosition, csCharacterBase _target, float _damage, float _criticalPercent, float _criticalValue, float _pierceValue, float _fieldPierceValue, float _equipDamage, float _damageMulAddValue, string _attackType, csCharacterBase _shooter, float _explosionRange, float _explisionDamage, string _hitEffectString, List<string> _conditionStringList)
	{
		base.Shoot(_shootPosition, _target, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _hitEffectString, _conditionStringList);
		mAttackRange = _explosionRange;
		StartCoroutine(FireballLoop(_shootPosition, _target, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _explosionRange, _explisionDamage, _hitEffectString, _conditionStringList));
	}

	public IEnumerator FireballLoop(Vector3 _shootPosition, csCharacterBase _target, float _damage, float _criticalPercent, float _criticalValue, float _pierceValue, float _fieldPierceValue, float _equipDamage, float _damageMulAddValue, string _attackType, csCharacterBase _shooter, float _explosionRange, float _explisionDamage, string _hitEffectString, List<string> _conditionStringList)
	{
		_shootPosition.z = 0f;
		Vector3 position = (mTransform.position = _shootPosition);
		// The aim point is halfway between the target's HP bar anchor and its transform.
		Vector3 destPos = (_target.mHpBarPosition.position + _target.mTransform.position) * 0.5f;
		destPos.z = 0f;
		int targetID = _target.mID;
		float time = 0f;
		while (true)
		{
			time += csTimeManager.deltaTime;
			// Tracking stops once the target dies or its mID changes after being pooled again. The
			// fireball then flies to the last known point.
			if (_target.mIsAlive && targetID == _target.mID)
			{
				destPos = (_target.mHpBarPosition.position + _target.mTransform.position) * 0.5f;
				destPos.z = 0f;
			}
			Vector3 vector = Vector3.Normalize(destPos - _shootPosition);
			// Position is recomputed from the launch point each frame, so the path always runs
			// straight from there toward the current aim point.
			position = _shootPosition + vector * time * mSpeed;
			// When a step passes the aim point, the direction from the new position flips against
			// the launch direction and the flight ends. The overshooting position is never
			// applied. Unity's Vector3 inequality tolerates tiny float differences.
			if (vector != Vector3.Normalize(destPos - position))
			{
				break;
			}
			mTransform.position = position;
			yield return null;
		}
		AudioController.Play("Skill_FireBall");
		csEffectBase explosionEffect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("FX_sk_12_Explosion");
		if ((bool)explosionEffect)
		{
			explosionEffect.ShowEffect(destPos);
		}
		// Candidates are all characters that share the target's identity. Distance is measured
		// from mTarget, not from the explosion point.
		List<csCharacterBase> list = csCharacterContainer.GetInstance().mCharacterContainer[_target.mCharacterIdentity];
		for (int i = 0; i < list.Count; i++)
		{
			if (!list[i].mIsAlive || !(csMathManager.GetDistance(mTarget, list[i]) <= mAttackRange))
			{
				continue;
			}
			float damage = 0f;
			// The primary target takes _damage; everyone else in range takes _explisionDamage.
			damage = ((!(list[i] == _target)) ? _explisionDamage : _damage);
			bool isCritical = (float)UnityEngine.Random.Range(0, 100) < _criticalPercent;
			csStaticValue.DAMAGEFONTTYPE fontType = (isCritical ? csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_CRITICAL : csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_NORMAL);
			if (!list[i].Hit(csMathManager.GetHeroDamage(isCritical, damage, list[i].GetDef(), (!(_attackType == "AD")) ? ((_attackType == "AP") ? list[i].GetResist_Magic() : 0f) : list[i].GetResist_Armo(), csPlayGameController.GetInstance().mStageController.GetFieldResist(_attackType), _pierceValue, _fieldPierceValue, _criticalValue, _damageMulAddValue), _attackType, _shooter, fontType, true, true, 0f))
			{
				// Conditions are applied only when Hit returns false.
				SetTargetCondition(list[i], _conditionStringList);
			}
			csTeamPatternControl_Default component = ((!_shooter) ? null : _shooter.GetComponent<csTeamPatternControl_Default>());
			if ((bool)component)
			{
				component.SendMessageToPassiveSkill("ProjectileAttack", list[i]);
			}
		}
		ReturnObject();
	}
}
