/*
 * Fires a piercing shot along the shooter's facing that strikes every living enemy it passes in
 * the shooter's row. Shoot runs the base setup and starts DirectArrowLoop. That coroutine mirrors
 * the sprite to the facing, swaps in a weapon sprite for the listed shooter keys, then moves the
 * shot each frame. Each time about 0.1 seconds have built up, it scans the row and damages every
 * enemy within 1 unit in x. Once past x 13 along the facing, it schedules ReturnObject five
 * seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csProjectile_sk_120 : csProjectileBase
{
	/// <summary>
	/// Its sprite is replaced only for the shooter keys listed in DirectArrowLoop; any other key
	/// keeps the current sprite.
	/// </summary>
	public SpriteRenderer mRenderer;

	public override void Shoot(Vector3 _shootPosition, csCharacterBase _target, float _damage, float _criticalPercent, float _criticalValue, float _pierceValue, float _fieldPierceValue, float _equipDamage, float _damageMulAddValue, string _attackType, csCharacterBase _shooter, string _hitEffectString, List<string> _conditionStringList)
	{
		base.Shoot (_shootPosition, _target, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _hitEffectString, _conditionStringList);
		StartCoroutine (DirectArrowLoop(_shootPosition, _target, _damage, _criticalPercent, _criticalValue, _pierceValue, _fieldPierceValue, _equipDamage, _damageMulAddValue, _attackType, _shooter, _hitEffectString, _conditionStringList));
	}

	IEnumerator DirectArrowLoop(Vector3 _shootPosition, csCharacterBase _target, float _damage, float _criticalPercent, float _criticalValue, float _pierceValue, float _fieldPierceValue, float _equipDamage, float _damageMulAddValue, string _attackType, csCharacterBase _shooter, string _hitEffectString, List<string> _conditionStringList)
	{
		mTransform.position = _shootPosition;

		Vector3 direction = _shooter.mFront;
		Vector3 scale = Vector3.one;
		// Setting scale x to the facing's x mirrors the sprite for a facing of -1.
		scale.x = direction.x;
		mTransform.localScale = scale;

		switch(mShooter.mCharacterKey)
		{
		case "Hero_003":
				mRenderer.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("", "C02_weapon01");
			break;
		case "Hero_013":
				mRenderer.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("", "C41_weapon");
			break;
		case "Hero_028":
				mRenderer.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("", "C57_weapon_1");
			break;
		case "Hero_038":
				mRenderer.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("", "C42_weapon");
			break;
		case "Hero_039": 
				mRenderer.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("", "C43_weapon");
			break;
		case "Hero_043": 
				mRenderer.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("", "C35_weapon_3");
			break;
		case "Hero_054": 
				mRenderer.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("", "C26_weapon_4");
			break;
		} 
		// Cleared every frame, so it only stops one character from being struck twice in the same
		// scan, such as when it is listed on two tiles. An enemy still within 1 unit is struck
		// again on later scans.
		List<csCharacterBase> hitCharacterList = new List<csCharacterBase>();
		csTileController tileController = csPlayGameController.GetInstance().mTileController;
		List<csTile> tileContainer = tileController.GetTileContainer();
		// Index of the first tile in the shooter's reference row. Each scan covers TILECNT_X tiles
		// from there.
		int intervalIdx = (_shooter.mPatternControlCom.mReferenceTile.GetIndex()/csStaticValue.TILECNT_X)*csStaticValue.TILECNT_X;
		float attackTime = 0f;
		yield return null;
		while(true)
		{
			hitCharacterList.Clear();
			mTransform.position += (direction*(mSpeed * csTimeManager.deltaTime));

			attackTime += csTimeManager.deltaTime;

			if(mTransform.position.x * direction.x > 13f)
			{
				break;
			}

			// attackTime is reset to 0 rather than reduced by 0.1, so any time beyond 0.1 is
			// dropped.
			if(attackTime >= 0.1f)
			{
				attackTime = 0;
				for(int i = 0; i < csStaticValue.TILECNT_X; i++)
				{
					csTile tileCom = tileContainer[i+intervalIdx];		
					// A copy of the tile's enemy list is scanned, so removing a character below
					// leaves the tile's own list untouched.
					List<csCharacterBase> characterContainer = new List<csCharacterBase>(tileCom.mCharacterContainer[csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY]);
					// j is advanced by hand. After a removal the next character slides into slot j
					// and is checked without advancing.
					for(int j = 0; j < characterContainer.Count;)
					{
						csCharacterBase tempCharacter = characterContainer[j];

						if(tempCharacter.mIsAlive == false)
						{
							++j;
							continue;
						}

						if(hitCharacterList.Contains(tempCharacter))
						{
							++j;
							continue;
						}

						// Distance uses csMathManager.GetPosition for the character on this tile
						// rather than its transform.
						float distance = Mathf.Abs(csMathManager.GetPosition(tempCharacter, tileCom).x - mTransform.position.x);
						if(distance < 1f)
						{
							hitCharacterList.Add(tempCharacter);
							bool isCri = (UnityEngine.Random.Range(0,100) < _criticalPercent);
							// The multiplier is read from the shooter's AD or AP stat at hit time,
							// or 0 for other types. The _damageMulAddValue argument is not used in
							// this calculation.
							float damageMulAddValue = (_attackType == "AD")?_shooter.GetValue(csHeroInfoManager.mKey_DamageMulAddValue_AD):((_attackType == "AP")?_shooter.GetValue(csHeroInfoManager.mKey_DamageMulAddValue_AP):0);

							AudioController.Play("Skill_ChargeShot_Reaction");

							// When Hit returns true, the character is only removed from the copy.
							// When it returns false, the character also triggers the
							// "AttackProjectile" passive message and gets the conditions.
							if(tempCharacter.Hit(csMathManager.GetHeroDamage(isCri
							                                                , _damage
							                                                , tempCharacter.GetDef()
							                                                , (_attackType == "AD")?tempCharacter.GetResist_Armo():((_attackType == "AP")?tempCharacter.GetResist_Magic():0)
							                                                , csPlayGameController.GetInstance().mStageController.GetFieldResist(_attackType)
							                                                , _pierceValue
									                                         , _fieldPierceValue
							                                                , _criticalValue
							                                                , damageMulAddValue), _attackType, _shooter, (isCri==false)?csStaticValue.DAMAGEFONTTYPE.NORMAL:csStaticValue.DAMAGEFONTTYPE.CRITICAL))
							{
								characterContainer.Remove(tempCharacter);
							}
							else
							{
								++j;

								csTeamPatternControl_Default patternCon = (_shooter != null)?_shooter.GetComponent<csTeamPatternControl_Default>():null;
								if(patternCon != null)
								{
									patternCon.SendMessageToPassiveSkill("AttackProjectile", tempCharacter);
								}
								SetTargetCondition(tempCharacter, _conditionStringList);
							}

						}
						else
						{
							++j;
						}
					}
				}
			}

			if(hitCharacterList.Count > 0)
			{
				// After a scan that struck someone, the shot pauses 0.05 seconds of Unity scaled
				// time before moving again.
				yield return new WaitForSeconds(0.05f);
			}

			yield return null;
		}

		// Five seconds pass after the shot leaves the field before it returns to the pool.
		Invoke("ReturnObject", 5f);
	}
}
