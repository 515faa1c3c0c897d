/*
 * Per-stage damage meter found on the "GameController" object and cached as a static instance; it
 * keeps a key-to-damage map and an item list, and InitCharacterInfo clears the map.
 */
using UnityEngine;
using System.Collections.Generic;

using Valvivel;

using eKingMakerGame.KingContents;

public class csDamageMeter : MonoBehaviour
{
	public static csDamageMeter			_instance;

	public Dictionary<string, BigInteger> 	mInfoContainer = new Dictionary<string, BigInteger>();
	public List<csDamageMeter_Item>			mItemContainer = new List<csDamageMeter_Item>();

	private void Destory()
	{
		_instance = null;
	}
	
	/// <summary>
	/// The lookup runs only while the cached instance is null, so later calls reuse it.
	/// </summary>
	public static csDamageMeter GetInstance()
	{
		if(_instance == null)
		{
			GameObject controller = GameObject.Find("GameController");
			_instance = controller.GetComponent<csDamageMeter>();
		}		
		
		return _instance;
	}

	public void InitCharacterInfo(List <string> _charList)
	{
		mInfoContainer.Clear();
	}

	public void ResetHeroMeterInfo()
	{
	}

	public void ShowDealMeter()
	{
	}

	public void CloseDealMeter()
	{
	}

	public void AddHeroDamage(string _heroKey, BigInteger _damage)
	{
	}
}
