using UnityEngine;

/// <summary>
/// A healer's search: the tiles around it, on every side, within reach; the target is the ally on
/// them with the lowest HP ratio below full (none while everyone is at full HP).
/// </summary>
public class csFindTargetPattern_Healler : csFindTargetPattern_Tile
{
	public void RefreshSearchTile()
	{
		mSearchTileList.Clear();
		if (!mCharacter || mCharacter.mTile.Count == 0)
		{
			return;
		}
		float range = GetAtkRange();
		foreach (csTile tile in csPlayGameController.GetInstance().mTileController.GetTileContainer())
		{
			Vector3 gap = tile.mTransform.position - mCharacter.mTransform.position;
			gap.z = 0f;
			if (mCharacter.mTile.Contains(tile) || gap.magnitude <= range)
			{
				mSearchTileList.Add(tile);
			}
		}
	}

	public override void RefreshSearchTile(string _attackType)
	{
		RefreshSearchTile();
	}

	public override bool FindTarget()
	{
		mTarget = null;
		float lowestRatio = 1f;
		int allyMask = (int)mCharacter.mCharacterIdentity;
		if (mCharacter.mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM)
		{
			allyMask |= (int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM_SUMMONED;
		}
		foreach (csTile tile in mSearchTileList)
		{
			foreach (csCharacterBase character in tile.GetCharacterList(allyMask))
			{
				if (character && character.mIsAlive && character.GetHPRatio() < lowestRatio)
				{
					lowestRatio = character.GetHPRatio();
					mTarget = character;
				}
			}
		}
		return mTarget != null;
	}
}
