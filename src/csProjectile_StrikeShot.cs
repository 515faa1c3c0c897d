/*
 * Fires a piercing shot along the shooter's facing that damages each living enemy in the shooter's
 * tile row once as it passes. DirectArrowLoop moves the shot every frame and checks each tile in
 * the row. For each target it deals damage, notifies passive skills and applies conditions. Once
 * the shot is more than 10 units out, it schedules the return to the pool 5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csProjectile_StrikeShot : csProjectileBase
{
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
		Vector3 scale = Vector3.one;
		// The scale is rebuilt from one on each shot, so its x is exactly the facing x.
		scale.x = direction.x;
		mRenderer.transform.localScale = scale;
		// Characters already struck by this shot; the list stops any of them from taking damage
		// twice.
		List<csCharacterBase> hitCharacterList = new List<csCharacterBase>();
		csTileController tileController = csPlayGameController.GetInstance().mTileController;
		List<csTile> tileContainer = tileController.GetTileContainer();
		// First tile index of the shooter's row, computed as row number times TILECNT_X.
		int intervalIdx = _shooter.mPatternControlCom.mReferenceTile.GetIndex() / csStaticValue.TILECNT_X * csStaticValue.TILECNT_X;
		yield return null;
		while (true)
		{
			mTransform.position += direction * (mSpeed * csTimeManager.deltaTime);
			Vector3 position = mTransform.position;
			if (!(position.x * direction.x > 10f))
			{
				for (int i = 0; i < csStaticValue.TILECNT_X; i++)
				{
					csTile tile = tileContainer[i + intervalIdx];
					// Copies the tile's enemy list so the removals below do not change the tile's
					// own container.
					List<csCharacterBase> list = new List<csCharacterBase>(tile.mCharacterContainer[csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY]);
					int j = 0;
					while (j < list.Count)
					{
						csCharacterBase character = list[j];
						if (!character.mIsAlive || hitCharacterList.Contains(character))
						{
							j++;
							continue;
						}
						// Uses the character's position as csMathManager gives it for this tile,
						// with the same 0.3 x tolerance.
						float distance = UnityEngine.Mathf.Abs(csMathManager.GetPosition(character, tile).x - mTransform.position.x);
						if (distance < 0.3f)
						{
							hitCharacterList.Add(character);
							bool isCritical = (float)UnityEngine.Random.Range(0, 100) < _criticalPercent;
							AudioController.Play("Skill_ChargeShot_Reaction");
							csStaticValue.DAMAGEFONTTYPE fontType = (isCritical ? csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_CRITICAL : csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_NORMAL);
							// When Hit returns true, the character is removed from the copy and j
							// stays put, because the next entry has shifted into slot j. Passive
							// messages and conditions are skipped for that character.
							if (character.Hit(csMathManager.GetHeroDamage(isCritical, _damage, character.GetDef(), (!(_attackType == "AD")) ? ((_attackType == "AP") ? character.GetResist_Magic() : 0f) : character.GetResist_Armo(), csPlayGameController.GetInstance().mStageController.GetFieldResist(_attackType), _pierceValue, _fieldPierceValue, _criticalValue, _damageMulAddValue), _attackType, _shooter, fontType, true, true, 0f))
							{
								list.Remove(character);
								continue;
							}
							j++;
							csTeamPatternControl_Default component = ((!_shooter) ? null : _shooter.GetComponent<csTeamPatternControl_Default>());
							if ((bool)component)
							{
								component.SendMessageToPassiveSkill("AttackProjectile", character);
							}
							SetTargetCondition(character, _conditionStringList);
						}
						else
						{
							j++;
						}
					}
				}
				yield return null;
				continue;
			}
			break;
		}
		// The return is delayed 5 seconds. The coroutine ends here, so the shot stays still until
		// then.
		Invoke("ReturnObject", 5f);
	}
}
