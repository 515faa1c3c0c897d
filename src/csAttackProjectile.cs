using UnityEngine;

/// <summary>
/// Shoots a pooled projectile at the found target (arrows, magic). The projectile named by
/// mProjectileType deals the damage when it lands; a fireball prefab explodes over one tile.
/// </summary>
public class csAttackProjectile : csAttackPatternBase
{
	public csStaticValue.PROJECTILETYPE mProjectileType = csStaticValue.PROJECTILETYPE.PROJECTILE_NORMAL;
	public string mHitEffectString = string.Empty;

	public override void Attack(bool _isCritical, float _damageRate = 1f)
	{
		csCharacterBase target = mFindTargetPattern.mTarget;
		if (!target || !target.mIsAlive)
		{
			return;
		}
		csProjectileBase projectile = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csProjectileBase>(GetProjectileName(mProjectileType));
		if (!projectile)
		{
			return;
		}
		Vector3 shootPosition = mCharacter.mProjectileShootPosition ? mCharacter.mProjectileShootPosition.position : mCharacter.mTransform.position;
		float damage = GetValue(csHeroInfoManager.mKey_AtkDamage) * _damageRate;
		// The controller has already rolled the critical; the projectile rolls against 100 or 0.
		float criticalPercent = _isCritical ? 100f : 0f;
		float criticalValue = GetValue(csHeroInfoManager.mKey_CriticalValue);
		float pierce = GetValue(csHeroInfoManager.mKey_CharacterPiercePercent);
		float fieldPierce = GetValue(csHeroInfoManager.mKey_FieldPiercePercent);
		csProjectile_Fireball fireball = projectile as csProjectile_Fireball;
		if (fireball)
		{
			fireball.ShootFireball(shootPosition, target, damage, criticalPercent, criticalValue, pierce, fieldPierce, mCharacter.GetEquipDamage(), GetDamageMulAddValue(), GetAttackType(), mCharacter, csStaticValue.TILESIZE_X, damage, mHitEffectString, null);
		}
		else
		{
			projectile.Shoot(shootPosition, target, damage, criticalPercent, criticalValue, pierce, fieldPierce, mCharacter.GetEquipDamage(), GetDamageMulAddValue(), GetAttackType(), mCharacter, mHitEffectString, null);
		}
	}

	/// <summary>
	/// The pool names the hero controller loads for each type.
	/// </summary>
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
