/*
 * Fires a fireball straight along the shooter's facing within the shooter's row of tiles and
 * explodes it on the first living enemy it reaches. Shoot runs the base setup, stores the
 * explosion range and starts DirectFireballLoop. The loop first checks enemies already inside the
 * launch gap, then moves the ball each frame until it strikes or passes x 12 along the facing. Hit
 * finds the tile at the shooter's height and collects enemies in the 3x3 block into mTargetList.
 * It gives the struck enemy _damage and the rest _explosionDamage, then returns the object to the
 * pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csProjectile_sk_12 : csProjectileBase
{
	public float mAttackRange = 0f;
	/// <summary>
	/// Reused by each Hit and cleared first, so it holds one explosion's targets with no
	/// duplicates.
	/// </summary>
	List<csCharacterBase> mTargetList = new List<csCharacterBase>();
	/// <summary>
	/// This is an overload, not an override, so callers must use this signature to pass the
	/// explosion range and damage. The base 13-argument Shoot runs first.
	/// </summary>
	public void Shoot(Vector3 _shootPosition, csCharacterBase _target, float _damage, float _criticalPercent, float _criticalValue, float _pierceValue, float _fieldPierceValue, float _equipDamage, float _damageMulAddValue, string _attackType, csCharacterBase _shooter, float _explosionRange, float _explisionDamage, string _hitEffectString, List<string> _conditionStringList)
	{
		base.Shoot (_shootPosition, _target, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _hitEffectString, _conditionStringList);

		mAttackRange = _explosionRange;

		StartCoroutine (DirectFireballLoop(_shootPosition, _target, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _explosionRange, _explisionDamage, _hitEffectString, _conditionStringList));
	}

	IEnumerator DirectFireballLoop(Vector3 _shootPosition, csCharacterBase _target, float _damage, float _criticalPercent, float _criticalValue, float _pierceValue, float _fieldPierceValue, float _equipDamage, float _damageMulAddValue, string _attackType, csCharacterBase _shooter, float _explosionRange, float _explosionDamage, string _hitEffectString, List<string> _conditionStringList)
	{
		mTransform.position = _shootPosition;
		
		// The facing is read once, so the ball keeps its direction even if the shooter turns.
		Vector3 direction = _shooter.mFront;

		csTileController tileController = csPlayGameController.GetInstance().mTileController;
		List<csTile> tileContainer = tileController.GetTileContainer();
		int targetIdentity = (int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY;
		// Integer division rounds the reference tile's index down to the first index of its row.
		// If TILECNT_X were 10, tile 27 gives 20, and the scans cover tiles 20 to 29.
		int intervalIdx = (_shooter.mPatternControlCom.mReferenceTile.GetIndex()/csStaticValue.TILECNT_X)*csStaticValue.TILECNT_X;

		for(int i = 0; i < csStaticValue.TILECNT_X; i++)
		{
			csTile tileCom = tileContainer[i+intervalIdx];		
			List<csCharacterBase> characterList = tileCom.GetCharacterList(targetIdentity);
			for(int j = 0; j < characterList.Count; j++)
			{
				csCharacterBase tempCharacter = characterList[j];
				if(tempCharacter.mIsAlive == false)
				{
					continue;
				}

				float distance = Mathf.Abs(tempCharacter.mTransform.position.x - mTransform.position.x);
				// && binds before ||, so an enemy is struck if it is within 0.3 units in x, or if
				// it stands between the shooter and the launch point. Multiplying each x by
				// mFront.x lets one comparison serve both facings when mFront.x is 1 or -1. For
				// example, facing -1 with the shooter at 2, launch at 1 and the enemy at 1.5 gives
				// -1.5, which lies between -2 and -1.
				if(distance < 0.3f || tempCharacter.mTransform.position.x * _shooter.mFront.x >= _shooter.mTransform.position.x * _shooter.mFront.x && tempCharacter.mTransform.position.x * _shooter.mFront.x <= _shootPosition.x * _shooter.mFront.x)
				{
					Hit(mShooter, tileContainer, intervalIdx, tempCharacter, _damage, _explosionDamage, _damageMulAddValue, _attackType, _pierceValue, _fieldPierceValue, _criticalPercent, _criticalValue, _conditionStringList);
					// Hit returns the object to the pool itself, so the coroutine ends here
					// without reaching its own ReturnObject.
					yield break;
				}
			}
		}

		// Movement starts on the next frame, after the launch-gap check.
		yield return null;

		float moveDistance = 0f;
		while(true)
		{
			moveDistance = (mSpeed * csTimeManager.deltaTime);
			mTransform.position += (direction*moveDistance);
			// Once the ball passes 12 units along the facing from x 0 without striking anyone, it
			// is dropped.
			if(mTransform.position.x * direction.x > 12f)
			{
				break;
			}
			
			for(int i = 0; i < csStaticValue.TILECNT_X; i++)
			{
				csTile tileCom = tileContainer[i+intervalIdx];		
				List<csCharacterBase> characterList = tileCom.GetCharacterList(targetIdentity);
				for(int j = 0; j < characterList.Count; j++)
				{
					csCharacterBase tempCharacter = characterList[j];
					if(tempCharacter.mIsAlive == false)
					{
						continue;
					}

					float distance = Mathf.Abs(tempCharacter.mTransform.position.x - mTransform.position.x);
					// Only x is compared, because every enemy scanned stands on the shooter's row.
					if(distance < 0.3f)
					{ 
						Hit(mShooter, tileContainer, intervalIdx, tempCharacter, _damage, _explosionDamage, _damageMulAddValue, _attackType, _pierceValue, _fieldPierceValue, _criticalPercent, _criticalValue, _conditionStringList);
						yield break;
					}
				}
			}
			
			yield return null;
		}
		
		// Reached only when nothing was struck.
		ReturnObject();
	}

	/// <summary>
	/// Projects the ball's x onto the shooter's current height and casts along +z from 1000 units
	/// back. Returns the tile only if the first collider hit is tagged "MAP", else null.
	/// </summary>
	public csTile GetPositionTile()
	{
		csTileController controller = csPlayGameController.GetInstance().mTileController;
		RaycastHit hit;
		Vector3 pos = mTransform.position - (Vector3.up*(mTransform.position.y - mShooter.mTransform.position.y));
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

	public void Hit(csCharacterBase _shooter, List<csTile> _tileContainer, int _intervalIdx, csCharacterBase _target, float _damage, float _explosionDamage, float _damageMulAddValue, string _attackType, float _pierceValue, float _fieldPierceValue, float _criticalPercent, float _criticalValue, List<string> _conditionStringList)
	{
		csTile tile = GetPositionTile();
		// With no tile found, no sound, effect or damage happens.
		if(tile == null)
		{
			return;
		}

		AudioController.Play("Skill_FireBall");
		csEffectBase effect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("FX_sk_12_Explosion");
		if(effect)
		{
			effect.ShowEffect(mTransform.position, 0f);
		}

		mTargetList.Clear ();

		int tileIdx = tile.GetIndex();
		// The 3x3 walk starts one row and one column before tileIdx.
		int tempIdx = (tileIdx-csStaticValue.TILECNT_X-1);
		List<csTile> tileContainer = csPlayGameController.GetInstance().mTileController.GetTileContainer();
		for(int i = 0; i < 3; i++)
		{
			for(int j = 0; j < 3; j++)
			{
				int curIdx = tempIdx+i*csStaticValue.TILECNT_X+j;
				if(curIdx >= 0 && curIdx < csStaticValue.TILECNT_MAX)
				{
					// The bounds check and this row check drop indices that fall off the grid or
					// wrap into a neighboring row, such as the left neighbors of a first-column
					// tile.
					if(curIdx/csStaticValue.TILECNT_X == (tileIdx-csStaticValue.TILECNT_X+i*csStaticValue.TILECNT_X)/csStaticValue.TILECNT_X)
					{
						foreach(csCharacterBase character in tileContainer[curIdx].GetCharacterList((int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY))
						{
							// The Unity bool check skips destroyed characters, and Contains skips
							// ones already collected from another tile.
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
			float damage = 0f;
			// Only the enemy that triggered the blast takes _damage. If it is not in the 3x3
			// block, every target takes _explosionDamage.
			if(mTargetList[i] == _target)
			{
				damage = _damage;
			}
			else
			{
				damage = _explosionDamage;
			}

			// An int from 0 to 99 below _criticalPercent means a crit, so 25 gives a 25 in 100
			// chance.
			bool isCri = (UnityEngine.Random.Range(0,100) < _criticalPercent);
			// Resist is armor for "AD", magic for "AP" and 0 otherwise. Conditions are applied
			// only when Hit returns false.
			if(!mTargetList[i].Hit(csMathManager.GetHeroDamage(isCri
			                                                   , damage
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

			// Sent for every target whatever Hit returned; a null shooter skips it.
			csTeamPatternControl_Default patternCon = (_shooter != null)?_shooter.GetComponent<csTeamPatternControl_Default>():null;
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
