/*
 * Registry of live characters, with one list per identity key 1, 2 and 4; Awake registers the
 * component as the scene-wide instance. A lookup by a single enum value returns the stored list
 * itself. The int overload treats its argument as a bit mask and returns a fresh merged copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class csCharacterContainer : MonoBehaviour
{
	public Dictionary<csStaticValue.CHARACTERIDENTITY, List<csCharacterBase>> mCharacterContainer = new Dictionary<csStaticValue.CHARACTERIDENTITY, List<csCharacterBase>>();

	public static csCharacterContainer mInstance;

	private void Awake()
	{
		mInstance = this;
		// i takes the values 1, 2 and 4 only, so these are the only keys, and InsertCharacter with
		// any other tag throws.
		for (int i = 1; i < 8; i <<= 1)
		{
			mCharacterContainer[(csStaticValue.CHARACTERIDENTITY)i] = new List<csCharacterBase>();
		}
	}

	public static csCharacterContainer GetInstance()
	{
		return mInstance;
	}

	public List<csCharacterBase> GetCharacterContainer(csStaticValue.CHARACTERIDENTITY _tag)
	{
		// CHARACTERIDENTITY_END returns every list combined into a new list; any other tag without
		// a list returns null.
		if (_tag == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_END)
		{
			List<csCharacterBase> list = new List<csCharacterBase>();
			for (int i = 1; i < 8; i <<= 1)
			{
				if (mCharacterContainer.ContainsKey((csStaticValue.CHARACTERIDENTITY)i))
				{
					list.AddRange(mCharacterContainer[(csStaticValue.CHARACTERIDENTITY)i]);
				}
			}
			return list;
		}
		if (mCharacterContainer.ContainsKey(_tag))
		{
			return mCharacterContainer[_tag];
		}
		return null;
	}

	public List<csCharacterBase> GetCharacterContainer(int _tag)
	{
		// E.g. 5 = 1|4 merges keys 1 and 4, 2 gives only key 2, and 0 gives an empty list; callers
		// can change the result without touching the registry.
		List<csCharacterBase> list = new List<csCharacterBase>();
		for (int i = 1; i < 8; i <<= 1)
		{
			if ((_tag & i) == i && mCharacterContainer.ContainsKey((csStaticValue.CHARACTERIDENTITY)i))
			{
				list.AddRange(new List<csCharacterBase>(mCharacterContainer[(csStaticValue.CHARACTERIDENTITY)i]));
			}
		}
		return list;
	}

	public void InsertCharacter(csStaticValue.CHARACTERIDENTITY _tag, csCharacterBase _character)
	{
		mCharacterContainer[_tag].Add(_character);
	}

	public void RemoveCharacter(csCharacterBase _character)
	{
		// Removes one occurrence from each list that holds the character.
		for (int i = 1; i < 8; i <<= 1)
		{
			if (mCharacterContainer[(csStaticValue.CHARACTERIDENTITY)i].Contains(_character))
			{
				mCharacterContainer[(csStaticValue.CHARACTERIDENTITY)i].Remove(_character);
			}
		}
	}
}
