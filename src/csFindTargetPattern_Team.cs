using UnityEngine;

/// <summary>
/// Search by distance rather than by tiles, for units that are not held to a tile row (summoned
/// monsters): the nearest live character of the other side within reach.
/// </summary>
public class csFindTargetPattern_Team : csFindTargetPattern_Tile
{
	public override bool FindTarget()
	{
		mTarget = null;
		float nearest = GetAtkRange();
		foreach (csCharacterBase character in csCharacterContainer.GetInstance().GetCharacterContainer(GetTargetMask()))
		{
			if (!character || !character.mIsAlive)
			{
				continue;
			}
			float distance = csMathManager.GetDistance(mCharacter, character);
			if (distance <= nearest)
			{
				nearest = distance;
				mTarget = character;
			}
		}
		return mTarget != null;
	}
}
