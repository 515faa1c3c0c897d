using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the target on the search tiles: the character's own tiles and the tiles within reach on its
/// own rows, ahead or behind (the attack turns to a target behind); an arrow, which lobs, reaches every row within reach. The
/// target is the nearest live character of the other side on those tiles. Reach is the attack range
/// stat plus added range, counted in tiles, and never less than one tile.
/// </summary>
public class csFindTargetPattern_Tile : MonoBehaviour
{
	public csCharacterBase mCharacter;
	public csCharacterBase mTarget;
	public List<csTile> mSearchTileList = new List<csTile>();

	protected float mOriAtkRange = -1f;
	protected float mAddAtkRange = 0f;
	private string mAttackType = string.Empty;

	public void SetOriAtkRagne(float _range) { mOriAtkRange = _range; }
	public void AddAtkRange(float _value) { mAddAtkRange += _value; }
	public void SubAtkRange(float _value) { mAddAtkRange -= _value; }

	public float GetAtkRange()
	{
		float range = mOriAtkRange >= 0f ? mOriAtkRange : (mCharacter ? mCharacter.GetValue(csHeroInfoManager.mKey_AtkRange) : 0f);
		return Mathf.Max(range + mAddAtkRange, 1f) * csStaticValue.TILESIZE_X;
	}

	public void RefreshAtkRange()
	{
		RefreshSearchTile(mAttackType);
	}

	/// <summary>
	/// Monsters look for heroes and their summons; the others look for monsters.
	/// </summary>
	public int GetTargetMask()
	{
		if (mCharacter && mCharacter.mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY)
		{
			return (int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM | (int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM_SUMMONED;
		}
		return (int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY;
	}

	public virtual void RefreshSearchTile(string _attackType)
	{
		mAttackType = _attackType;
		mSearchTileList.Clear();
		if (!mCharacter || mCharacter.mTile.Count == 0)
		{
			return;
		}
		float range = GetAtkRange();
		foreach (csTile tile in csPlayGameController.GetInstance().mTileController.GetTileContainer())
		{
			if (mCharacter.mTile.Contains(tile))
			{
				mSearchTileList.Add(tile);
				continue;
			}
			Vector3 gap = tile.mTransform.position - mCharacter.mTransform.position;
			gap.z = 0f;
			bool inReach = (_attackType == "Arrow") ? gap.magnitude <= range : (IsOnMyRow(tile) && Mathf.Abs(gap.x) <= range);
			if (inReach)
			{
				mSearchTileList.Add(tile);
			}
		}
	}

	protected bool IsOnMyRow(csTile _tile)
	{
		foreach (csTile myTile in mCharacter.mTile)
		{
			if (myTile && myTile.GetIndex() / csStaticValue.TILECNT_X == _tile.GetIndex() / csStaticValue.TILECNT_X)
			{
				return true;
			}
		}
		return false;
	}

	public virtual bool FindTarget()
	{
		mTarget = null;
		float nearest = float.MaxValue;
		foreach (csTile tile in mSearchTileList)
		{
			foreach (csCharacterBase character in tile.GetCharacterList(GetTargetMask()))
			{
				if (!character || !character.mIsAlive)
				{
					continue;
				}
				float distance = csMathManager.GetDistance(mCharacter, character);
				if (distance < nearest)
				{
					nearest = distance;
					mTarget = character;
				}
			}
		}
		return mTarget != null;
	}
}
