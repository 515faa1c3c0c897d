using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hero's skill, added as a component by its controller (SetSkill). MyAwake names the skill;
/// SetSkillInfo finds its level the way SetSkill does (the hero's Sk1..Sk5 slot holding the key,
/// item "&lt;hero&gt;_Sk&lt;n&gt;_Level", at most Max_Level of row "&lt;key&gt;_1") and loads row
/// "&lt;key&gt;_&lt;level&gt;" of the Skill table: Sk_Value1..Sk_Value&lt;mSkillValueCount&gt; into
/// mSkillValue, Sk_Type, Sk_Per (chance %) and Sk_Condition (codes B,P,T,S,N put on targets).
/// </summary>
public abstract class csSkillBase : MonoBehaviour
{
	public string mSkillKey = string.Empty;
	public int mSkillLevel = 0;
	public string mSkillType = string.Empty;
	public float mSkillPercent = 0f;
	public int mSkillValueCount = 0;
	public List<float> mSkillValue = new List<float>();
	public csTeamPatternControl_Default mUseCharacter;
	protected List<string> mResourceKeyList = new List<string>();
	protected List<string> mConditionStringList = new List<string>();

	protected abstract void MyAwake();

	void Awake()
	{
		MyAwake();
	}

	public virtual void SetSkillInfo(csTeamPatternControl_Default _useCharacter)
	{
		mUseCharacter = _useCharacter;
		csGameInfoManager gameInfo = csSingleton<csGameInfoManager>.GetInstance();
		string heroKey = _useCharacter.mCharacter.mCharacterKey;
		Dictionary<string, string> heroInfo = gameInfo.GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, heroKey);
		Dictionary<string, string> firstInfo = gameInfo.GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, mSkillKey + "_1");
		mSkillLevel = 1;
		for (int i = 1; heroInfo != null && i <= 5; ++i)
		{
			if (heroInfo.ContainsKey("Sk" + i) && heroInfo["Sk" + i] == mSkillKey)
			{
				mSkillLevel = Mathf.Max(1, csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_Sk{1}_Level", heroKey, i)).IntValue());
				break;
			}
		}
		if (firstInfo != null && firstInfo.ContainsKey("Max_Level"))
		{
			mSkillLevel = Mathf.Min(mSkillLevel, int.Parse(firstInfo["Max_Level"]));
		}

		Dictionary<string, string> info = gameInfo.GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, mSkillKey + "_" + mSkillLevel);
		mSkillValue.Clear();
		mConditionStringList.Clear();
		if (info != null)
		{
			for (int i = 1; i <= mSkillValueCount; ++i)
			{
				float value = 0f;
				if (info.ContainsKey("Sk_Value" + i)) { float.TryParse(info["Sk_Value" + i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value); }
				mSkillValue.Add(value);
			}
			if (info.ContainsKey("Sk_Type")) { mSkillType = info["Sk_Type"]; }
			if (info.ContainsKey("Sk_Per")) { float.TryParse(info["Sk_Per"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out mSkillPercent); }
			if (info.ContainsKey("Sk_Condition") && info["Sk_Condition"] != "null")
			{
				foreach (string code in info["Sk_Condition"].Split(','))
				{
					if (code.Trim() != string.Empty) { mConditionStringList.Add(code.Trim()); }
				}
			}
		}
		while (mSkillValue.Count < mSkillValueCount) { mSkillValue.Add(0f); }

		foreach (string resourceKey in mResourceKeyList)
		{
			csPlayGameController.GetInstance().mObjectPoolController.LoadResource(resourceKey, "Effect/SkillEffect");
		}
	}

	public virtual void DestroySkill()
	{
		csPlayGameController.GetInstance().mGlobalSkillList.Remove(this);
		csPlayGameController.GetInstance().mAuraSkillList.Remove(this);
		if (mUseCharacter && mUseCharacter.mCharacter)
		{
			mUseCharacter.mCharacter.RemoveChildEffect(this);
		}
	}

	public virtual void Listener(string _tag, string _value) { }

	public virtual void Listener(string _tag, csCharacterBase _target) { }

	/// <summary>
	/// The skill's effect on _character is over: the effects it put on that character go.
	/// </summary>
	public virtual void NotifySkillOver(csCharacterBase _character)
	{
		if (_character)
		{
			_character.RemoveChildEffect(this);
		}
	}

	/// <summary>
	/// A character that came onto the field after this skill was set (global skills).
	/// </summary>
	public virtual void SetGlobalEffect(csCharacterBase _character) { }

	/// <summary>
	/// An aura skill looks again at who it reaches after a character changed tiles, as on its own
	/// "Move".
	/// </summary>
	public virtual void RefreshSkill()
	{
		if (mUseCharacter)
		{
			Listener("Move", mUseCharacter.mCharacter);
		}
	}

	/// <summary>
	/// Whether this skill's effect on _character ends on an action of the given type ("move").
	/// </summary>
	public virtual bool RemoveCheck(csCharacterBase _character, string _skillType)
	{
		return mSkillType == _skillType;
	}

	public virtual List<string> GetEffectImageType()
	{
		return new List<string>();
	}

	/// <summary>
	/// Puts this skill's conditions (Sk_Condition) on a live target, as a projectile does with its
	/// own, and tells the user's passive skills.
	/// </summary>
	protected void SetTargetCondition(csCharacterBase _target)
	{
		if (!_target || !_target.mIsAlive || mConditionStringList.Count == 0)
		{
			return;
		}
		if (_target.GetImmunList().Contains("Immune"))
		{
			_target.mPlayGameController.mIngameUIController.ShowDamageText(_target.mTransform.position, 0, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_IMMUNE);
			return;
		}
		foreach (string code in mConditionStringList)
		{
			switch (code)
			{
				case "B": _target.SetBleedingDamage(); break;
				case "P": _target.SetPoisonDamage(); break;
				case "T":
					_target.SetSlow();
					if (mUseCharacter) { mUseCharacter.SendMessageToPassiveSkill("Slow", _target); }
					break;
				case "S": _target.Stun(); break;
				case "N":
					csMonsterPatternControl_Default monster = _target.GetComponent<csMonsterPatternControl_Default>();
					if (monster && mUseCharacter)
					{
						Vector3 direction = Vector3.zero;
						direction.x = _target.mTransform.position.x - mUseCharacter.mCharacter.mTransform.position.x;
						direction.Normalize();
						monster.KnockBack(direction);
					}
					break;
			}
			if (mUseCharacter) { mUseCharacter.SendMessageToPassiveSkill(code, _target); }
		}
	}
}
