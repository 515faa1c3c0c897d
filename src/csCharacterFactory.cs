/*
 * Builds characters from pooled objects. The table-based Create methods return null when the
 * lookup fails. Otherwise they take a disabled CharacterBase from the pool and set its identity
 * before SetCharacterInfo. They then run CheckGlobalSkill and the card buff step, attach a pooled
 * renderer when one exists, and parent the object under the pool with unit scale.
 * CreateCharacterRenderer instead instantiates a hero prefab, choosing the avatar variant when the
 * stored avatar strings are set, and switches weapon, wing and aura parts to match.
 */
using System.Collections.Generic;
using UnityEngine;

public class csCharacterFactory
{
	public static csCharacterBase CreateMonsterCharacter(string _characterName, int _level, int _score)
	{
		Dictionary<string, string> monsterCharacterInfo = csSingleton<csGameInfoManager>.GetInstance().GetMonsterCharacterInfo(_characterName);
		if (monsterCharacterInfo == null)
		{
			return null;
		}
		// The pool must supply a CharacterBase here, because the result is used without a check.
		csCharacterBase component = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csCharacterBase>("CharacterBase");
		component.mCharacterIdentity = csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY;
		// The score is written into the dictionary returned by the lookup, so SetCharacterInfo
		// reads it together with the table fields.
		monsterCharacterInfo["Score"] = _score.ToString();
		component.SetCharacterInfo(monsterCharacterInfo, _level);
		csPlayGameController.GetInstance().CheckGlobalSkill(component);
		csSingleton<csCardBuffManager>.GetInstance().SetCardBuff(component);
		// The renderer pool is keyed by the monster name; when it returns nothing, no renderer is
		// set here.
		csCharacterRenderer disableObject = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csCharacterRenderer>(_characterName);
		if ((bool)disableObject)
		{
			component.SetCharacterRenderer(disableObject);
		}
		component.mTransform.SetParent(csPlayGameController.GetInstance().mObjectPoolController.transform);
		component.mTransform.localScale = Vector3.one;
		return component;
	}

	public static csCharacterBase CreateGrave(csCharacterBase _character, int _level, string _revivalCharacterKey, int _scorePoint)
	{
		csCharacterBase component = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csCharacterBase>("CharacterBase");
		component.mCharacterIdentity = csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY;
		// The grave's info is built inline. Hp copies the source character's max HP, Time is the
		// string "4", and the revival key and score are passed through to SetCharacterInfo.
		component.SetCharacterInfo(new Dictionary<string, string>
		{
			{
				"Key",
				"Grave"
			},
			{
				"Hp",
				_character.GetHpMax().ToString()
			},
			{
				"Time",
				"4"
			},
			{
				"revivalCharacterKey",
				_revivalCharacterKey
			},
			{
				"Score",
				_scorePoint.ToString()
			}
		}, _level);
		csPlayGameController.GetInstance().CheckGlobalSkill(component);
		csSingleton<csCardBuffManager>.GetInstance().SetCardBuff(component);
		// Every grave uses the pooled Etc_grave renderer rather than the source character's.
		csCharacterRenderer disableObject = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csCharacterRenderer>("Etc_grave");
		if ((bool)disableObject)
		{
			component.SetCharacterRenderer(disableObject);
		}
		component.mTransform.SetParent(csPlayGameController.GetInstance().mObjectPoolController.transform);
		component.mTransform.localScale = Vector3.one;
		return component;
	}

	public static csCharacterBase CreateTeamCharacter(string _characterName, int _level)
	{
		Dictionary<string, string> heroCharacterInfo = csSingleton<csGameInfoManager>.GetInstance().GetHeroCharacterInfo(_characterName);
		if (heroCharacterInfo == null)
		{
			return null;
		}
		csCharacterBase disableObject = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csCharacterBase>("CharacterBase");
		disableObject.mCharacterIdentity = csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM;
		// GetComponent fetches the csCharacterBase on the pooled object's GameObject; that is the
		// one configured from here on.
		csCharacterBase component = disableObject.GetComponent<csCharacterBase>();
		component.SetCharacterInfo(heroCharacterInfo, _level);
		csPlayGameController.GetInstance().CheckGlobalSkill(component);
		csSingleton<csCardBuffManager>.GetInstance().SetCardBuff(component);
		csCharacterRenderer disableObject2 = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csCharacterRenderer>(_characterName);
		if ((bool)disableObject2)
		{
			component.SetCharacterRenderer(disableObject2);
		}
		component.mTransform.SetParent(csPlayGameController.GetInstance().mObjectPoolController.transform);
		component.mTransform.localScale = Vector3.one;
		return component;
	}

	public static csCharacterBase CreateSummonCharacter(string _characterName, int _level)
	{
		Dictionary<string, string> tableData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Summons, _characterName);
		if (tableData == null)
		{
			return null;
		}
		csCharacterBase disableObject = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csCharacterBase>("CharacterBase");
		// Summons read their data from the Summons table and get CHARACTERIDENTITY_TEAM_SUMMONED
		// instead of the team identity.
		disableObject.mCharacterIdentity = csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM_SUMMONED;
		csCharacterBase component = disableObject.GetComponent<csCharacterBase>();
		component.SetCharacterInfo(tableData, _level);
		csPlayGameController.GetInstance().CheckGlobalSkill(component);
		csSingleton<csCardBuffManager>.GetInstance().SetCardBuff(component);
		csCharacterRenderer disableObject2 = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csCharacterRenderer>(_characterName);
		if ((bool)disableObject2)
		{
			component.SetCharacterRenderer(disableObject2);
		}
		component.mTransform.SetParent(csPlayGameController.GetInstance().mObjectPoolController.transform);
		component.mTransform.localScale = Vector3.one;
		return component;
	}

	/// <summary>
	/// Returns null when no prefab loads or when the instance has no csCharacterRenderer.
	/// </summary>
	public static csCharacterRenderer CreateCharacterRenderer(string _heroKey, GameObject _renderBase, bool _isUI)
	{
		csCharacterRenderer csCharacterRenderer = null;
		GameObject gameObject = null;
		// A non-empty Bod string selects the avatar prefab; e.g. key K gives K_Avatar from Hero,
		// or K_Avatar_UI from Hero_UI when _isUI is set.
		if (csPlayerSecure.GetInstance().GetString($"Avatar_{_heroKey}_Bod") != string.Empty)
		{
			gameObject = ((!_isUI) ? csSolrofenAssetManager.CreateGameObjectForLoadedPrefab("Hero", _heroKey + "_Avatar", _renderBase) : csSolrofenAssetManager.CreateGameObjectForLoadedPrefab("Hero_UI", _heroKey + "_Avatar_UI", _renderBase));
		}
		// Falls back to the plain prefab, K or K_UI, when no avatar is set or the avatar load
		// returned nothing.
		if (!gameObject)
		{
			gameObject = ((!_isUI) ? csSolrofenAssetManager.CreateGameObjectForLoadedPrefab("Hero", _heroKey, _renderBase) : csSolrofenAssetManager.CreateGameObjectForLoadedPrefab("Hero_UI", _heroKey + "_UI", _renderBase));
		}
		if ((bool)gameObject)
		{
			// The instance sits at the parent's origin with unit scale.
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			csCharacterRenderer = gameObject.GetComponent<csCharacterRenderer>();
		}
		if ((bool)csCharacterRenderer)
		{
			// A non-empty Wea string shows the avatar weapon base, its sub-objects and its arrow,
			// and hides the default ones; otherwise every pair is switched the other way.
			if (csPlayerSecure.GetInstance().GetString($"Avatar_{_heroKey}_Wea") != string.Empty)
			{
				if ((bool)csCharacterRenderer.mWeaponAvatarBase)
				{
					csCharacterRenderer.mWeaponAvatarBase.SetActive(true);
				}
				if ((bool)csCharacterRenderer.mWeaponBase)
				{
					csCharacterRenderer.mWeaponBase.SetActive(false);
				}
				foreach (GameObject mWeaponSubObject in csCharacterRenderer.mWeaponSubObjectList)
				{
					mWeaponSubObject.SetActive(false);
				}
				foreach (GameObject mWeaponAvatarSubObject in csCharacterRenderer.mWeaponAvatarSubObjectList)
				{
					mWeaponAvatarSubObject.SetActive(true);
				}
				if ((bool)csCharacterRenderer.mArrowObject)
				{
					csCharacterRenderer.mArrowObject.SetActive(false);
				}
				if ((bool)csCharacterRenderer.mAvatarArrowObject)
				{
					csCharacterRenderer.mAvatarArrowObject.SetActive(true);
				}
			}
			else
			{
				if ((bool)csCharacterRenderer.mWeaponAvatarBase)
				{
					csCharacterRenderer.mWeaponAvatarBase.SetActive(false);
				}
				if ((bool)csCharacterRenderer.mWeaponBase)
				{
					csCharacterRenderer.mWeaponBase.SetActive(true);
				}
				foreach (GameObject mWeaponSubObject2 in csCharacterRenderer.mWeaponSubObjectList)
				{
					mWeaponSubObject2.SetActive(true);
				}
				foreach (GameObject mWeaponAvatarSubObject2 in csCharacterRenderer.mWeaponAvatarSubObjectList)
				{
					mWeaponAvatarSubObject2.SetActive(false);
				}
				if ((bool)csCharacterRenderer.mArrowObject)
				{
					csCharacterRenderer.mArrowObject.SetActive(true);
				}
				if ((bool)csCharacterRenderer.mAvatarArrowObject)
				{
					csCharacterRenderer.mAvatarArrowObject.SetActive(false);
				}
			}
			// The wing and aura avatar bases are shown only when their Win or Acc strings are
			// non-empty, and are explicitly hidden otherwise.
			if (csPlayerSecure.GetInstance().GetString($"Avatar_{_heroKey}_Win") != string.Empty)
			{
				if ((bool)csCharacterRenderer.mWingAvatarBase)
				{
					csCharacterRenderer.mWingAvatarBase.SetActive(true);
				}
			}
			else if ((bool)csCharacterRenderer.mWingAvatarBase)
			{
				csCharacterRenderer.mWingAvatarBase.SetActive(false);
			}
			if (csPlayerSecure.GetInstance().GetString($"Avatar_{_heroKey}_Acc") != string.Empty)
			{
				if ((bool)csCharacterRenderer.mAuraAvatarBase)
				{
					csCharacterRenderer.mAuraAvatarBase.SetActive(true);
				}
			}
			else if ((bool)csCharacterRenderer.mAuraAvatarBase)
			{
				csCharacterRenderer.mAuraAvatarBase.SetActive(false);
			}
		}
		return csCharacterRenderer;
	}
}
