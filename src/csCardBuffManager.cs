using System;
using System.Collections.Generic;
using Valvivel.JSON;

/// <summary>
/// Holds the card upgrades bought in a run. Each list entry carries BuffKey, Level and Value. The
/// two dictionaries hold the same entry objects, sorted into hero boosts and enemy debuffs.
/// </summary>
public class csCardBuffManager : csSingleton<csCardBuffManager>
{
	private JSONObject mCardBuffListJO = new JSONObject(JSONObject.Type.ARRAY);

	private Dictionary<string, JSONObject> mHeroBuffContainer = new Dictionary<string, JSONObject>();

	private Dictionary<string, JSONObject> mEnemyDebuffContainer = new Dictionary<string, JSONObject>();

	public JSONObject GetCardBuffListJO()
	{
		return mCardBuffListJO;
	}

	public float GetCardBuffValue(string _key)
	{
		// After Clear the list is null, so this check makes lookups return 0 instead of throwing.
		if ((bool)mCardBuffListJO)
		{
			JSONObject jSONObject = mCardBuffListJO.list.Find((JSONObject _jo) => _jo.GetField("BuffKey").str == _key);
			if ((bool)jSONObject)
			{
				// The effect scales with level: Value 0.05 at Level 3 gives 0.15.
				return jSONObject.GetField("Value").n * jSONObject.GetField("Level").n;
			}
		}
		return 0f;
	}

	public Dictionary<string, JSONObject> GetHeroBuffList()
	{
		return mHeroBuffContainer;
	}

	public int GetCardBuffLevel(string _key)
	{
		if ((bool)mCardBuffListJO)
		{
			JSONObject jSONObject = mCardBuffListJO.list.Find((JSONObject _jo) => _jo.GetField("BuffKey").str == _key);
			if ((bool)jSONObject)
			{
				return (int)jSONObject.GetField("Level").n;
			}
		}
		return 0;
	}

	/// <summary>
	/// Only the stored tables are reset. Boosts already applied to live units are not subtracted
	/// here.
	/// </summary>
	public void Clear()
	{
		mCardBuffListJO = null;
		mHeroBuffContainer.Clear();
		mEnemyDebuffContainer.Clear();
	}

	public void SetCardBuff(csCharacterBase _target)
	{
		_target.SetIngameBuffValue(mHeroBuffContainer);
	}

	public void SetCardBuffListJO(JSONObject _cardBuffListJO)
	{
		mCardBuffListJO = _cardBuffListJO;
		// For each entry, every unit first removes the whole current container, and then gets the
		// updated container applied again. Swapping the order would stack the old level on top of
		// the new one.
		foreach (JSONObject item in mCardBuffListJO.list)
		{
			string str = item.GetField("BuffKey").str;
			switch (str)
			{
			case "Buff_01":
			case "Buff_03":
			case "Buff_24":
			case "Buff_19":
				{
					// The int overload treats 5 as a bit mask of groups 1 and 4 and returns a
					// copied list.
					List<csCharacterBase> characterContainer2 = csCharacterContainer.GetInstance().GetCharacterContainer(5);
					foreach (csCharacterBase item2 in characterContainer2)
					{
						item2.SubIngameBuffValue(mHeroBuffContainer);
					}
					mHeroBuffContainer[str] = item;
					foreach (csCharacterBase item3 in characterContainer2)
					{
						item3.SetIngameBuffValue(mHeroBuffContainer);
					}
				}
				break;
			case "Buff_25":
				{
					List<csCharacterBase> characterContainer3 = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
					foreach (csCharacterBase item4 in characterContainer3)
					{
						item4.SubIngameBuffValue(mEnemyDebuffContainer);
					}
					mEnemyDebuffContainer[str] = item;
					foreach (csCharacterBase item5 in characterContainer3)
					{
						item5.SetIngameBuffValue(mEnemyDebuffContainer);
						// This debuff changes HP, so the displayed HP is refreshed straight after
						// applying it.
						item5.RefreshHp();
					}
				}
				break;
			case "Buff_16":
				{
					List<csCharacterBase> characterContainer = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
					foreach (csCharacterBase item6 in characterContainer)
					{
						item6.SubIngameBuffValue(mEnemyDebuffContainer);
					}
					mEnemyDebuffContainer[str] = item;
					foreach (csCharacterBase item7 in characterContainer)
					{
						item7.SetIngameBuffValue(mEnemyDebuffContainer);
					}
				}
				break;
			// Mana speed reads the level from the list, so no container entry is kept for this
			// key.
			case "Buff_10":
				csPlayGameController.GetInstance().mManaController.RefreshManaRecoverySpeed();
				break;
			}
		}
	}

	/// <summary>
	/// _value is only used when the key is new. Later calls just raise Level, so adding 0.1 twice
	/// gives Level 2, Value 0.1, and an effect of 0.2. Keys missing from both switches are only
	/// recorded.
	/// </summary>
	public void AddCardBuff(string _key, float _value)
	{
		// The old totals are removed before Level changes, so that the re-apply below counts each
		// level once.
		switch (_key)
		{
		case "Buff_01":
		case "Buff_03":
		case "Buff_24":
		case "Buff_19":
			{
				List<csCharacterBase> characterContainer4 = csCharacterContainer.GetInstance().GetCharacterContainer(5);
				foreach (csCharacterBase item in characterContainer4)
				{
					item.SubIngameBuffValue(mHeroBuffContainer);
				}
			}
			break;
		case "Buff_25":
			{
				List<csCharacterBase> characterContainer3 = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
				foreach (csCharacterBase item2 in characterContainer3)
				{
					item2.SubIngameBuffValue(mEnemyDebuffContainer);
				}
			}
			break;
		case "Buff_16":
			{
				List<csCharacterBase> characterContainer2 = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
				foreach (csCharacterBase item3 in characterContainer2)
				{
					item3.SubIngameBuffValue(mEnemyDebuffContainer);
				}
			}
			break;
		}
		JSONObject jSONObject2 = mCardBuffListJO.list.Find((JSONObject _jo) => _jo.GetField("BuffKey").str == _key);
		if ((bool)jSONObject2)
		{
			jSONObject2.SetField("Level", jSONObject2.GetField("Level").n + 1f);
		}
		else
		{
			jSONObject2 = new JSONObject();
			jSONObject2.AddField("BuffKey", _key);
			jSONObject2.AddField("Level", 1);
			jSONObject2.AddField("Value", _value);
			mCardBuffListJO.Add(jSONObject2);
		}
		switch (_key)
		{
		case "Buff_01":
		case "Buff_03":
		case "Buff_24":
		case "Buff_19":
			{
				// This stores the same object as the list entry, so later Level changes reach
				// both.
				mHeroBuffContainer[_key] = jSONObject2;
				List<csCharacterBase> characterContainer2 = csCharacterContainer.GetInstance().GetCharacterContainer(5);
				foreach (csCharacterBase item4 in characterContainer2)
				{
					item4.SetIngameBuffValue(mHeroBuffContainer);
				}
			}
			break;
		case "Buff_25":
			{
				mEnemyDebuffContainer[_key] = jSONObject2;
				List<csCharacterBase> characterContainer4 = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
				foreach (csCharacterBase item6 in characterContainer4)
				{
					item6.SetIngameBuffValue(mEnemyDebuffContainer);
					item6.RefreshHp();
				}
			}
			break;
		case "Buff_16":
			{
				mEnemyDebuffContainer[_key] = jSONObject2;
				List<csCharacterBase> characterContainer3 = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
				foreach (csCharacterBase item5 in characterContainer3)
				{
					item5.SetIngameBuffValue(mEnemyDebuffContainer);
				}
			}
			break;
		case "Buff_10":
			csPlayGameController.GetInstance().mManaController.RefreshManaRecoverySpeed();
			break;
		}
	}
}
