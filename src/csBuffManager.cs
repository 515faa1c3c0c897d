using System;
using System.Collections.Generic;

/// <summary>
/// Named buffs (Buff_NN keys, avatar tags, ...) with their values per hero ("" = every hero) and
/// per source, so the same source can be removed again. Buffs are rebuilt from their sources at
/// start (csHeroInfoManager.StartInit), so nothing here is saved.
/// </summary>
public class csBuffManager : csSingleton<csBuffManager>
{
	private Dictionary<string, Dictionary<string, float>> mBuffContainer = new Dictionary<string, Dictionary<string, float>>();

	private static string GetEntryKey(string _heroKey, string _sourceKey)
	{
		return _heroKey + "|" + _sourceKey;
	}

	/// <summary>
	/// Adding again from the same hero and source replaces the old value. With _isRefresh the
	/// stats of the heroes it touches are worked out again.
	/// </summary>
	public void AddBuff(string _buffKey, string _heroKey, string _sourceKey, float _value, bool _isRefresh = false)
	{
		if (mBuffContainer.ContainsKey(_buffKey) == false)
		{
			mBuffContainer[_buffKey] = new Dictionary<string, float>();
		}
		mBuffContainer[_buffKey][GetEntryKey(_heroKey, _sourceKey)] = _value;

		if (_isRefresh)
		{
			RefreshHero(_heroKey);
		}
	}

	public void RemoveBuff(string _buffKey, string _heroKey, string _sourceKey, bool _isRefresh = false)
	{
		if (mBuffContainer.ContainsKey(_buffKey) && mBuffContainer[_buffKey].Remove(GetEntryKey(_heroKey, _sourceKey)) && _isRefresh)
		{
			RefreshHero(_heroKey);
		}
	}

	/// <summary>
	/// The sum of the buffs for every hero, plus those of _heroKey when one is given.
	/// </summary>
	public float GetBuffValue(string _buffKey, string _heroKey = "")
	{
		float value = 0f;
		if (mBuffContainer.ContainsKey(_buffKey))
		{
			foreach (KeyValuePair<string, float> entry in mBuffContainer[_buffKey])
			{
				string owner = entry.Key.Substring(0, entry.Key.IndexOf('|'));
				if (owner == string.Empty || (_heroKey != string.Empty && owner == _heroKey))
				{
					value += entry.Value;
				}
			}
		}
		return value;
	}

	private void RefreshHero(string _heroKey)
	{
		List<string> heroList = new List<string>();
		if (_heroKey == string.Empty)
		{
			heroList.AddRange(csHeroInfoManager.GetHeroList(true));
		}
		else
		{
			heroList.Add(_heroKey);
		}

		foreach (string heroKey in heroList)
		{
			csHeroInfoManager.RefreshValue(heroKey, csHeroInfoManager.GetHeroLevel(heroKey).IntValue() - 1, string.Empty);
		}
	}
}
