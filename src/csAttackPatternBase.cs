using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character's attack: its attack property (AD/AP), its own buffs on top of the character's stats,
/// the damage formula, and the target finder it attacks through. The pattern controller calls Attack
/// at the "Attack" event of its attack clip.
/// </summary>
public abstract class csAttackPatternBase : MonoBehaviour
{
	public csCharacterBase mCharacter;
	public csFindTargetPattern_Tile mFindTargetPattern;

	private string mAttackType = string.Empty;
	private Dictionary<string, float> mMulBuffValue = new Dictionary<string, float>();
	private Dictionary<string, float> mAddBuffValue = new Dictionary<string, float>();

	public abstract void Attack(bool _isCritical, float _damageRate = 1f);

	public void SetAttackType(string _attackType) { mAttackType = _attackType; }
	public string GetAttackType() { return mAttackType; }

	/// <summary>
	/// The character's stat plus this pattern's buffs: value + value * mul% + add. Buffs are read
	/// live, so _isRefresh has nothing left to refresh.
	/// </summary>
	public float GetValue(string _tag)
	{
		float value = mCharacter ? mCharacter.GetValue(_tag) : 0f;
		return value + value * GetBuff(mMulBuffValue, _tag) * 0.01f + GetBuff(mAddBuffValue, _tag);
	}

	public void AddMulBuffValue(float _value, string _tag, bool _isRefresh = false) { mMulBuffValue[_tag] = GetBuff(mMulBuffValue, _tag) + _value; }
	public void SubMulBuffValue(float _value, string _tag, bool _isRefresh = false) { mMulBuffValue[_tag] = GetBuff(mMulBuffValue, _tag) - _value; }
	public void AddAddBuffValue(float _value, string _tag, bool _isRefresh = false) { mAddBuffValue[_tag] = GetBuff(mAddBuffValue, _tag) + _value; }
	public void SubAddBuffValue(float _value, string _tag, bool _isRefresh = false) { mAddBuffValue[_tag] = GetBuff(mAddBuffValue, _tag) - _value; }

	private static float GetBuff(Dictionary<string, float> _container, string _tag)
	{
		return _container.ContainsKey(_tag) ? _container[_tag] : 0f;
	}

	/// <summary>
	/// Damage of this attacker on _target. Monsters use the monster formula; the others the hero
	/// formula with the target's resist of this attack type, and the field's resist when the target
	/// is a monster.
	/// </summary>
	public int GetHeroDamage(bool _isCritical, float _damage, csCharacterBase _target)
	{
		float criticalValue = GetValue(csHeroInfoManager.mKey_CriticalValue);
		if (mCharacter && mCharacter.mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY)
		{
			return csMathManager.GetMonsterDamage(_isCritical, _damage, _target.GetDef(), criticalValue);
		}
		float resist = mAttackType == "AD" ? _target.GetResist_Armo() : (mAttackType == "AP" ? _target.GetResist_Magic() : 0f);
		float fieldResist = _target.mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY
			? csPlayGameController.GetInstance().mStageController.GetFieldResist(mAttackType) : 0f;
		return csMathManager.GetHeroDamage(_isCritical, _damage, _target.GetDef(), resist, fieldResist,
			GetValue(csHeroInfoManager.mKey_CharacterPiercePercent), GetValue(csHeroInfoManager.mKey_FieldPiercePercent),
			criticalValue, GetDamageMulAddValue());
	}

	protected float GetDamageMulAddValue()
	{
		return GetValue(mAttackType == "AP" ? csHeroInfoManager.mKey_DamageMulAddValue_AP : csHeroInfoManager.mKey_DamageMulAddValue_AD);
	}

	/// <summary>
	/// One melee hit on _target, reported to the attacker's passive skills as a normal attack.
	/// </summary>
	protected void HitTarget(csCharacterBase _target, bool _isCritical, float _damageRate)
	{
		int damage = GetHeroDamage(_isCritical, GetValue(csHeroInfoManager.mKey_AtkDamage) * _damageRate, _target);
		_target.Hit(damage, mAttackType, mCharacter,
			_isCritical ? csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_CRITICAL : csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK,
			false, true, mCharacter.GetValue("NormalAttackBloodsuckingValue"));
		csTeamPatternControl_Default team = mCharacter.GetComponent<csTeamPatternControl_Default>();
		if (team)
		{
			team.SendMessageToPassiveSkill(_isCritical ? "NormalAttack_Cri" : "NormalAttack", _target);
		}
	}

	void OnDestroy()
	{
		if (mFindTargetPattern)
		{
			Destroy(mFindTargetPattern);
		}
	}
}
