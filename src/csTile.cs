/*
 * Represents one grid cell. It tracks the characters standing on it, grouped by identity flag,
 * plus an optional team character and an optional obstacle. Enable and movable flags are set from
 * outside. Whenever the enable flag or the occupants change, the idle sprite is shown or hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class csTile : MonoBehaviour {
	
	public csTile		mNextTile;

	private int			mIndex;
	
	public Transform	mTransform;
	public UnityEngine.UI.Image mSpriteRenderer;
	public SpriteRenderer mIdleRenderer;
	public csCharacterBase mTeamCharacter;

	/// <summary>
	/// Awake fills this with one list each for TEAM, ENEMY and TEAM_SUMMONED. No list exists for
	/// NEUTRAL.
	/// </summary>
	public Dictionary<csStaticValue.CHARACTERIDENTITY, List<csCharacterBase>> mCharacterContainer = new Dictionary<csStaticValue.CHARACTERIDENTITY, List<csCharacterBase>>();
	
	public Vector2 mMonsterMoveDirection = Vector2.left;
	
	private bool mIsEnableTile;
	private bool mIsAbleMove;

	public csObstacle mObstacle;

	public bool IsEnableTile()
	{
		return mIsEnableTile;
	}

	public bool IsAbleMove()
	{
		return mIsAbleMove;
	}

	public void SetTileEnable(bool _enable)
	{
		mIsEnableTile = _enable;
		RefreshIdleTile();
	}
	
	public void SetTileMoveState(bool _enable)
	{
		mIsAbleMove = _enable;
	}
	
	public void SetIndex(int _index)
	{
		mIndex = _index;
	}
	
	public int GetIndex()
	{
		return mIndex;
	}
	
	void Awake()
	{
		mTransform = transform;

		// Visits the flags 1, 2 and 4, stopping before END (8).
		for (int nCnt = 1;  nCnt < (int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_END; nCnt <<= 1)
		{
			mCharacterContainer[(csStaticValue.CHARACTERIDENTITY)nCnt] = new List<csCharacterBase>();
		}
	}
	
	/// <summary>
	/// The argument is a bitmask. For example, 3 collects the TEAM and ENEMY lists. The result is a
	/// new list, so callers may change it without touching the tile's containers.
	/// </summary>
	public List<csCharacterBase> GetCharacterList(int _characterIdentity)
	{
		List<csCharacterBase> _characterContainer = new List<csCharacterBase>();

		for (int nCnt = 1;  nCnt < (int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_END; nCnt <<= 1)
		{
			if ((_characterIdentity & nCnt) == nCnt && mCharacterContainer.ContainsKey((csStaticValue.CHARACTERIDENTITY)nCnt))
			{
				_characterContainer.AddRange(new List<csCharacterBase>(mCharacterContainer[(csStaticValue.CHARACTERIDENTITY)nCnt]));
			}
		}
		return _characterContainer;
	}

	public bool IsTileClean()
	{
		// Relies on Unity's object truthiness, so a destroyed character or obstacle also counts as
		// absent.
		return (!mTeamCharacter && !mObstacle);
	}

	public void AddCharacter(csCharacterBase _character)
	{
		// Skips duplicates. A character whose identity has no list, such as NEUTRAL, makes the
		// dictionary indexer throw.
		if (!mCharacterContainer[_character.mCharacterIdentity].Contains(_character))
		{
			mCharacterContainer[_character.mCharacterIdentity].Add(_character);
		}

		RefreshIdleTile();
	}

	public void RemoveCharacter(csCharacterBase _character)
	{
		if (mCharacterContainer[_character.mCharacterIdentity].Contains(_character))
		{
			mCharacterContainer[_character.mCharacterIdentity].Remove(_character);
		}

		RefreshIdleTile();
	}

	public void RefreshIdleTile()
	{
		if (mIdleRenderer)
		{
			if (mIsEnableTile)
				mIdleRenderer.gameObject.SetActive(true);
			else
				mIdleRenderer.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Returns true if the tile has no obstacle, or if this hit destroys it. In that case the
	/// obstacle reference is cleared.
	/// </summary>
	public bool AttackObstacle(int _damage, csCharacterBase _attackCharacter)
	{
		if (mObstacle)
		{
			if (mObstacle.Hit(_damage, _attackCharacter))
			{
				mObstacle = null;
				return true;
			}
		}
		else
		{
			return true;
		}
		return false;
	}
}
