/*
 * Sets up one monster from its table row, gives it stats and attack and move components, and runs
 * a per-frame loop until it dies. SetCharacterInfo reads size, flying, attack type, score, gold
 * and move speed and keeps the row in mInfo. RefreshCharacterInfo builds the stat container from
 * that row, so it must run after SetCharacterInfo; before that, GetInfo finds nothing and falls
 * back to defaults. StartAction starts the Action coroutine, which refreshes the tiles the monster
 * holds, then either charges and makes an attack or takes a step. CharacterDie pays the gold and
 * score and runs Die, which releases the tiles and calls InvokeReturnObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives one monster (Monster table row). It walks left along its rows, taking the tiles it covers so
/// heroes can find it, and stops to attack: a hero or summon in its AtkRange first, else an obstacle in
/// its way, else the castle once it reaches the wall. Stats grow LEVEL_UP_PERCENT per level above 1.
/// </summary>
public class csMonsterPatternControl_Default : csPatternControlBase
{
	const float LEVEL_UP_PERCENT = 10f;

	public csAttackPatternBase mAttackPattern;
	public csMovePatternBase mMovePattern;
	public bool mIsFlying;

	Dictionary<string, string> mInfo = new Dictionary<string, string>();
	int mScore;
	int mGold;
	float mMoveSpeed = 1f;
	float mAttackTimer;
	string mAttackType = "AD";

	public override void SetCharacterInfo(Dictionary<string, string> _info)
	{
		mInfo = _info;
		base.SetCharacterInfo(_info);
		// For an ID of 1234 the offset is 34 - 50 = -16.
		mCharacter.SetTempIDZVAlue((mCharacter.mID % 100f) - 50f);

		mCharacterSizeX = 1;
		mCharacterSizeY = 1;
		string size = GetInfo("Size", "1");
		// "AxB" gives columns and rows, as the tutorial's spawn reads Size[2]; a plain scale such as "1.5" is one tile.
		if (size.Length >= 3 && !size.Contains("."))
		{
			// Each size digit is read as one character, so only sizes from 1 to 9 parse: "3x2"
			// gives 3 columns and 2 rows. The row count is clamped to TILECNT_Y.
			mCharacterSizeX = Mathf.Max(1, size[0] - '0');
			mCharacterSizeY = Mathf.Clamp(size[2] - '0', 1, csStaticValue.TILECNT_Y);
		}
		mIsFlying = GetInfo("Fly", "N") == "Y";
		mAttackType = GetInfo("Att_Pro", "AD");
		int.TryParse(GetInfo("Score", "0"), out mScore);
		int.TryParse(GetInfo("Gold", "0"), out mGold);
		float.TryParse(GetInfo("Move_Sp", "1"), out mMoveSpeed);
	}

	string GetInfo(string _key, string _default)
	{
		string value;
		// A missing key, the text "null" and an empty cell are all treated alike and return the
		// default.
		return (mInfo.TryGetValue(_key, out value) && value != "null" && value != string.Empty) ? value : _default;
	}

	float GetInfoFloat(string _key)
	{
		float value = 0f;
		// A value that does not parse reads as 0, because TryParse sets its out value to 0 when it
		// fails.
		float.TryParse(GetInfo(_key, "0"), out value);
		return value;
	}

	public override void RefreshCharacterInfo()
	{
		base.RefreshCharacterInfo();

		Dictionary<string, float> valueContainer = new Dictionary<string, float>();
		// Only Hp, AtkDamage and Def get a per-level rise. Speed, range and critical values get
		// only a base value.
		foreach (string key in new string[] { csHeroInfoManager.mKey_Hp, csHeroInfoManager.mKey_AtkDamage, csHeroInfoManager.mKey_Def })
		{
			valueContainer["Ori_" + key] = GetInfoFloat(key);
			valueContainer["UpValue_" + key] = LEVEL_UP_PERCENT;
		}
		// These floors keep the attack timer moving and give an attack range of at least one tile.
		valueContainer["Ori_" + csHeroInfoManager.mKey_AtkSpeed] = Mathf.Max(0.1f, GetInfoFloat(csHeroInfoManager.mKey_AtkSpeed));
		valueContainer["Ori_" + csHeroInfoManager.mKey_AtkRange] = Mathf.Max(1f, GetInfoFloat(csHeroInfoManager.mKey_AtkRange));
		valueContainer["Ori_" + csHeroInfoManager.mKey_CriticalPercent] = GetInfoFloat(csHeroInfoManager.mKey_CriticalPercent);
		valueContainer["Ori_" + csHeroInfoManager.mKey_CriticalValue] = csStaticValue.DEFAULT_CRITICAL_VALUE;
		mCharacter.SetValueContainer(valueContainer);
		// RefreshValue is given the number of levels above 1: a level 3 monster passes 2, and
		// level 0 or 1 passes 0.
		mCharacter.RefreshValue(Mathf.Max(0, mCharacter.GetLevel() - 1), false);

		SetComponents(mInfo);
	}

	protected override void SetComponents(Dictionary<string, string> _info)
	{
		base.SetComponents(_info);
		// Components are added only when missing, so a later refresh reuses them. Their mCharacter
		// and attack type are set again on each call.
		if (!mAttackPattern)
		{
			mAttackPattern = gameObject.AddComponent<csNormalAttack>();
			mAttackPattern.mFindTargetPattern = gameObject.AddComponent<csFindTargetPattern_Team>();
		}
		mAttackPattern.mCharacter = mCharacter;
		mAttackPattern.mFindTargetPattern.mCharacter = mCharacter;
		mAttackPattern.SetAttackType(mAttackType);
		if (!mMovePattern)
		{
			mMovePattern = gameObject.AddComponent<csMoveFrontDirection>();
		}
		mMovePattern.mCharacter = mCharacter;
		mMovePattern.SetMoveSpeed(mMoveSpeed);
	}

	protected override void RemoveComponents()
	{
		base.RemoveComponents();
		if (mAttackPattern)
		{
			// A destroyed component then tests false, so the next SetComponents call adds a new
			// one.
			Destroy(mAttackPattern);
		}
		if (mMovePattern)
		{
			Destroy(mMovePattern);
		}
	}

	public override void StartAction()
	{
		base.StartAction();
		mAttackTimer = 0f;
		StartCoroutine("Action");
	}

	IEnumerator Action()
	{
		mCurrentStateMethod = "Action";
		mCharacter.SetFrontDir(mCharacter.mOriFront);
		if (mCharacterRenderer && mCharacterRenderer.mCurrentTrigger != "Move")
		{
			mCharacterRenderer.SetTrigger("Move", 1f);
		}
		yield return null;

		while (true)
		{
			RefreshTile();
			csCharacterBase target = FindTarget();
			// Targets are chosen in a fixed order. Obstacles are searched only when no character
			// is in range, and the castle counts only when neither a character nor an obstacle is
			// found.
			csTile obstacleTile = target ? null : FindObstacleTile();
			bool isAtCastle = !target && obstacleTile == null && IsAtCastle();

			if (target || obstacleTile != null || isAtCastle)
			{
				// The timer grows by AtkSpeed per second and an attack fires at 1. With AtkSpeed 2
				// that is every 0.5 s. The timer is reset to 0, so any amount over 1 is lost.
				mAttackTimer += csTimeManager.deltaTime * mAttackPattern.GetValue(csHeroInfoManager.mKey_AtkSpeed);
				if (mAttackTimer >= 1f)
				{
					mAttackTimer = 0f;
					if (mCharacterRenderer)
					{
						mCharacterRenderer.SetTrigger("Attack", mCharacter.GetValue(csHeroInfoManager.mKey_AtkSpeed));
					}
					Attack(target, obstacleTile, isAtCastle);
					// If the monster is no longer alive after its attack, the loop ends here and
					// it does not move or attack again.
					if (!mCharacter.mIsAlive)
					{
						yield break;
					}
				}
			}
			else
			{
				// Walking clears the charge, so a newly met target always waits a full interval
				// before the first attack.
				mAttackTimer = 0f;
				if (mCharacterRenderer && mCharacterRenderer.mCurrentTrigger != "Move")
				{
					mCharacterRenderer.SetTrigger("Move", 1f);
				}
				mCharacter.SetFrontDir(mCharacter.mOriFront);
				mMovePattern.Move();
			}
			yield return null;
		}
	}

	void Attack(csCharacterBase _target, csTile _obstacleTile, bool _isAtCastle)
	{
		// With a CriticalPercent of 25, the roll in [0, 100) succeeds about a quarter of the time.
		bool isCritical = Random.Range(0f, 100f) < mAttackPattern.GetValue(csHeroInfoManager.mKey_CriticalPercent);
		float damage = mAttackPattern.GetValue(csHeroInfoManager.mKey_AtkDamage);
		float criticalValue = mAttackPattern.GetValue(csHeroInfoManager.mKey_CriticalValue);
		if (_target)
		{
			mAttackPattern.mFindTargetPattern.mTarget = _target;
			mAttackPattern.Attack(isCritical);
		}
		else if (_obstacleTile != null)
		{
			// Obstacle and castle damage does not go through csMathManager, so no def or resist
			// applies. For example, damage 33 with a critical value of 150 gives ceil(49.5) = 50.
			_obstacleTile.AttackObstacle(Mathf.CeilToInt(isCritical ? damage * criticalValue * 0.01f : damage), mCharacter);
		}
		else if (_isAtCastle)
		{
			csPlayGameController.GetInstance().SubCastleHP(Mathf.CeilToInt(isCritical ? damage * criticalValue * 0.01f : damage));
		}
	}

	List<int> GetRows()
	{
		List<int> rows = new List<int>();
		csTileController tileController = csPlayGameController.GetInstance().mTileController;
		// The probe point is raised by half a tile height for each row beyond the first, for
		// example half a tile for a 2-row body. Indices at or past TILECNT_Y are dropped.
		int firstRow = tileController.GetRowAtPosition(mCharacter.mTransform.position + Vector3.up * (mCharacterSizeY - 1) * csStaticValue.TILESIZE_Y * 0.5f);
		for (int i = 0; i < mCharacterSizeY && firstRow + i < csStaticValue.TILECNT_Y; ++i)
		{
			rows.Add(firstRow + i);
		}
		return rows;
	}

	/// <summary>The nearest living hero or summon on its rows, in front of it within AtkRange tiles.</summary>
	csCharacterBase FindTarget()
	{
		float range = mCharacter.GetValue(csHeroInfoManager.mKey_AtkRange) * csStaticValue.TILESIZE_X;
		float myX = mCharacter.mTransform.position.x;
		csCharacterBase found = null;
		float foundGap = float.MaxValue;
		List<int> rows = GetRows();
		int mask = (int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM | (int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM_SUMMONED;
		foreach (csCharacterBase character in csCharacterContainer.GetInstance().GetCharacterContainer(mask))
		{
			if (!character.mIsAlive || character.mTile.Count <= 0)
			{
				continue;
			}
			// A tile's row is its index divided by TILECNT_X.
			bool isOnRow = character.mTile.Exists(_tile => rows.Contains(_tile.GetIndex() / csStaticValue.TILECNT_X));
			float gap = myX - character.mTransform.position.x;
			// gap is how far the character stands to the left of this monster. Gaps from -0.5 tile
			// up to the range count, and the smallest gap wins. With a range of 2 tiles, a hero
			// half a tile behind the monster can still be chosen.
			if (isOnRow && gap >= -csStaticValue.TILESIZE_X * 0.5f && gap <= range && gap < foundGap)
			{
				found = character;
				foundGap = gap;
			}
		}
		return found;
	}

	csTile FindObstacleTile()
	{
		csTileController tileController = csPlayGameController.GetInstance().mTileController;
		// The probe is half a tile to the left on each of the monster's rows, and the first row
		// that holds an obstacle decides.
		Vector3 front = mCharacter.mTransform.position + Vector3.left * csStaticValue.TILESIZE_X * 0.5f;
		foreach (int row in GetRows())
		{
			front.y = tileController.GetRowY(row);
			csTile tile = tileController.GetTileAtPosition(front);
			if (tile != null && tile.mObstacle)
			{
				return tile;
			}
		}
		return null;
	}

	bool IsAtCastle()
	{
		// The monster counts as at the castle once it is within a quarter tile to the right of the
		// castle line.
		return mCharacter.mTransform.position.x <= csPlayGameController.GetInstance().mTileController.GetCastleLineX() + csStaticValue.TILESIZE_X * 0.25f;
	}

	/// <summary>Takes the tiles under its body, so tile searches see it, and leaves the ones it walked off.</summary>
	void RefreshTile()
	{
		csTileController tileController = csPlayGameController.GetInstance().mTileController;
		List<csTile> tiles = new List<csTile>();
		Vector3 position = mCharacter.mTransform.position;
		foreach (int row in GetRows())
		{
			for (int x = 0; x < mCharacterSizeX; ++x)
			{
				csTile tile = tileController.GetTileAtPosition(new Vector3(position.x + x * csStaticValue.TILESIZE_X, tileController.GetRowY(row), 0f));
				if (tile != null && !tiles.Contains(tile))
				{
					tiles.Add(tile);
				}
			}
		}
		// Tiles the monster has left drop it before the new set is added. mReferenceTile then
		// becomes the first tile found: the first row, at the monster's own x.
		foreach (csTile tile in mCharacter.mTile)
		{
			if (tile && !tiles.Contains(tile))
			{
				tile.RemoveCharacter(mCharacter);
			}
		}
		foreach (csTile tile in tiles)
		{
			tile.AddCharacter(mCharacter);
		}
		mCharacter.mTile.Clear();
		mCharacter.mTile.AddRange(tiles);
		mReferenceTile = tiles.Count > 0 ? tiles[0] : null;
	}

	public void KnockBack(Vector3 _direction)
	{
		if (!mCharacter.mIsAlive || mIsFlying)
		{
			return;
		}
		Vector3 position = mCharacter.mTransform.position;
		// A direction with x = 1 moves the monster half a tile toward +x. RefreshTile then updates
		// which tiles hold it, so searches match its new place.
		position.x += _direction.x * csStaticValue.TILESIZE_X * 0.5f;
		mCharacter.mTransform.position = position;
		RefreshTile();
	}

	public override void CharacterDie()
	{
		base.CharacterDie();
		csPlayGameController playGameController = csPlayGameController.GetInstance();
		// Gold is always passed on, even when it is 0. Score is added only when it is positive.
		playGameController.mStageController.AddMonsterReward(mGold);
		if (mScore > 0)
		{
			playGameController.AddScore(mScore);
		}
		StartCoroutine("Die");
	}

	IEnumerator Die()
	{
		mCurrentStateMethod = "Die";
		if (mCharacterRenderer)
		{
			mCharacterRenderer.SetTrigger("Die", 1f);
		}
		yield return null;
		float endTime = 0.5f;
		AnimationClip clip;
		// The wait is the time of the Die clip's first animation event, or 0.5 s when there is
		// none. ClearTiles runs before InvokeReturnObject.
		if (mAnimationClipContainer.TryGetValue("Die", out clip) && clip && clip.events.Length > 0)
		{
			endTime = clip.events[0].time;
		}
		float time = 0f;
		while (time < endTime)
		{
			time += csTimeManager.deltaTime;
			yield return null;
		}
		ClearTiles();
		mCharacter.InvokeReturnObject();
	}
}
