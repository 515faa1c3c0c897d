using UnityEngine;

/// <summary>
/// Damage over time on one character (bleeding, poison, skill dots), one component per tag: a hit every
/// interval until the lead time runs out, then it removes itself through the character.
/// </summary>
public class csDotDamageObject : MonoBehaviour
{
	float mDamage;
	float mRestTime;
	float mInterval;
	float mIntervalTimer;
	string mAttackType = string.Empty;
	csStaticValue.DAMAGEFONTTYPE mFontType;
	csCharacterBase mCharacter;
	string mTag = string.Empty;
	bool mIsTrueDamage;
	csEffectBase mEffect;

	public void SetDotDamageObject(float _damage, float _leadTime, float _damageInterval, string _attackType, csStaticValue.DAMAGEFONTTYPE _damageFontType, csCharacterBase _character, string _tag, bool _isTrueDamage = false, csEffectBase _effect = null)
	{
		mDamage = _damage;
		mRestTime = _leadTime;
		mInterval = Mathf.Max(0.05f, _damageInterval);
		mIntervalTimer = mInterval;
		mAttackType = _attackType;
		mFontType = _damageFontType;
		mCharacter = _character;
		mTag = _tag;
		mIsTrueDamage = _isTrueDamage;
		mEffect = _effect;
		if (mEffect != null)
		{
			mEffect.ShowEffect(mCharacter);
		}
	}

	public void RefreshDotDamageObject(float _damage, float _leadTime)
	{
		mDamage = _damage;
		mRestTime = _leadTime;
	}

	void Update()
	{
		if (mCharacter == null || !mCharacter.mIsAlive)
		{
			return;
		}
		float deltaTime = csTimeManager.deltaTime;
		mRestTime -= deltaTime;
		mIntervalTimer -= deltaTime;
		if (mIntervalTimer <= 0f)
		{
			mIntervalTimer += mInterval;
			// True damage ignores the character's reduction: the hit is raised so that it lands in full.
			float damage = mDamage;
			if (mIsTrueDamage)
			{
				float reduce = mCharacter.GetDamageReduceValue(mAttackType, false);
				damage = reduce < 100f ? mDamage * 100f / (100f - reduce) : mDamage;
			}
			if (mCharacter.Hit(damage, mAttackType, null, mFontType, false, false))
			{
				return;
			}
		}
		if (mRestTime <= 0f)
		{
			if (mEffect != null)
			{
				mEffect.DestroyEffect();
				mEffect = null;
			}
			mCharacter.RemoveDotDagageObject(mTag);
		}
	}

	void OnDestroy()
	{
		if (mEffect != null)
		{
			mEffect.DestroyEffect();
		}
	}
}
