/*
 * Holds one attack or move pattern instance per type, filled in Awake, and returns that same
 * instance to every caller of GetComponent.
 */
using System.Collections.Generic;

public class csComponentManager : csSingleton<csComponentManager>
{
	public Dictionary<csStaticValue.ATKCOMTYPE, csAttackPatternBase> mAttackComContainer = new Dictionary<csStaticValue.ATKCOMTYPE, csAttackPatternBase>();

	public Dictionary<csStaticValue.MOVECOMTYPE, csMovePatternBase> mMoveComContainer = new Dictionary<csStaticValue.MOVECOMTYPE, csMovePatternBase>();

	private void Awake()
	{
		// DEFAULT attack is registered as null, so it returns null just as an unregistered type
		// does; only the DEFAULT move type is registered.
		mAttackComContainer[csStaticValue.ATKCOMTYPE.ATKCOMTYPE_DEFAULT] = null;
		mAttackComContainer[csStaticValue.ATKCOMTYPE.ATKCOMTYPE_NORMAL_APPROACH] = new csNormalAttack();
		mAttackComContainer[csStaticValue.ATKCOMTYPE.ATKCOMTYPE_PROJECTILE] = new csAttackProjectile();
		mMoveComContainer[csStaticValue.MOVECOMTYPE.MOVECOMTYPE_DEFAULT] = new csMoveFrontDirection();
	}

	public csAttackPatternBase GetComponent(csStaticValue.ATKCOMTYPE _type)
	{
		if (mAttackComContainer.ContainsKey(_type))
		{
			return mAttackComContainer[_type];
		}
		return null;
	}

	public csMovePatternBase GetComponent(csStaticValue.MOVECOMTYPE _type)
	{
		if (mMoveComContainer.ContainsKey(_type))
		{
			return mMoveComContainer[_type];
		}
		return null;
	}
}
