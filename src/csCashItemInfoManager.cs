using System;
using System.Collections.Generic;
using UnityEngine;
using Valvivel;

/// <summary>
/// Every count is kept as a decimal string in csPlayerSecure under the item key itself (an unset key
/// reads 0). Currencies use the keys PLAYER_GOLD, PLAYER_BADGE, PLAYER_GEM, PLAYER_KEY_SILVER and
/// PLAYER_KEY_GOLD; each change of one raises OnCashChangeEventDelegate with the new count.
/// </summary>
public class csCashItemInfoManager : csSingleton<csCashItemInfoManager>
{
	public enum CashType
	{
		CashType_Gold,
		CashType_Badge,
		CashType_Gem,
		CashType_Key_Silver,
		CashType_Key_Gold,
	}

	public delegate void CashChangeEventDelegate(CashType _type, BigInteger _current);
	public event CashChangeEventDelegate OnCashChangeEventDelegate;

	public string GetCashStringAtType(CashType _type)
	{
		switch (_type)
		{
		case CashType.CashType_Gold: return "PLAYER_GOLD";
		case CashType.CashType_Badge: return "PLAYER_BADGE";
		case CashType.CashType_Gem: return "PLAYER_GEM";
		case CashType.CashType_Key_Silver: return "PLAYER_KEY_SILVER";
		default: return "PLAYER_KEY_GOLD";
		}
	}

	public BigInteger GetItemCount(string _itemKey)
	{
		string value = csPlayerSecure.GetInstance().GetString(_itemKey);
		if (string.IsNullOrEmpty(value))
		{
			return new BigInteger(0);
		}
		return new BigInteger(value, 10);
	}

	public void SetItemCount(string _itemKey, BigInteger _count)
	{
		csPlayerSecure.GetInstance().SetString(_itemKey, _count.ToString());

		foreach (CashType type in Enum.GetValues(typeof(CashType)))
		{
			if (GetCashStringAtType(type) == _itemKey)
			{
				if (OnCashChangeEventDelegate != null)
				{
					OnCashChangeEventDelegate(type, _count);
				}
				break;
			}
		}
	}

	public void SetItemCount(string _itemKey, int _count)
	{
		SetItemCount(_itemKey, new BigInteger(_count));
	}

	public BigInteger AddItemCount(string _itemKey, BigInteger _count)
	{
		BigInteger result = GetItemCount(_itemKey) + _count;
		SetItemCount(_itemKey, result);
		return result;
	}

	public BigInteger AddItemCount(string _itemKey, int _count)
	{
		return AddItemCount(_itemKey, new BigInteger(_count));
	}

	/// <summary>
	/// The result may go below zero; callers check the balance first.
	/// </summary>
	public BigInteger SubItemCount(string _itemKey, BigInteger _count)
	{
		BigInteger result = GetItemCount(_itemKey) - _count;
		SetItemCount(_itemKey, result);
		return result;
	}

	public BigInteger SubItemCount(string _itemKey, int _count)
	{
		return SubItemCount(_itemKey, new BigInteger(_count));
	}

	public BigInteger GetItemCount_Cash(CashType _type)
	{
		return GetItemCount(GetCashStringAtType(_type));
	}

	public BigInteger AddItemCount_Cash(CashType _type, BigInteger _count)
	{
		return AddItemCount(GetCashStringAtType(_type), _count);
	}

	public BigInteger AddItemCount_Cash(CashType _type, int _count)
	{
		return AddItemCount_Cash(_type, new BigInteger(_count));
	}

	/// <summary>
	/// Spent gems and honour also add to the payback totals (PLAYER_GEM/BADGE_PAYBACK_TOTAL) that
	/// the payback event reads, and spent gems to the shop's ConsumeGem_MileagePoint.
	/// </summary>
	public BigInteger SubItemCount_Cash(CashType _type, BigInteger _count)
	{
		if (_type == CashType.CashType_Gem || _type == CashType.CashType_Badge)
		{
			AddItemCount(GetCashStringAtType(_type) + "_PAYBACK_TOTAL", _count);
		}
		if (_type == CashType.CashType_Gem)
		{
			AddItemCount("ConsumeGem_MileagePoint", _count);
		}
		return SubItemCount(GetCashStringAtType(_type), _count);
	}

	public BigInteger SubItemCount_Cash(CashType _type, int _count)
	{
		return SubItemCount_Cash(_type, new BigInteger(_count));
	}
}
