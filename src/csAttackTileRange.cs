/*
 * Gathers every live character of the target's side from each searched tile that holds the current
 * target, with no duplicates, and strikes each one once through HitTarget with the same critical
 * roll and damage rate.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Melee swing (sword, spear, hook, ...): hits every live character of the target's side standing
/// on the target's tile.
/// </summary>
public class csAttackTileRange : csAttackPatternBase
{
	public override void Attack(bool _isCritical, float _damageRate = 1f)
	{
		csCharacterBase target = mFindTargetPattern.mTarget;
		if (!target || !target.mIsAlive)
		{
			return;
		}
		List<csCharacterBase> targetList = new List<csCharacterBase>();
		foreach (csTile tile in mFindTargetPattern.mSearchTileList)
		{
			List<csCharacterBase> characterList = tile.GetCharacterList(mFindTargetPattern.GetTargetMask());
			// A searched tile counts only when the target stands on it, so characters on other
			// tiles in range are left alone.
			if (!characterList.Contains(target))
			{
				continue;
			}
			foreach (csCharacterBase character in characterList)
			{
				if (character && character.mIsAlive && !targetList.Contains(character))
				{
					targetList.Add(character);
				}
			}
		}
		// When no searched tile lists the target, the target alone is still hit.
		if (targetList.Count == 0)
		{
			targetList.Add(target);
		}
		foreach (csCharacterBase character in targetList)
		{
			// Life is read again right before each hit, since the list was gathered before any
			// damage was dealt.
			if (character.mIsAlive)
			{
				HitTarget(character, _isCritical, _damageRate);
			}
		}
	}
}
