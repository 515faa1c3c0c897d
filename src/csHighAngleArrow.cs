/*
 * Flies an arrow along an arc toward a target, re-aiming at the target every frame, then deals one
 * hit and returns itself to its pool. Shoot stores the target and shooter through the base class
 * and starts the flight coroutine. The coroutine moves and tilts the arrow each frame until
 * elapsed time reaches the time needed to cover the current distance. It then applies damage and
 * notifies the shooter's passive skills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csHighAngleArrow : csProjectileBase
{
	public SpriteRenderer mArrowSpriteRenderer;

	/// <summary>
	/// Launch angle in degrees. Its cosine sets the horizontal share of mSpeed and its sine sets
	/// the starting vertical rate.
	/// </summary>
	public float mShootAngle = 315f;

	public override void Shoot(Vector3 _shootPosition, csCharacterBase _target, float _damage, float _criticalPercent, float _criticalValue, float _pierceValue, float _fieldPierceValue, float _equipDamage, float _damageMulAddValue, string _attackType, csCharacterBase _shooter, string _hitEffectString, List<string> _conditionStringList)
	{
		base.Shoot(_shootPosition, _target, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _hitEffectString, _conditionStringList);
		StartCoroutine(ArrowLoop_HighAngle(_shootPosition, _target, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _hitEffectString, _conditionStringList));
	}

	private IEnumerator ArrowLoop_HighAngle(Vector3 _shootPosition, csCharacterBase _target, float _damage, float _criticalPercent, float _criticalValue, float _pierceValue, float _fieldPierceValue, float _equipDamage, float _damageMulAddValue, string _attackType, csCharacterBase _shooter, string _hitEffectString, List<string> _conditionStringList)
	{
		Vector3 destPos = _target.mTransform.position;
		destPos.z = 0f;
		_shootPosition.z = 0f;
		Vector3 deltaPos = Vector3.zero;
		Vector3 horizontalDir = Vector3.Normalize(destPos - _shootPosition);
		// The arrow starts 0.3 units along the line toward the target rather than at the exact
		// muzzle point.
		_shootPosition += horizontalDir * 0.3f;
		mTransform.position = _shootPosition;
		// Pool containers stamp each handed-out object with a fresh mID. A later mismatch means
		// the target was returned and reused, so tracking and damage stop following it.
		int targetID = _target.mID;
		float isReverse = ((!(destPos.x < _shootPosition.x)) ? 0 : 1);
		float time = 0f;
		// The arrow is shown at its start point for one frame before it moves.
		yield return null;
		while (true)
		{
			time += csTimeManager.deltaTime;
			if (_target.mID == targetID)
			{
				destPos = _target.mTransform.position;
				destPos.z = 0f;
			}
			horizontalDir = Vector3.Normalize(destPos - _shootPosition);
			float horizontalSpeed = mSpeed * Mathf.Cos((float)Math.PI / 180f * (0f - mShootAngle));
			deltaPos = horizontalDir * time * horizontalSpeed;
			// leadTime is recomputed every frame from the moving target, so horizontal progress
			// reaches the current distance exactly at leadTime. The vertical term is zero at time
			// 0. Because acc*leadTime²/2 equals mSpeed*sin(-angle)*leadTime, it is zero again at
			// leadTime, so the arc ends at the target's height. With the default 315°, cos(-315°)
			// and sin(-315°) are both about 0.707.
			float leadTime = Vector3.Distance(destPos, _shootPosition) / horizontalSpeed;
			float acc = 2f * mSpeed * Mathf.Sin((float)Math.PI / 180f * (0f - mShootAngle)) / leadTime;
			deltaPos.y += mSpeed * Mathf.Sin((float)Math.PI / 180f * mShootAngle) * time + acc * (time * time / 2f);
			mTransform.position = _shootPosition + deltaPos;
			float angle = Vector2.Angle(new Vector2(1f, 0f), new Vector2(horizontalDir.x, horizontalDir.y));
			if (horizontalDir.y < 0f)
			{
				angle = 360f - angle;
			}
			Vector3 rot = Vector3.zero;
			// The tilt sweeps linearly from mShootAngle at launch to -mShootAngle at leadTime, so
			// with 315 it goes from 315 down to -315.
			float zValue = mShootAngle - (mShootAngle + mShootAngle) * time / leadTime;
			rot.z = zValue;
			rot.y = isReverse * 180f;
			mTransform.localRotation = Quaternion.Euler(rot);
			if (time >= leadTime)
			{
				break;
			}
			yield return null;
		}
		// If the target was recycled or died during flight, no damage is dealt, but the arrow is
		// still returned below.
		if (_target.mID == targetID && _target.mIsAlive)
		{
			// Random.Range with int arguments yields 0 to 99, so a _criticalPercent of 25 makes 25
			// of the 100 outcomes critical.
			bool isCritical = (float)UnityEngine.Random.Range(0, 100) < _criticalPercent;
			// The resist used depends on the attack type: armour for "AD", magic resist for "AP",
			// and none for any other type.
			float initValue = csMathManager.GetHeroDamage(isCritical, _damage, _target.GetDef(), (!(_attackType == "AD")) ? ((_attackType == "AP") ? _target.GetResist_Magic() : 0f) : _target.GetResist_Armo(), csPlayGameController.GetInstance().mStageController.GetFieldResist(_attackType), _pierceValue, _fieldPierceValue, _criticalValue, _damageMulAddValue);
			csStaticValue.DAMAGEFONTTYPE fontType = (isCritical ? csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_CRITICAL : csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_NORMAL);
			_target.Hit(initValue, _attackType, _shooter, fontType, true, true, (!_shooter) ? 0f : _shooter.GetValue("NormalAttackBloodsuckingValue"));
			csTeamPatternControl_Default patternControl = ((!_shooter) ? null : _shooter.GetComponent<csTeamPatternControl_Default>());
			if ((bool)patternControl)
			{
				patternControl.SendMessageToPassiveSkill(isCritical ? "NormalAttack_Cri" : "NormalAttack", _target);
			}
		}
		ReturnObject();
	}
}
