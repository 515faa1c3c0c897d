/*
 * When activated, the skill takes a pooled csProjectile_sk_12 and shoots it at the target. Its
 * damage is scaled from the values of the user's attack pattern. MyAwake sets the skill key,
 * declares two skill values and lists the projectile and explosion resources the skill needs.
 */
using UnityEngine;

/// <summary>
/// Attack skill: a fireball along the hero's row (csProjectile_sk_12) that deals mSkillValue[0] %
/// of the hero's attack to the first enemy it meets and mSkillValue[1] % to the 3×3 block around it.
/// </summary>
public class cssk_12 : csActiveSkillBase
{
    public cssk_12() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_12";
        mSkillValueCount = 2;
        mResourceKeyList.Add("Projectile_sk_12");
        mResourceKeyList.Add("FX_sk_12_Explosion");
    }

    public override void ActiveSkill(csCharacterBase _target)
    {
        csAttackPatternBase attack = mUseCharacter.mAttackPattern;
        csProjectile_sk_12 projectile = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csProjectile_sk_12>("Projectile_sk_12");
        // If the pool gives no projectile or the user has no attack pattern, the skill does
        // nothing.
        if (!projectile || !attack)
        {
            return;
        }
        // A pooled projectile with no positive speed is given 10.
        if (projectile.mSpeed <= 0f)
        {
            projectile.mSpeed = 10f;
        }
        csCharacterBase character = mUseCharacter.mCharacter;
        // Both damage figures are percentages of this attack value. With an attack of 200,
        // mSkillValue[0] = 150 gives 200 * 150 * 0.01 = 300 on the direct hit, and mSkillValue[1]
        // = 50 gives 100 to the area. Critical, pierce, equip damage and the damage multiplier
        // also come from the pattern. The multiplier uses the AP key only for the type "AP"; any
        // other type uses the AD key.
        float damage = attack.GetValue(csHeroInfoManager.mKey_AtkDamage);
        string attackType = attack.GetAttackType();
        // The projectile starts at the character's shoot point when one is set, and otherwise at
        // the character's own position.
        projectile.Shoot(character.mProjectileShootPosition ? character.mProjectileShootPosition.position : character.mTransform.position, _target,
            damage * mSkillValue[0] * 0.01f, attack.GetValue(csHeroInfoManager.mKey_CriticalPercent), attack.GetValue(csHeroInfoManager.mKey_CriticalValue),
            attack.GetValue(csHeroInfoManager.mKey_CharacterPiercePercent), attack.GetValue(csHeroInfoManager.mKey_FieldPiercePercent), character.GetEquipDamage(),
            attack.GetValue(attackType == "AP" ? csHeroInfoManager.mKey_DamageMulAddValue_AP : csHeroInfoManager.mKey_DamageMulAddValue_AD),
            attackType, character, 1f, damage * mSkillValue[1] * 0.01f, string.Empty, mConditionStringList);
    }
}
