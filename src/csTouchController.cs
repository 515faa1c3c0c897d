/*
 * Turns field touches into hero summons, hero moves and spell casts through three selections: a
 * pending hero key, a pending spell card and a picked-up hero. Each selecting call clears the
 * other two. TouchTile uses up whichever is set, checking the spell first, then the hero key, then
 * the picked-up hero, and otherwise picks up the hero on the touched tile. SetHeroSummonState and
 * SetHeroMoveState switch summons and moves on or off and drop the selections they disable.
 * Summons and moves both require IsAbleStandTile, and a move tells every team hero's pattern
 * control which hero moved.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle field's touch input. A hero card or a spell card pressed in the hand arms this controller;
/// the next touched tile receives the hero or the spell. A tile touched with nothing armed picks up the
/// hero standing there (fires its "Battle" skills and shows its mini card); the next touched tile is where it moves.
/// TouchTile(index) is that touch, SummonHero / MoveHero / UseSpellCard do a whole drag at once.
/// </summary>
public class csTouchController : MonoBehaviour
{
	/// <summary>
	/// The summon flag is read only on the hero-key path of TouchTile and is not read on the spell
	/// path, though turning it off also drops a pending spell card. The move flag is read in
	/// TouchTile, MoveHero and MoveCharacter.
	/// </summary>
	bool mIsAbleSummon = true;
	bool mIsAbleMove = true;

	/// <summary>
	/// An empty string means no hero card is pending; TouchTile compares against string.Empty.
	/// </summary>
	string mSelectedHeroKey = string.Empty;
	csSelectCardItem mSelectedSpellCard;
	csCharacterBase mSelectedCharacter;

	public void SetHeroSummonState(bool _isEnable)
	{
		mIsAbleSummon = _isEnable;
		if (!_isEnable)
		{
			mSelectedHeroKey = string.Empty;
			mSelectedSpellCard = null;
		}
	}

	public void SetHeroMoveState(bool _isEnable)
	{
		mIsAbleMove = _isEnable;
		if (!_isEnable)
		{
			mSelectedCharacter = null;
		}
	}

	/// <summary>A hero card was pressed. "Tutorial" stands for the main hero (the tutorial's highlighted card).</summary>
	public void SetHeroButtonTouch(string _heroKey)
	{
		csCharacterSelectController selectController = csPlayGameController.GetInstance().mCharacterSelectController;
		if (_heroKey == "Tutorial")
		{
			// The main hero's key comes from the in-game info JSON at MainHero.HeroKey.
			_heroKey = selectController.GetIngameInfoJsonObject().GetField("MainHero").GetField("HeroKey").str;
		}
		mSelectedSpellCard = null;
		mSelectedCharacter = null;
		mSelectedHeroKey = _heroKey;
	}

	public void SetSpellCardButtonTouch(csSelectCardItem _cardItem)
	{
		mSelectedHeroKey = string.Empty;
		mSelectedCharacter = null;
		mSelectedSpellCard = _cardItem;
	}

	public void ButtonActionCancel()
	{
		mSelectedHeroKey = string.Empty;
		mSelectedSpellCard = null;
		mSelectedCharacter = null;
	}

	public bool TouchTile(int _tileIndex)
	{
		csTile tile = csPlayGameController.GetInstance().mTileController.GetTile(_tileIndex);
		if (tile == null)
		{
			return false;
		}
		// Each pending selection is cleared before it is used, so a refused summon, move or cast
		// still disarms it and the next touch starts from nothing.
		if (mSelectedSpellCard != null)
		{
			csSelectCardItem cardItem = mSelectedSpellCard;
			mSelectedSpellCard = null;
			return cardItem.ButtonActionUse(tile);
		}
		if (mSelectedHeroKey != string.Empty)
		{
			string heroKey = mSelectedHeroKey;
			mSelectedHeroKey = string.Empty;
			// The result is true only when summons are on, the tile can hold a hero and
			// CreateCharacter returns a character.
			return mIsAbleSummon && IsAbleStandTile(tile) && CreateCharacter(heroKey, tile) != null;
		}
		if (mSelectedCharacter != null)
		{
			csCharacterBase character = mSelectedCharacter;
			mSelectedCharacter = null;
			return MoveCharacter(character, tile);
		}
		// With nothing armed, a team hero on the tile gets its battle skills fired and its mini
		// info shown. It is selected for a move only when moves are on, yet the call returns true
		// either way.
		if (tile.mTeamCharacter && tile.mTeamCharacter.mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM)
		{
			csTeamPatternControl_Default pattern = tile.mTeamCharacter.GetComponent<csTeamPatternControl_Default>();
			if (pattern)
			{
				pattern.ActiveBattleSkill();
				csPlayGameController.GetInstance().ShowMiniHeroInfo(pattern);
			}
			if (mIsAbleMove)
			{
				mSelectedCharacter = tile.mTeamCharacter;
			}
			return true;
		}
		return false;
	}

	public bool SummonHero(string _heroKey, int _tileIndex)
	{
		csCharacterSelectController selectController = csPlayGameController.GetInstance().mCharacterSelectController;
		// A hero that cannot be summoned never arms the controller. Otherwise SetHeroButtonTouch
		// clears the other selections and TouchTile performs the summon on the given tile.
		if (!selectController.IsAbleSummon(_heroKey))
		{
			return false;
		}
		SetHeroButtonTouch(_heroKey);
		return TouchTile(_tileIndex);
	}

	public bool MoveHero(int _fromTileIndex, int _toTileIndex)
	{
		csTile from = csPlayGameController.GetInstance().mTileController.GetTile(_fromTileIndex);
		// Only the source tile's team character and the move flag are checked here. A null
		// destination tile and the remaining conditions are handled in MoveCharacter.
		if (from == null || !from.mTeamCharacter || !mIsAbleMove)
		{
			return false;
		}
		return MoveCharacter(from.mTeamCharacter, csPlayGameController.GetInstance().mTileController.GetTile(_toTileIndex));
	}

	public bool UseSpellCard(string _cardKey, int _tileIndex)
	{
		csSelectCardItem cardItem = csPlayGameController.GetInstance().mCharacterSelectController.mCardItemList.Find(_item => _item.GetSpellCardKey() == _cardKey);
		if (cardItem == null)
		{
			return false;
		}
		// A range of the text "null", or a negative tile index, uses the card without a tile.
		// Otherwise the card is used on the tile only if SendMessageToTouchContoller left it as
		// this controller's selected spell card; if not, false is returned and nothing is touched.
		if (cardItem.GetRange() == "null" || _tileIndex < 0)
		{
			return cardItem.ButtonActionUse();
		}
		cardItem.SendMessageToTouchContoller();
		return mSelectedSpellCard == cardItem && TouchTile(_tileIndex);
	}

	bool IsAbleStandTile(csTile _tile)
	{
		// The column is index % TILECNT_X, because the index is row * TILECNT_X + column. Heroes
		// may stand only in the first HERO_AREA_COLUMN_COUNT columns, on a tile that is enabled,
		// movable and clean.
		return _tile.IsEnableTile() && _tile.IsAbleMove() && _tile.IsTileClean()
			&& _tile.GetIndex() % csStaticValue.TILECNT_X < csTileController.HERO_AREA_COLUMN_COUNT;
	}

	/// <summary>Summons a hero of the hand onto the tile, spending one of its hearts.</summary>
	public csCharacterBase CreateCharacter(string _heroKey, csTile _tile)
	{
		csPlayGameController playGameController = csPlayGameController.GetInstance();
		csCharacterSelectController selectController = playGameController.mCharacterSelectController;
		// The summon and tile checks are repeated here because this public method can also be
		// called directly, not only from TouchTile.
		if (!selectController.IsAbleSummon(_heroKey) || !IsAbleStandTile(_tile))
		{
			return null;
		}
		// The hero is built at the level the select controller reports, faces Vector3.right, and
		// is added to the team container before the select controller is notified with its pattern
		// control.
		csCharacterBase character = csCharacterFactory.CreateTeamCharacter(_heroKey, selectController.GetHeroLevel(_heroKey));
		if (character == null)
		{
			return null;
		}
		character.SummonCharacter(_tile, Vector3.right, csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM);
		csCharacterContainer.GetInstance().InsertCharacter(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM, character);
		selectController.NotifyHeroSummon(_heroKey, character.GetComponent<csTeamPatternControl_Default>());
		AudioController.Play("Basic_Summon");
		return character;
	}

	bool MoveCharacter(csCharacterBase _character, csTile _tile)
	{
		if (!mIsAbleMove || _tile == null || !_character || !_character.mIsAlive || !IsAbleStandTile(_tile))
		{
			return false;
		}
		// The hero is moved first, then every team hero with a pattern control, the moved one
		// included, is told of the move.
		_character.SetTile(_tile);
		foreach (csCharacterBase character in csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM))
		{
			if (character.mPatternControlCom)
			{
				character.mPatternControlCom.NotifyCharacterMove(_character);
			}
		}
		return true;
	}
}
