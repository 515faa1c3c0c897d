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

	/// <summary>
	/// Nothing animates outside Unity, so a character whose renderer brought no clip events gets the
	/// plain timing its controller steps through (in attack-speed scaled time): "Attack" at 0.5 and
	/// "End" at 1.0 on the attack clip, and the one event of the Die clip at 1 s.
	/// </summary>
	void Start()
	{
		if (mCharacter && mCharacter.mPatternControlCom)
		{
			Dictionary<string, AnimationClip> clips = mCharacter.mPatternControlCom.mAnimationClipContainer;
			SetDefaultClip(clips, "attack", new string[] { "Attack", "End" }, new float[] { 0.5f, 1f });
			SetDefaultClip(clips, "Die", new string[] { "Die" }, new float[] { 1f });
		}
	}

	private static void SetDefaultClip(Dictionary<string, AnimationClip> _clips, string _actionKey, string[] _names, float[] _times)
	{
		if (_clips.ContainsKey(_actionKey) && _clips[_actionKey] && _clips[_actionKey].events.Length > 0)
		{
			return;
		}
		AnimationClip clip = new AnimationClip();
		clip.name = _actionKey;
		AnimationEvent[] events = new AnimationEvent[_names.Length];
		for (int i = 0; i < _names.Length; ++i)
		{
			events[i] = new AnimationEvent();
			events[i].stringParameter = _names[i];
			events[i].time = _times[i];
		}
		clip.events = events;
		_clips[_actionKey] = clip;
	}

	void OnDestroy()
	{
		if (mFindTargetPattern)
		{
			Destroy(mFindTargetPattern);
		}
	}
}
