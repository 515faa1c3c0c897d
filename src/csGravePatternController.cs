/*
 * SetCharacterInfo reads Time, revivalCharacterKey and Score, RefreshCharacterInfo gives the grave
 * the Hp from its info as its only stat, and StartAction places it on the tile under it and starts
 * the countdown. Breaking it calls CharacterDie, which adds the score and clears it; surviving the
 * countdown raises the monster and clears it the same way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grave left by a monster that can come back (csCharacterFactory.CreateGrave): it lies on its tile
/// for "Time" seconds and, if nobody breaks it, raises the monster "revivalCharacterKey" in its place.
/// </summary>
public class csGravePatternController : csPatternControlBase
{
	Dictionary<string, string> mInfo = new Dictionary<string, string>();
	float mRevivalTime = 4f;
	string mRevivalCharacterKey = string.Empty;
	int mScore;

	public override void SetCharacterInfo(Dictionary<string, string> _info)
	{
		mInfo = _info;
		base.SetCharacterInfo(_info);
		// A Time that does not parse becomes 0, so the grave revives at once in WaitRevival.
		float.TryParse(_info["Time"], out mRevivalTime);
		mRevivalCharacterKey = _info["revivalCharacterKey"];
		int.TryParse(_info["Score"], out mScore);
	}

	public override void RefreshCharacterInfo()
	{
		base.RefreshCharacterInfo();
		// Only the Ori_ input is written; RefreshValue at 0 levels up works the HP out from it.
		float hp = 1f;
		float.TryParse(mInfo["Hp"], out hp);
		Dictionary<string, float> valueContainer = new Dictionary<string, float>();
		valueContainer["Ori_" + csHeroInfoManager.mKey_Hp] = hp;
		mCharacter.SetValueContainer(valueContainer);
		mCharacter.RefreshValue(0, false);
	}

	public override void StartAction()
	{
		base.StartAction();
		csTile tile = csPlayGameController.GetInstance().mTileController.GetTileAtPosition(mCharacter.mTransform.position);
		if (tile != null)
		{
			tile.AddCharacter(mCharacter);
			mCharacter.mTile.Add(tile);
			mReferenceTile = tile;
		}
		StartCoroutine("WaitRevival");
	}

	IEnumerator WaitRevival()
	{
		mCurrentStateMethod = "WaitRevival";
		float time = 0f;
		while (time < mRevivalTime)
		{
			time += csTimeManager.deltaTime;
			yield return null;
		}
		// A grave broken during the wait is already dead, so no monster comes.
		if (!mCharacter.mIsAlive)
		{
			yield break;
		}
		// The grave's score goes to the raised monster; it is not added here.
		csCharacterBase monster = csCharacterFactory.CreateMonsterCharacter(mRevivalCharacterKey, mCharacter.GetLevel(), mScore);
		if (monster)
		{
			monster.SummonCharacter(mCharacter.mTransform.position, Vector3.left, csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
			csCharacterContainer.GetInstance().InsertCharacter(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY, monster);
		}
		// Marked dead and taken off its tile so nothing targets it before it returns to the pool.
		mCharacter.mIsAlive = false;
		ClearTiles();
		mCharacter.InvokeReturnObject();
	}

	public override void CharacterDie()
	{
		base.CharacterDie();
		if (mScore > 0)
		{
			csPlayGameController.GetInstance().AddScore(mScore);
		}
		ClearTiles();
		mCharacter.InvokeReturnObject();
	}
}
