/*
 * Each floor adds its value to the reduction of the characters on its tiles and keeps them in a
 * list, so it takes back exactly that amount when they step off, die or the floor ends. The floor
 * registers with csFloorSkillManager, which ends an older floor of the same skill and passes tile
 * changes to CheckCharacter. TimeOver undoes every bonus, then unregisters and returns to the
 * pool.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A floor laid by a skill over some tiles: characters of the given side standing on them take
/// _value % less physical and magic damage while they stay. It lasts _leadTime seconds, or until
/// TimeOver when that is 0.
/// </summary>
public class csFloor_sk_137 : csPoolObject
{
	public csSkillBase mSkill;

	private List<csTile> mTileList = new List<csTile>();
	private List<csCharacterBase> mCharacterList = new List<csCharacterBase>();
	private float mValue;
	private csStaticValue.CHARACTERIDENTITY mIdentity;

	public void ActiveFloorSkill(List<csTile> _tileList, Vector3 _position, float _value, float _leadTime, float _delayTime, csAttackPatternBase _attackPattern, float _interval, csStaticValue.CHARACTERIDENTITY _identity, csSkillBase _skill)
	{
		// Copied, so later changes to the caller's list do not move the floor.
		mTileList = new List<csTile>(_tileList);
		mValue = _value;
		mIdentity = _identity;
		mSkill = _skill;
		mCharacterList.Clear();
		mTransform.position = _position;
		gameObject.SetActive(true);
		// Registered before the first check, so an older floor of the same skill has already taken
		// its bonus back.
		csFloorSkillManager.GetInstance().AddFloor(this);
		foreach (csTile tile in mTileList)
		{
			foreach (csCharacterBase character in tile.GetCharacterList((int)mIdentity))
			{
				CheckCharacter(character);
			}
		}
		if (_leadTime > 0f)
		{
			// A newer floor of the same skill can also end this one early through
			// csFloorSkillManager.
			Invoke("TimeOver", _leadTime);
		}
	}

	public void CheckCharacter(csCharacterBase _character)
	{
		bool isOn = false;
		if (_character.mIsAlive && _character.mCharacterIdentity == mIdentity)
		{
			foreach (csTile tile in _character.mTile)
			{
				if (mTileList.Contains(tile)) { isOn = true; break; }
			}
		}
		// The list guard stops a character on two floor tiles, or checked twice, from gaining the
		// value twice; example: value 20 on reduction 10 gives 30, and leaving returns 10.
		if (isOn && !mCharacterList.Contains(_character))
		{
			mCharacterList.Add(_character);
			_character.mDamageReduceValue_Physical += mValue;
			_character.mDamageReduceValue_Magic += mValue;
		}
		else if (!isOn)
		{
			// Dead, other-side or off-floor characters lose the bonus; RemoveCharacter does
			// nothing for those never added.
			RemoveCharacter(_character);
		}
	}

	public void RemoveCharacter(csCharacterBase _character)
	{
		if (mCharacterList.Remove(_character))
		{
			_character.mDamageReduceValue_Physical -= mValue;
			_character.mDamageReduceValue_Magic -= mValue;
		}
	}

	public void TimeOver()
	{
		CancelInvoke();
		// Iterates a copy because RemoveCharacter edits the list.
		foreach (csCharacterBase character in mCharacterList.ToArray())
		{
			RemoveCharacter(character);
		}
		csFloorSkillManager.GetInstance().RemoveFloor(this);
		mSkill = null;
		if (gameObject.activeSelf)
		{
			ReturnObject();
		}
	}
}
