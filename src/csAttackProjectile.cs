using UnityEngine;

/// <summary>
/// Shoots a pooled projectile at the found target; the projectile deals the damage when it lands.
/// Arrows are lobbed (csHighAngleArrow); the other types fly straight along the row
/// (csProjectile_NormalAttack) under the pool name the hero controller loads for the type.
/// </summary>
public class csAttackProjectile : csAttackPatternBase
{
	// Flight speed for a projectile whose prefab sets none (units a second).
	private const float DEFAULT_PROJECTILE_SPEED = 10f;

	public csStaticValue.PROJECTILETYPE mProjectileType = csStaticValue.PROJECTILETYPE.PROJECTILE_NORMAL;
	public string mHitEffectString = string.Empty;

	public override void Attack(bool _isCritical, float _damageRate = 1f)
	{
		csCharacterBase target = mFindTargetPattern.mTarget;
		if (!target || !target.mIsAlive)
		{
			return;
		}
		csObjectPoolController pool = csPlayGameController.GetInstance().mObjectPoolController;
		csProjectileBase projectile = (mProjectileType == csStaticValue.PROJECTILETYPE.PROJECTILE_ARROW)
			? (csProjectileBase)pool.GetDisableObject<csHighAngleArrow>(GetProjectileName(mProjectileType))
			: pool.GetDisableObject<csProjectile_NormalAttack>(GetProjectileName(mProjectileType));
		if (!projectile)
		{
			return;
		}
		if (projectile.mSpeed <= 0f)
		{
			projectile.mSpeed = DEFAULT_PROJECTILE_SPEED;
		}
		Vector3 shootPosition = mCharacter.mProjectileShootPosition ? mCharacter.mProjectileShootPosition.position : mCharacter.mTransform.position;
		// The controller has already rolled the critical, so the projectile rolls against 100 or 0.
		projectile.Shoot(shootPosition, target, GetValue(csHeroInfoManager.mKey_AtkDamage) * _damageRate, _isCritical ? 100f : 0f,
			GetValue(csHeroInfoManager.mKey_CriticalValue), GetValue(csHeroInfoManager.mKey_CharacterPiercePercent),
			GetValue(csHeroInfoManager.mKey_FieldPiercePercent), mCharacter.GetEquipDamage(), GetDamageMulAddValue(),
			GetAttackType(), mCharacter, mHitEffectString, null);
	}

	public static string GetProjectileName(csStaticValue.PROJECTILETYPE _type)
	{
		switch (_type)
		{
			case csStaticValue.PROJECTILETYPE.PROJECTILE_ARROW: return "Projectile_HighAngleArrow";
			case csStaticValue.PROJECTILETYPE.PROJECTILE_Light_Blazing: return "Projectile_NormalAttack01";
			case csStaticValue.PROJECTILETYPE.PROJECTILE_Fire_Blazing: return "Projectile_NormalAttack02";
			case csStaticValue.PROJECTILETYPE.PROJECTILE_Dark_Missile: return "Projectile_NormalAttack03";
			case csStaticValue.PROJECTILETYPE.PROJECTILE_WindCut: return "Projectile_NormalAttack04";
			case csStaticValue.PROJECTILETYPE.PROJECTILE_Blood_Blazing: return "Projectile_NormalAttack05";
			case csStaticValue.PROJECTILETYPE.PROJECTILE_Water: return "Projectile_NormalAttack06";
			case csStaticValue.PROJECTILETYPE.PROJECTILE_Light_Missile: return "Projectile_NormalAttack07";
			case csStaticValue.PROJECTILETYPE.PROJECTILE_Water_Blazing: return "Projectile_NormalAttack01_2";
			case csStaticValue.PROJECTILETYPE.PROJECTILE_Dark_Blazing: return "Projectile_NormalAttack01_3";
			default: return "Projectile_NormalAttack";
		}
	}
}
