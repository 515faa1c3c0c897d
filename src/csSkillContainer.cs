/*
 * On Awake, indexes inspector-assigned objects by name minus the first two characters; GetSkill
 * returns the match or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class csSkillContainer : MonoBehaviour {
	public	Object[]					mSkillScriptContainer	= null;
	public	Dictionary<string, Object>	mSkillDictionary		= new Dictionary<string, Object>();

	void Awake()
	{
		foreach(Object Item in mSkillScriptContainer)
		{
			// A later object with the same stripped name overwrites the earlier one. Names shorter
			// than two characters throw.
			mSkillDictionary[Item.name.Remove(0, 2)] = Item;
		}
	}

	public Object GetSkill(string _skillKey)
	{
		if(mSkillDictionary.ContainsKey(_skillKey))
		{
			return mSkillDictionary[_skillKey];
		}

		return null;
	}
}
