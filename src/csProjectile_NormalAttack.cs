/*
 * Fires a straight shot along the shooter's facing, within the shooter's tile row, and hits the
 * first living character of the searched side that it reaches. DirectArrowLoop first checks
 * targets already at or behind the muzzle. It then moves the shot each frame until a target is
 * within 0.3 units in x or the shot passes 12 units out. Hit finds the impact tile, picks who is
 * damaged, applies damage and passive-skill messages, and shows the hit effect. ReturnObjectAction
 * lets particles finish before the shot goes back to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csProjectile_NormalAttack : csProjectileBase
{
	/// <summary>
	/// Visual child whose x scale is flipped to match the shooter's facing.
	/// </summary>
	public GameObject mRenderer;

	public override void Shoot(Vector3 _shootPosition, csCharacterBase _target, float _damage, float _criticalPercent, float _criticalValue, float _pierceValue, float _fieldPierceValue, float _equipDamage, float _damageMulAddValue, string _attackType, csCharacterBase _shooter, string _hitEffectString, List<string> _conditionStringList)
	{
		base.Shoot(_shootPosition, _target, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _hitEffectString, _conditionStringList);
		StartCoroutine(DirectArrowLoop(_shootPosition, _target, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _hitEffectString, _conditionStringList));
	}

	private IEnumerator DirectArrowLoop(Vector3 _shootPosition, csCharacterBase _target, float _damage, float _criticalPercent, float _criticalValue, float _pierceValue, float _fieldPierceValue, float _equipDamage, float _damageMulAddValue, string _attackType, csCharacterBase _shooter, string _hitEffectString, List<string> _conditionStringList)
	{
		mTransform.position = _shootPosition;
		Vector3 direction = _shooter.mFront;
		Vector3 localScale = mRenderer.transform.localScale;
		// Multiplies the current x scale by the facing x, so a shot facing -1 gets its sprite
		// mirrored.
		localScale.x *= direction.x;
		mRenderer.transform.localScale = localScale;
		csTileController tileController = csPlayGameController.GetInstance().mTileController;
		List<csTile> tileContainer = tileController.GetTileContainer();
		// Chooses which identity list of each tile to search, depending on whether the shooter is
		// an enemy.
		int targetIdentity = ((mShooter.mCharacterIdentity != csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY) ? 2 : 5);
		// Integer division rounds down to the start of the shooter's row. With a TILECNT_X of 5,
		// reference index 13 gives 13/5*5 = 10, so tiles 10 to 14 are scanned.
		int intervalIdx = _shooter.mPatternControlCom.mReferenceTile.GetIndex() / csStaticValue.TILECNT_X * csStaticValue.TILECNT_X;
		for (int i = 0; i < csStaticValue.TILECNT_X; i++)
		{
			csTile tile = tileContainer[i + intervalIdx];
			List<csCharacterBase> characterList = tile.GetCharacterList(targetIdentity);
			for (int j = 0; j < characterList.Count; j++)
			{
				csCharacterBase target = characterList[j];
				if (!target.mIsAlive)
				{
					continue;
				}
				float distance = UnityEngine.Mathf.Abs(target.mTransform.position.x - mTransform.position.x);
				// A target within 0.3 in x of the muzzle is hit at once. Otherwise it is hit only
				// if it lies between the shooter and the muzzle.
				if (!(distance < 0.3f))
				{
					Vector3 position = target.mTransform.position;
					// Multiplying by mFront.x turns both tests into "ahead of" checks for either
					// facing. Facing -1 with shooter x 2, muzzle x 1 and target x 1.5 gives -1.5
					// >= -2 and -1.5 <= -1, so the target is hit.
					if (!(position.x * _shooter.mFront.x >= _shooter.mTransform.position.x * _shooter.mFront.x))
					{
						continue;
					}
					Vector3 position2 = target.mTransform.position;
					if (!(position2.x * _shooter.mFront.x <= _shootPosition.x * _shooter.mFront.x))
					{
						continue;
					}
				}
				Hit(target, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _hitEffectString, _conditionStringList, intervalIdx);
				ReturnObjectAction();
				// Only the first match, in tile order and then list order, is hit.
				yield break;
			}
		}
		// With no target near the muzzle, the shot waits one frame before it starts moving.
		yield return null;
		while (true)
		{
			// Moves mSpeed units per second along the facing, scaled by the game's own delta time.
			mTransform.position += direction * (mSpeed * csTimeManager.deltaTime);
			Vector3 position3 = mTransform.position;
			// The flight ends without a hit once the shot is more than 12 units out along the
			// facing x.
			if (!(position3.x * direction.x > 12f))
			{
				for (int k = 0; k < csStaticValue.TILECNT_X; k++)
				{
					csTile tile = tileContainer[k + intervalIdx];
					List<csCharacterBase> characterList2 = tile.GetCharacterList(targetIdentity);
					for (int l = 0; l < characterList2.Count; l++)
					{
						csCharacterBase target2 = characterList2[l];
						if (!target2.mIsAlive)
						{
							continue;
						}
						float distance = UnityEngine.Mathf.Abs(target2.mTransform.position.x - mTransform.position.x);
						// The hit test compares x only, with a 0.3 tolerance; y is not compared
						// because only the shooter's row is scanned.
						if (distance < 0.3f)
						{
							Hit(target2, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _hitEffectString, _conditionStringList, intervalIdx);
							ReturnObjectAction();
							yield break;
						}
					}
				}
				yield return null;
				continue;
			}
			break;
		}
		ReturnObjectAction();
	}

	/// <summary>
	/// Finds the map tile under the shot by casting a ray along +z from 1000 units in front, at the
	/// shot's x but the shooter's y. Returns null if nothing is hit or the collider is not tagged
	/// "MAP".
	/// </summary>
	public csTile GetPositionTile()
	{
		csTileController tileController = csPlayGameController.GetInstance().mTileController;
		Vector3 point = mTransform.position - Vector3.up * (mTransform.position.y - mShooter.mTransform.position.y);
		if (Physics.Raycast(new Ray(point - Vector3.forward * 1000f, Vector3.forward), out var hitInfo, float.PositiveInfinity) && hitInfo.collider.tag == "MAP")
		{
			return hitInfo.collider.GetComponent<csTile>();
		}
		return null;
	}

	private void Hit(csCharacterBase _target, float _damage, float _criticalPercent, float _criticalValue, float _pierceValue, float _fieldPierceValue, float _equipDamage, float _damageMulAddValue, string _attackType, csCharacterBase _shooter, string _hitEffectString, List<string> _conditionStringList, int _intervalIndex)
	{
		List<csTile> tileContainer = csPlayGameController.GetInstance().mTileController.GetTileContainer();
		csTile positionTile = GetPositionTile();
		// When the raycast finds no tile, the tile in the shooter's row closest to the shot is
		// used instead.
		if (!positionTile)
		{
			for (int i = 0; i < csStaticValue.TILECNT_X; i++)
			{
				int index = _intervalIndex + i;
				// The first tile seeds the search; later tiles replace it only when strictly
				// closer.
				if (!positionTile)
				{
					positionTile = tileContainer[index];
				}
				else if (Vector3.Distance(tileContainer[index].mTransform.position, mTransform.position) < Vector3.Distance(positionTile.mTransform.position, mTransform.position))
				{
					positionTile = tileContainer[index];
				}
			}
		}
		List<csCharacterBase> hitList = new List<csCharacterBase>();
		// Enemy target: gathers live enemies on the impact tile, its left and right
		// neighbours, and the tiles one row above and below. Duplicates are skipped, and _target
		// is hit only if it sits in one of those lists.
		if (_target.mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY)
		{
			// Rows are TILECNT_X wide, so subtracting TILECNT_X gives the same column in the
			// previous row and adding it gives the next row. The bounds checks skip rows outside
			// the grid.
			int centerIndex = positionTile.GetIndex();
			int neighborIndex = centerIndex - csStaticValue.TILECNT_X;
			if (neighborIndex >= 0 && neighborIndex < csStaticValue.TILECNT_MAX)
			{
				foreach (csCharacterBase character in tileContainer[neighborIndex].GetCharacterList((int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY))
				{
					if (character && character.mIsAlive && !hitList.Contains(character))
					{
						hitList.Add(character);
					}
				}
			}
			int startIndex = centerIndex - 1;
			for (int j = 0; j < 3; j++)
			{
				neighborIndex = startIndex + j;
				// The row test stops wrap-around. With a TILECNT_X of 5 and center 10, index 9
				// lies in row 1 rather than row 2, so it is skipped.
				if (neighborIndex < 0 || neighborIndex >= csStaticValue.TILECNT_MAX || neighborIndex / csStaticValue.TILECNT_X != centerIndex / csStaticValue.TILECNT_X)
				{
					continue;
				}
				foreach (csCharacterBase character in tileContainer[neighborIndex].GetCharacterList((int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY))
				{
					if (character && character.mIsAlive && !hitList.Contains(character))
					{
						hitList.Add(character);
					}
				}
			}
			neighborIndex = centerIndex + csStaticValue.TILECNT_X;
			if (neighborIndex >= 0 && neighborIndex < csStaticValue.TILECNT_MAX)
			{
				foreach (csCharacterBase character in tileContainer[neighborIndex].GetCharacterList((int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY))
				{
					if (character && character.mIsAlive && !hitList.Contains(character))
					{
						hitList.Add(character);
					}
				}
			}
		}
		else
		{
			// A non-enemy target is the only one hit, with no area gathering.
			hitList.Add(_target);
		}
		AudioController.Play("Basic_Reaction_Magic");
		foreach (csCharacterBase hitCharacter in hitList)
		{
			bool isCritical = UnityEngine.Random.Range(0, 100) < _criticalPercent;
			// Enemy shooters use the monster formula with the default critical value. Other
			// shooters use the hero formula with resist, field resist and pierce values.
			float damage = ((_shooter.mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY) ? csMathManager.GetMonsterDamage(isCritical, _damage, hitCharacter.GetDef(), csStaticValue.DEFAULT_CRITICAL_VALUE) : csMathManager.GetHeroDamage(isCritical, _damage, hitCharacter.GetDef(), (!(_attackType == "AD")) ? ((_attackType == "AP") ? hitCharacter.GetResist_Magic() : 0f) : hitCharacter.GetResist_Armo(), csPlayGameController.GetInstance().mStageController.GetFieldResist(_attackType), _pierceValue, _fieldPierceValue, _criticalValue, _damageMulAddValue));
			csStaticValue.DAMAGEFONTTYPE fontType = (isCritical ? csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_CRITICAL : csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_NORMAL);
			// Each hit passes the shooter's lifesteal value, so _shooter must be non-null here.
			hitCharacter.Hit(damage, _attackType, _shooter, fontType, true, true, _shooter.GetValue("NormalAttackBloodsuckingValue"));
			csTeamPatternControl_Default teamPattern = _shooter.GetComponent<csTeamPatternControl_Default>();
			if (teamPattern)
			{
				teamPattern.SendMessageToPassiveSkill((!isCritical) ? "NormalAttack" : "NormalAttack_Cri", hitCharacter);
			}
		}
		// The hit effect plays once at the shot's position after all damage, however many
		// characters were hit.
		csEffectBase hitEffect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>(_hitEffectString);
		if ((bool)hitEffect)
		{
			hitEffect.ShowEffect(mTransform.position);
		}
	}

	private void ReturnObjectAction()
	{
		// Stops emission on child particle systems. If any exist, the return is delayed 1 second
		// so live particles can finish; otherwise the shot returns at once.
		ParticleSystem[] componentsInChildren = GetComponentsInChildren<ParticleSystem>();
		ParticleSystem[] array = componentsInChildren;
		foreach (ParticleSystem particleSystem in array)
		{
			particleSystem.Stop();
		}
		if (componentsInChildren.Length > 0)
		{
			Invoke("ReturnObject", 1f);
		}
		else
		{
			ReturnObject();
		}
	}

	/// <summary>
	/// Invoke("ReturnObject") in ReturnObjectAction reaches this method by name; it only defers to
	/// the base.
	/// </summary>
	public override void ReturnObject()
	{
		base.ReturnObject();
	}
}
