/*
 * Adds a finishing strike to the holder's normal attacks on living enemies. At 30% HP or below, a
 * roll against mSkillValue[0] percent deals a hit scaled by mSkillValue[1]. At 10% HP or below, a
 * separate roll against mSkillValue[2] deals a hit scaled by mSkillValue[3]. Each strike makes its
 * own critical roll, and the pooled FX_sk_80_1 effect is shown once at the midpoint between the
 * target's transform and its HP bar position.
 */
using UnityEngine;

public class cssk_128 : csPassiveSkill
{
    public cssk_128() { }

    protected override void MyAwake()
    {
        this.mSkillKey = "sk_128";
        this.mSkillValueCount = 4;

        // Declares the pooled effect resource that Listener later fetches by the same key.
        this.mResourceKeyList.Add("FX_sk_80_1");
    }

    public override void Listener(string _tag, csCharacterBase _target)
    {
        base.Listener(_tag, _target);

        if ((_tag == "NormalAttack_Cri")
            || (_tag == "NormalAttack"))
        {
            if (_target
                && _target.mIsAlive
                && _target.mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY)
            {
                bool mIsSkillActive = false;

                // Halfway between the target's origin and its HP bar, computed before any strike
                // lands.
                Vector3 mCenterPosition = _target.mTransform.position + ((_target.mHpBarPosition.position - _target.mTransform.position) * 0.5f);

                // 처형
                if (_target.GetHPRatio() <= 0.3f)
                {
                    if (UnityEngine.Random.Range(0.0f, 100.0f) < mSkillValue[0])
                    {
                        mIsSkillActive = true;
                        
                        // Random.Range with ints excludes the top value, giving 0 to 99, so a
                        // critical percent of 25 makes 25 of the 100 outcomes critical.
                        bool mIsCritical = (UnityEngine.Random.Range(0, 100) < mUseCharacter.mAttackPattern.GetValue(csHeroInfoManager.mKey_CriticalPercent)) == true;

                        int mDamage = mUseCharacter.mAttackPattern.GetHeroDamage(mIsCritical, mSkillValue[1], _target);
                        // When Hit returns true, the effect is shown here and the method returns,
                        // so the 10% check does not run; when Hit returns false,
                        // SetTargetCondition is applied to the target.
                        if (_target.Hit(mDamage, "AD", (this.mUseCharacter.mCharacter) as csCharacterBase, mIsCritical == false ? csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK : csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_CRITICALATTACK, false, true, 0.0f) == false)
                        {
                            SetTargetCondition(_target);
                        }
                        else
                        {
                            csEffectBase mEffect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("FX_sk_80_1");
                            if (mEffect)
                            {
                                mEffect.ShowEffect(SA_Extensions_Vector3.ResetZCoord(mCenterPosition), 0.0f);
                            }

                            return;
                        }
                    }
                }

                // 즉사
                if (_target.GetHPRatio() <= 0.1f)
                {
                    // The HP ratio tested just above is read after any first strike, so a target
                    // at 25% can be brought under 10% and face this roll in the same attack.
                    if (UnityEngine.Random.Range(0.0f, 100.0f) < mSkillValue[2])
                    {
                        mIsSkillActive = true;

                        bool mIsCritical = (UnityEngine.Random.Range(0, 100) < mUseCharacter.mAttackPattern.GetValue(csHeroInfoManager.mKey_CriticalPercent)) == true;

                        int mDamage = mUseCharacter.mAttackPattern.GetHeroDamage(mIsCritical, mSkillValue[3], _target);
                        if (_target.Hit(mDamage, "AD", (this.mUseCharacter.mCharacter) as csCharacterBase, mIsCritical == false ? csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK : csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_CRITICALATTACK, false, true, 0.0f) == false)
                        {
                            SetTargetCondition(_target);
                        }
                    }
                }

                // Reached only when no first strike returned early; a single effect covers one or
                // both strikes.
                if (mIsSkillActive)
                {
                    csEffectBase mEffect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("FX_sk_80_1");
                    if (mEffect)
                    {
                        mEffect.ShowEffect(SA_Extensions_Vector3.ResetZCoord(mCenterPosition), 0.0f);
                    }
                }
            }
        }
    }
}
