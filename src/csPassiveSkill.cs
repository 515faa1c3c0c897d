using UnityEngine;

/// <summary>
/// A skill that acts by itself. Its effects start (SetPassiveSkill) once, when its hero first
/// starts acting on the field, so that the hero already stands on its tiles.
/// </summary>
public abstract class csPassiveSkill : csSkillBase
{
	private bool mIsSetPassive = false;

	public void NotifyCharacterStartAction()
	{
		if (!mIsSetPassive)
		{
			mIsSetPassive = true;
			SetPassiveSkill();
		}
	}

	public virtual void SetPassiveSkill() { }
}
