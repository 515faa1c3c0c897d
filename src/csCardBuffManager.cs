/*
 * Keeps the card buff list as JSON entries with BuffKey, Level and Value fields, and applies those
 * entries to characters. Entries for a few keys are also mirrored into two dictionaries. One
 * dictionary is applied to the characters gathered by mask 5, the other to the enemy list. Around
 * every change, each affected character gets SubIngameBuffValue with the dictionary before the
 * edit and SetIngameBuffValue after it. The factory methods pass each new character to
 * SetCardBuff, which applies only the hero dictionary.
 */
using System;
using System.Collections.Generic;
using Valvivel.JSON;

public class csCardBuffManager : csSingleton<csCardBuffManager>
{
	/// <summary>
	/// Becomes null after Clear; the two getters check for that, but SetCardBuffListJO and
	/// AddCardBuff read it directly, so a list must be set again before either is used.
	/// </summary>
	private JSONObject mCardBuffListJO = new JSONObject(JSONObject.Type.ARRAY);

	/// <summary>
	/// Keyed by BuffKey for Buff_01, Buff_03, Buff_24 and Buff_19, and holds the same JSONObject
	/// instances as the list, so a Level change made on the list entry is seen here too.
	/// </summary>
	private Dictionary<string, JSONObject> mHeroBuffContainer = new Dictionary<string, JSONObject>();

	/// <summary>
	/// Keyed by BuffKey for Buff_25 and Buff_16, sharing entry instances with the list in the same
	/// way.
	/// </summary>
	private Dictionary<string, JSONObject> mEnemyDebuffContainer = new Dictionary<string, JSONObject>();

	public JSONObject GetCardBuffListJO()
	{
		return mCardBuffListJO;
	}

	/// <summary>
	/// Returns Value times Level from the first entry whose BuffKey matches, e.g. Value 0.05 at
	/// Level 3 gives 0.15; a missing entry or a cleared list gives 0.
	/// </summary>
	public float GetCardBuffValue(string _key)
	{
		if (mCardBuffListJO)
		{
			JSONObject cardBuffJO = mCardBuffListJO.list.Find((JSONObject _jo) => _jo.GetField("BuffKey").str == _key);
			if (cardBuffJO)
			{
				return cardBuffJO.GetField("Value").n * cardBuffJO.GetField("Level").n;
			}
		}
		return 0f;
	}

	public Dictionary<string, JSONObject> GetHeroBuffList()
	{
		return mHeroBuffContainer;
	}

	/// <summary>
	/// Returns the first matching entry's Level truncated to int; gives 0 when the key is absent or
	/// the list was cleared.
	/// </summary>
	public int GetCardBuffLevel(string _key)
	{
		if (mCardBuffListJO)
		{
			JSONObject cardBuffJO = mCardBuffListJO.list.Find((JSONObject _jo) => _jo.GetField("BuffKey").str == _key);
			if (cardBuffJO)
			{
				return (int)cardBuffJO.GetField("Level").n;
			}
		}
		return 0;
	}

	/// <summary>
	/// The list reference is dropped rather than emptied, while both dictionaries are emptied in
	/// place.
	/// </summary>
	public void Clear()
	{
		mCardBuffListJO = null;
		mHeroBuffContainer.Clear();
		mEnemyDebuffContainer.Clear();
	}

	/// <summary>
	/// Passes the hero dictionary whatever the target's identity, so enemies and graves receive it
	/// too.
	/// </summary>
	public void SetCardBuff(csCharacterBase _target)
	{
		_target.SetIngameBuffValue(mHeroBuffContainer);
	}

	/// <summary>
	/// Adopts the given array as the live list without copying it and replays every entry. For
	/// dictionary keys the steps run once per entry: withdraw, store, reapply. If two entries share
	/// a key, the later one is the one left in the dictionary. Keys without a case stay in the list
	/// only.
	/// </summary>
	public void SetCardBuffListJO(JSONObject _cardBuffListJO)
	{
		mCardBuffListJO = _cardBuffListJO;
		foreach (JSONObject cardBuffJO in mCardBuffListJO.list)
		{
			string buffKey = cardBuffJO.GetField("BuffKey").str;
			switch (buffKey)
			{
			case "Buff_01":
			case "Buff_03":
			case "Buff_24":
			case "Buff_19":
				{
					// Mask 5 is 1|4, so this is a fresh list merging the lists stored under keys 1
					// and 4.
					List<csCharacterBase> characterList = csCharacterContainer.GetInstance().GetCharacterContainer(5);
					foreach (csCharacterBase character in characterList)
					{
						character.SubIngameBuffValue(mHeroBuffContainer);
					}
					mHeroBuffContainer[buffKey] = cardBuffJO;
					foreach (csCharacterBase character in characterList)
					{
						character.SetIngameBuffValue(mHeroBuffContainer);
					}
				}
				break;
			case "Buff_25":
				{
					List<csCharacterBase> characterList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
					foreach (csCharacterBase character in characterList)
					{
						character.SubIngameBuffValue(mEnemyDebuffContainer);
					}
					mEnemyDebuffContainer[buffKey] = cardBuffJO;
					foreach (csCharacterBase character in characterList)
					{
						character.SetIngameBuffValue(mEnemyDebuffContainer);
						// Buff_25 is the only key followed by RefreshHp on each enemy.
						character.RefreshHp();
					}
				}
				break;
			case "Buff_16":
				{
					List<csCharacterBase> characterList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
					foreach (csCharacterBase character in characterList)
					{
						character.SubIngameBuffValue(mEnemyDebuffContainer);
					}
					mEnemyDebuffContainer[buffKey] = cardBuffJO;
					foreach (csCharacterBase character in characterList)
					{
						character.SetIngameBuffValue(mEnemyDebuffContainer);
					}
				}
				break;
			case "Buff_10":
				// Buff_10 goes into no dictionary; the only effect here is a refresh of the mana
				// recovery speed.
				csPlayGameController.GetInstance().mManaController.RefreshManaRecoverySpeed();
				break;
			}
		}
	}

	/// <summary>
	/// Raises an existing buff by one level, or adds it at Level 1 with _value; _value is ignored
	/// when the entry already exists. The first switch withdraws the current dictionary from the
	/// affected characters, the middle step edits the entry, and the second switch stores the entry
	/// and reapplies the dictionary.
	/// </summary>
	public void AddCardBuff(string _key, float _value)
	{
		switch (_key)
		{
		case "Buff_01":
		case "Buff_03":
		case "Buff_24":
		case "Buff_19":
			{
				List<csCharacterBase> characterList = csCharacterContainer.GetInstance().GetCharacterContainer(5);
				foreach (csCharacterBase character in characterList)
				{
					character.SubIngameBuffValue(mHeroBuffContainer);
				}
			}
			break;
		case "Buff_25":
			{
				List<csCharacterBase> characterList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
				foreach (csCharacterBase character in characterList)
				{
					character.SubIngameBuffValue(mEnemyDebuffContainer);
				}
			}
			break;
		case "Buff_16":
			{
				List<csCharacterBase> characterList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
				foreach (csCharacterBase character in characterList)
				{
					character.SubIngameBuffValue(mEnemyDebuffContainer);
				}
			}
			break;
		}
		// Needs a non-null list. E.g. the first call for Buff_03 with 0.1 creates Level 1, Value
		// 0.1; a second call makes it Level 2, worth 0.2 through GetCardBuffValue.
		JSONObject cardBuffJO = mCardBuffListJO.list.Find((JSONObject _jo) => _jo.GetField("BuffKey").str == _key);
		if (cardBuffJO)
		{
			cardBuffJO.SetField("Level", cardBuffJO.GetField("Level").n + 1f);
		}
		else
		{
			cardBuffJO = new JSONObject();
			cardBuffJO.AddField("BuffKey", _key);
			cardBuffJO.AddField("Level", 1);
			cardBuffJO.AddField("Value", _value);
			mCardBuffListJO.Add(cardBuffJO);
		}
		switch (_key)
		{
		case "Buff_01":
		case "Buff_03":
		case "Buff_24":
		case "Buff_19":
			{
				mHeroBuffContainer[_key] = cardBuffJO;
				List<csCharacterBase> characterList = csCharacterContainer.GetInstance().GetCharacterContainer(5);
				foreach (csCharacterBase character in characterList)
				{
					character.SetIngameBuffValue(mHeroBuffContainer);
				}
			}
			break;
		case "Buff_25":
			{
				mEnemyDebuffContainer[_key] = cardBuffJO;
				List<csCharacterBase> characterList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
				foreach (csCharacterBase character in characterList)
				{
					character.SetIngameBuffValue(mEnemyDebuffContainer);
					character.RefreshHp();
				}
			}
			break;
		case "Buff_16":
			{
				mEnemyDebuffContainer[_key] = cardBuffJO;
				List<csCharacterBase> characterList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
				foreach (csCharacterBase character in characterList)
				{
					character.SetIngameBuffValue(mEnemyDebuffContainer);
				}
			}
			break;
		case "Buff_10":
			csPlayGameController.GetInstance().mManaController.RefreshManaRecoverySpeed();
			break;
		}
	}
}
