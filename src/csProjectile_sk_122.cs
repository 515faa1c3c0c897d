/*
 * Lobs a projectile along an arc to a target, turning it in flight, then blasts living enemies on
 * the 3x3 block of tiles around its landing tile, with a chance to stun. Shoot runs the base setup
 * and starts ArrowLoop_HighAngle. Each frame, that coroutine recomputes position and rotation from
 * the fixed start and the target's current position until the flight time runs out, then calls Hit
 * and ReturnObject. Hit finds the landing tile at the shooter's launch height, collects enemies
 * into the shared mTargetList and damages each.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csProjectile_sk_122 : csProjectileBase
{
	/// <summary>
	/// Cleared at the start of each Hit, so it holds one blast's targets, each at most once.
	/// </summary>
	List<csCharacterBase> mTargetList = new List<csCharacterBase>();
	
	/// <summary>
	/// Launch angle in degrees. It sets the arc's ground and vertical speeds and also the start and
	/// end of the z rotation.
	/// </summary>
	public float mShootAngle = 315f;
	
	public override void Shoot(Vector3 _shootPosition, csCharacterBase _target, float _damage, float _criticalPercent, float _criticalValue, float _pierceValue, float _fieldPierceValue, float _equipDamage, float _damageMulAddValue, string _attackType, csCharacterBase _shooter, string _hitEffectString, List<string> _conditionStringList)
	{
		base.Shoot (_shootPosition, _target, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _hitEffectString, _conditionStringList);
		StartCoroutine (ArrowLoop_HighAngle(_shootPosition, _target, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _hitEffectString, _conditionStringList));
	}
	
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
		// Captured at launch so that Hit finds the tile at the shooter's height at that moment.
		float shooterPositionY = mShooter.mTransform.position.y; 
		// The shot follows the character object only while its mID still matches this value; after
		// that it keeps the last known position.
		int targetID = _target.mID; 
		// 1 when the target lies left of the start point at launch, else 0. It stays fixed for the
		// whole flight.
		float isReverse = (destPos.x < _shootPosition.x)?1f:0f;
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
			
			// 0.0174533 converts degrees to radians; with 315 the ground speed is about 0.707 *
			// mSpeed.
			float horizentalSpeed = mSpeed * Mathf.Cos(0.0174533f * -mShootAngle);
			deltaPos = horizentalDir * time * horizentalSpeed;
			float leadTime = Vector3.Distance(destPos,_shootPosition) / horizentalSpeed;
			// acc makes the vertical offset mSpeed*sin(angle)*t + acc*t*t/2 zero at leadTime, so
			// the shot lands on destPos. With mSpeed 10 and distance 7.07, ground speed is 7.07,
			// leadTime is 1 and acc is 14.14.
			float acc = 2*mSpeed*Mathf.Sin(0.0174533f * -mShootAngle) / leadTime;
			deltaPos.y += mSpeed*Mathf.Sin(0.0174533f * mShootAngle)*time+acc*(time*time/2);
			mTransform.position = _shootPosition+deltaPos;
			
			float angle = Vector2.Angle(new Vector2(1f,0), new Vector2(horizentalDir.x,horizentalDir.y));
			if(horizentalDir.y < 0f)
			{
				angle = 360f-angle;
			}
			
			Vector3 rot = Vector3.zero;
			// The z rotation sweeps linearly from mShootAngle at launch to -mShootAngle at
			// leadTime. With 315 and leadTime 1, it is 0 at t 0.5.
			float zValue = mShootAngle - ((mShootAngle+mShootAngle)*time/leadTime);
			rot.z = zValue;
			// A yaw of 180 mirrors the projectile when the target was on the left at launch.
			rot.y = isReverse*180f;
			mTransform.localRotation = Quaternion.Euler(rot);
			
			if(time >= leadTime)
			{
				break;
			}
			yield return null;
		}
		
		// ReturnObject follows Hit even when Hit returned early for lack of a tile.
		Hit(mShooter, _damage, _damageMulAddValue, _attackType, _pierceValue, _fieldPierceValue, _criticalPercent, _criticalValue, _conditionStringList, shooterPositionY);
		
		ReturnObject();
	}
	
	/// <summary>
	/// Moves the point to the given y while keeping x, then casts along +z from 1000 units back.
	/// Returns the tile only if the first collider hit is tagged "MAP", else null.
	/// </summary>
	public csTile GetPositionTile( float _shooterPositionY)
	{
		csTileController controller = csPlayGameController.GetInstance().mTileController;
		RaycastHit hit;
		Vector3 pos = mTransform.position - (Vector3.up*(mTransform.position.y - _shooterPositionY));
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
	
	public void Hit(csCharacterBase _shooter, float _damage, float _damageMulAddValue, string _attackType, float _pierceValue, float _fieldPierceValue, float _criticalPercent, float _criticalValue, List<string> _conditionStringList, float _shooterPositionY)
	{
		csTile tile = GetPositionTile(_shooterPositionY);
		// With no tile under the landing point, no sound, effect, damage or stun happens.
		if(tile == null)
		{
			return;
		}
		
		AudioController.Play("Skill_FireBall");
		AudioController.Play ("etfx_explosion_fireball");
		csEffectBase effect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("FX_sk_12_Explosion");
		if(effect)
		{
			effect.ShowEffect(mTransform.position, 0f);
		}
		
		mTargetList.Clear ();
		
		int tileIdx = tile.GetIndex();
		// One row and one column before tileIdx. The loops then cover the 3x3 block row by row.
		int tempIdx = (tileIdx-csStaticValue.TILECNT_X-1);
		List<csTile> tileContainer = csPlayGameController.GetInstance().mTileController.GetTileContainer();
		for(int i = 0; i < 3; i++)
		{
			for(int j = 0; j < 3; j++)
			{
				int curIdx = tempIdx+i*csStaticValue.TILECNT_X+j;
				if(curIdx >= 0 && curIdx < csStaticValue.TILECNT_MAX)
				{
					// Skips neighbors that wrapped into another row, as the left neighbors of a
					// first-column tile would.
					if(curIdx/csStaticValue.TILECNT_X == (tileIdx-csStaticValue.TILECNT_X+i*csStaticValue.TILECNT_X)/csStaticValue.TILECNT_X)
					{
						foreach(csCharacterBase character in tileContainer[curIdx].GetCharacterList((int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY))
						{
							// Destroyed, dead and already collected characters are skipped.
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
			// An int from 0 to 99 below _criticalPercent means a crit.
			bool isCri = (UnityEngine.Random.Range(0,100) < _criticalPercent);
			// Resist is armor for "AD", magic for "AP" and 0 otherwise. The conditions and the
			// stun roll apply only when Hit returns false.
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
				
				// Range(0,2) yields 0 or 1, so each such target is stunned half the time.
				if(UnityEngine.Random.Range(0, 2) < 1)
					mTargetList[i].Stun();
				
				
			}
			
			// GetComponent is called on _shooter directly, so _shooter must not be null here.
			csTeamPatternControl_Default patternCon = _shooter.GetComponent<csTeamPatternControl_Default>();
			if(patternCon != null)
			{
				patternCon.SendMessageToPassiveSkill("ProjectileAttack", mTargetList[i]);
			}
			
			
		}
		
		ReturnObject();
	}
	
	public override void ReturnObject ()
	{
		base.ReturnObject ();
	}
}
