/*
 * Launches a lobbed shot at a target, then blasts every living enemy on the 3x3 block of tiles
 * around its landing tile. Shoot runs the base setup and starts ArrowLoop_HighAngle. That
 * coroutine moves the projectile each frame until its flight time runs out, then calls Hit and
 * ReturnObject. Hit finds the landing tile with GetPositionTile at the shooter's launch height,
 * collects the enemies into the shared mTargetList and damages each one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csProjectile_sk_119 : csProjectileBase
{
	/// <summary>
	/// Reused by every Hit call and cleared first, so it holds one blast's targets, each character
	/// at most once.
	/// </summary>
	List<csCharacterBase> mTargetList = new List<csCharacterBase>();

	/// <summary>
	/// Launch angle in degrees. With 315 the ground speed is about 0.707 * mSpeed, and the arc
	/// starts with a vertical speed of about -0.707 * mSpeed.
	/// </summary>
	public float mShootAngle = 315f;

	public override void Shoot(Vector3 _shootPosition, csCharacterBase _target, float _damage, float _criticalPercent, float _criticalValue, float _pierceValue, float _fieldPierceValue, float _equipDamage, float _damageMulAddValue, string _attackType, csCharacterBase _shooter, string _hitEffectString, List<string> _conditionStringList)
	{
		base.Shoot (_shootPosition, _target, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _hitEffectString, _conditionStringList);
		StartCoroutine (ArrowLoop_HighAngle(_shootPosition, _target, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _hitEffectString, _conditionStringList));
	}

	/// <summary>
	/// The path is recomputed each frame from the fixed start point, so a moving target bends the
	/// path and changes the flight time.
	/// </summary>
	IEnumerator ArrowLoop_HighAngle(Vector3 _shootPosition, csCharacterBase _target, float _damage, float _criticalPercent, float _criticalValue, float _pierceValue, float _fieldPierceValue, float _equipDamage, float _damageMulAddValue, string _attackType, csCharacterBase _shooter, string _hitEffectString, List<string> _conditionStringList)
	{
		Vector3 destPos = _target.mTransform.position;
		destPos.z = 0f;
		_shootPosition.z = 0f;
		Vector3 deltaPos = Vector3.zero;
		Vector3 horizentalDir = Vector3.Normalize(destPos-_shootPosition);
		// The start point is pushed 0.3 units toward the target before the first frame.
		_shootPosition += horizentalDir * 0.3f;
		mTransform.position = _shootPosition;
		// The shot follows the character object only while its mID still matches this value. After
		// that it flies to the last known position.
		int targetID = _target.mID;
		float isReverse = (destPos.x < _shootPosition.x)?1f:0f;
		// Captured at launch so that Hit looks up the tile at the shooter's height at that moment.
		float shooterPositionY = mShooter.mTransform.position.y;
		float time = 0f;
		yield return null;
		while(true)
		{
			time += csTimeManager.deltaTime;

			if(_target.mID == targetID)
			{
				destPos = _target.mTransform.position;
				destPos.z = 0f;
			}
			horizentalDir = Vector3.Normalize(destPos-_shootPosition);

			// 0.0174533 converts degrees to radians.
			float horizentalSpeed = mSpeed * Mathf.Cos(0.0174533f * -mShootAngle);
			deltaPos = horizentalDir * time * horizentalSpeed;
			float leadTime = Vector3.Distance(destPos,_shootPosition) / horizentalSpeed;
			// acc makes the vertical offset v*t + acc*t*t/2 return to zero at leadTime. For
			// example, with mSpeed 10 and distance 7.07, ground speed is 7.07, leadTime is 1, v is
			// -7.07 and acc is 14.14. The offset is then -1.77 at t 0.5 and 0 at t 1, so the shot
			// lands on destPos.
			float acc = 2*mSpeed*Mathf.Sin(0.0174533f * -mShootAngle) / leadTime;
			deltaPos.y += mSpeed*Mathf.Sin(0.0174533f * mShootAngle)*time+acc*(time*time/2);
			mTransform.position = _shootPosition+deltaPos;
			
			// When time overshoots leadTime, the position set this frame lies slightly past
			// destPos.
			if(time >= leadTime)
			{
				break;
			}
			yield return null;
		}

		// ReturnObject runs after Hit either way, including when Hit returned early for lack of a
		// tile.
		Hit(mShooter, _damage, _damageMulAddValue, _attackType, _pierceValue, _fieldPierceValue, _criticalPercent, _criticalValue, _conditionStringList, shooterPositionY);

		ReturnObject();
	}

	/// <summary>
	/// Moves the point to the given y while keeping x and z, then casts a ray along +z from 1000
	/// units back. Returns the tile only if the first collider hit is tagged "MAP", otherwise null.
	/// </summary>
	public csTile GetPositionTile( float _sthooerPositionY)
	{
		csTileController controller = csPlayGameController.GetInstance().mTileController;
		RaycastHit hit;
		Vector3 pos = mTransform.position - (Vector3.up*(mTransform.position.y - _sthooerPositionY));
		Ray ray = new Ray(pos-Vector3.forward*1000f, Vector3.forward);
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			if(hit.collider.tag == "MAP")
			{
				return hit.collider.GetComponent<csTile>();
			}
		}
		
		return null;
	}

	public void Hit(csCharacterBase _shooter, float _damage, float _damageMulAddValue, string _attackType, float _pierceValue, float _fieldPierceValue, float _criticalPercent, float _criticalValue, List<string> _conditionStringList, float _sthooerPositionY)
	{
		csTile tile = GetPositionTile(_sthooerPositionY);
		// With no tile under the landing point, no sound, effect or damage happens.
		if(tile == null)
		{
			return;
		}

		AudioController.Play("Skill_BubbleBoom");

		csEffectBase effect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("Fx_sk_119_1");
		if(effect)
		{
			effect.ShowEffect(mTransform.position, 0f);
		}

		mTargetList.Clear ();

		int tileIdx = tile.GetIndex();
		// One row and one column before tileIdx in the row-major index. The loops walk rows i and
		// columns j of the 3x3 block from there.
		int tempIdx = (tileIdx-csStaticValue.TILECNT_X-1);
		List<csTile> tileContainer = csPlayGameController.GetInstance().mTileController.GetTileContainer();
		for(int i = 0; i < 3; i++)
		{
			for(int j = 0; j < 3; j++)
			{
				int curIdx = tempIdx+i*csStaticValue.TILECNT_X+j;
				if(curIdx >= 0 && curIdx < csStaticValue.TILECNT_MAX)
				{
					// Drops neighbors that wrapped into another row. If TILECNT_X were 10 and
					// tileIdx 20 (first column), i=0 j=0 gives 9, whose row 0 differs from the
					// expected row (20-10)/10 = 1, so it is skipped.
					if(curIdx/csStaticValue.TILECNT_X == (tileIdx-csStaticValue.TILECNT_X+i*csStaticValue.TILECNT_X)/csStaticValue.TILECNT_X)
					{
						foreach(csCharacterBase character in tileContainer[curIdx].GetCharacterList((int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY))
						{
							// The Unity bool check drops destroyed characters. Contains keeps a
							// character listed on several tiles from being hit twice.
							if(character && character.mIsAlive && !mTargetList.Contains(character))
							{
								mTargetList.Add(character);
							}
						}
					}
				}
			}
		}

		for(int i = 0; i < mTargetList.Count; i++)
		{
			// Range(0,100) yields an int from 0 to 99, so a _criticalPercent of 30 crits on 30 of
			// the 100 values.
			bool isCri = (UnityEngine.Random.Range(0,100) < _criticalPercent);
			// Resist comes from armor for "AD", magic for "AP" and 0 for any other type.
			// Conditions are applied only when the target's Hit returns false.
			if(!mTargetList[i].Hit(csMathManager.GetHeroDamage(isCri
						                                     , _damage
						                                     , mTargetList[i].GetDef()
						                                     , (_attackType == "AD")?mTargetList[i].GetResist_Armo():((_attackType == "AP")?mTargetList[i].GetResist_Magic():0)
						                                     , csPlayGameController.GetInstance().mStageController.GetFieldResist(_attackType)
						                                     , _pierceValue
						                                     , _fieldPierceValue
						                                     , _criticalValue
						                                     , _damageMulAddValue), _attackType, _shooter, (isCri==false)?csStaticValue.DAMAGEFONTTYPE.NORMAL:csStaticValue.DAMAGEFONTTYPE.CRITICAL))
			{
				SetTargetCondition(mTargetList[i], _conditionStringList);
			}

			// The passive-skill message goes out for every target, whatever Hit returned; a null
			// shooter skips it.
			csTeamPatternControl_Default patternCon = (_shooter != null)?_shooter.GetComponent<csTeamPatternControl_Default>():null;
			if(patternCon != null)
			{
				patternCon.SendMessageToPassiveSkill("ProjectileAttack", mTargetList[i]);
			}
		}

		ReturnObject();
	}

	public override void ReturnObject()
	{
		base.ReturnObject();
	}



}
