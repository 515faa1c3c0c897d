/*
 * Holds one pooled combatant's battle state and the rules that change it. HP is kept both as an
 * integer and as a ratio of the max HP stat; every stat read and buff change is forwarded to a
 * csCharacterValueContainer that Awake adds to the object. Hit is the central path: avoidance
 * roll, immortal drain, immunity tags, hit effect, damage reduction, attacker lifesteal, barrier
 * absorption, HP loss, reflection and finally death. Setup runs SetCharacterInfo (which creates
 * the pattern controller), then SetCharacterRenderer, then SummonCharacter. CharacterDie clears
 * effects, dots and buff skills, and InvokeReturnObject or CharacterDieLoop sends the object back
 * to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using Valvivel.JSON;

public class csCharacterBase : csPoolObject
{
    /// <summary>
    /// Set from the "Key" entry in SetCharacterInfo and passed to the value container by
    /// SetValueContainer.
    /// </summary>
    public string mCharacterKey = string.Empty;
    /// <summary>
    /// mHp and mHpRatio move together. Each HP change recomputes the ratio against GetHpMax, and
    /// RefreshHp rebuilds mHp from the ratio so that HP scales when max HP changes. For example, a
    /// ratio of 0.5 with a max of 301 gives CeilToInt(150.5) = 151.
    /// </summary>
    int mHp;
    float mHpRatio = 1;
    /// <summary>
    /// Percentages. GetDamageReduceValue caps the physical and magic values at 100 and adds the
    /// projectile value with no cap.
    /// </summary>
    public float mDamageReduceValue_Physical;
    public float mDamageReduceValue_Magic;
    public float mDamageReduceValue_Projectile;
    public float mAddHealValue;
    public int mBuffValue_Hp;
    public int mBuffValue_Def;
    public csPatternControlBase mPatternControlCom;
    public csSmallHPBar mHPBar;
    /// <summary>
    /// mFront is the current facing and mOriFront the facing given at summon. SetCharacterRenderer
    /// reapplies mOriFront so the scale flip survives a renderer swap.
    /// </summary>
    public Vector3 mFront = Vector3.right;
    public Vector3 mOriFront = Vector3.right;
    /// <summary>
    /// Used as the centre set of tiles by GetNearTeamCharacter_Tile.
    /// </summary>
    public List<csTile> mTile = new List<csTile>();
    /// <summary>
    /// Stays _END until a SummonCharacter call sets it. Hit and Heal branch on TEAM and ENEMY.
    /// </summary>
    public csStaticValue.CHARACTERIDENTITY mCharacterIdentity = csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_END;
    /// <summary>
    /// The effective avoid chance is mAvoidPercent * (1 + mAvoidMulValue / 100). For example, 20
    /// and 50 give 30.
    /// </summary>
    float mAvoidPercent = 0;
    float mAvoidMulValue = 0;
    int mRevivalCount = 0;
    int mLevel = 0;
    /// <summary>
    /// When above 0, Hit heals this percentage of the incoming damage and deals none.
    /// </summary>
    float mImmortalDrainValue = 0;
    public csPlayGameController mPlayGameController;
    public csCharacterRenderer mCharacterRenderer;
    public Animator mHitAnimator;

    /// <summary>
    /// Set true by SummonCharacter and RevivalCharacter, false by CharacterDie and
    /// CharacterDieLoop. Hit and Stun do nothing while it is false.
    /// </summary>
    public bool mIsAlive = false;

    public Transform mHpBarPosition;
    public Transform mProjectileShootPosition;
    /// <summary>
    /// String tags. "Immune" blocks stun, slow, bleed and poison. "AD", "AP", "Cri" and "Ceiling"
    /// change how Hit behaves. Duplicates are allowed, and SetCharacterInfo clears the list when
    /// its info is not null.
    /// </summary>
    List<string> mImmuneType = new List<string>();
    bool mIsSlow;
    bool mIsStun;

    /// <summary>
    /// Totals over the per-skill containers, summed again in SetBarrierValue and RemoveBarrier. Hit
    /// lowers mBarrierValue directly.
    /// </summary>
    int mBarrierMaxValue;
    int mBarrierValue;

    /// <summary>
    /// The current and maximum barrier amount each skill provides, keyed by that skill.
    /// </summary>
    Dictionary<csSkillBase, int> mBarrierContainer = new Dictionary<csSkillBase, int>();
    Dictionary<csSkillBase, int> mBarrierMaxValueContainer = new Dictionary<csSkillBase, int>();

    /// <summary>
    /// Effects attached under a skill are grouped here. Effects added without a skill go to
    /// mChildEffectList, which is searched by name for the stun and slow effects.
    /// </summary>
    Dictionary<csSkillBase, List<csEffectBase>> mChildEffectContainer = new Dictionary<csSkillBase, List<csEffectBase>>();
    List<csEffectBase> mChildEffectList = new List<csEffectBase>();
    /// <summary>
    /// Skills currently affecting this character. CharacterDie notifies each of them that it is
    /// over.
    /// </summary>
    public List<csSkillBase> mEffectSkillList = new List<csSkillBase>();
    /// <summary>
    /// Remaining seconds for each timed buff skill, counted down in Update.
    /// </summary>
    public Dictionary<csSkillBase, float> mBuffTimerContainer = new Dictionary<csSkillBase, float>();
    /// <summary>
    /// One csDotDamageObject per tag, such as "B" for bleed and "P" for poison. GetCondition checks
    /// this container for those tags.
    /// </summary>
    public Dictionary<string, csDotDamageObject> mDotDamageContainer = new Dictionary<string, csDotDamageObject>();

    csCharacterValueContainer mValueConatiner;

    /// <summary>
    /// A percentage of the damage taken that Hit sends back to the attacker.
    /// </summary>
    float mReflectionValue;

    float mTempIdZValue;

    /// <summary>
    /// Taken from the pool on first use by ShowConditionIcon.
    /// </summary>
    csCharacterConditionIconController mConditionIconController;

    public List<string> GetImmunList()
    {
        return mImmuneType;
    }
    /// <summary>
    /// The value container is added here, and every stat getter and buff method goes through it, so
    /// none of them can run before Awake. The shoot position falls back to the character's own
    /// transform.
    /// </summary>
    void Awake()
    {
        mPlayGameController = csPlayGameController.GetInstance();
        mProjectileShootPosition = (mProjectileShootPosition == null) ? mTransform : mProjectileShootPosition;
        mValueConatiner = gameObject.AddComponent<csCharacterValueContainer>();
    }
    /// <summary>
    /// Counts down timed buffs. The keys are copied to an array first because entries are removed,
    /// and skills are notified, during the loop. For example, 0.3 s left with a 0.5 s frame gives
    /// -0.2, so the skill is removed and gets NotifySkillOver.
    /// </summary>
    void Update()
    {
        if (mBuffTimerContainer.Count > 0)
        {
            csSkillBase[] arrSkill = new csSkillBase[mBuffTimerContainer.Keys.Count];
            mBuffTimerContainer.Keys.CopyTo(arrSkill, 0);

            for (int i = 0, iMax = arrSkill.Length; i < iMax; ++i)
            {
                mBuffTimerContainer[arrSkill[i]] -= csTimeManager.deltaTime;
                if (mBuffTimerContainer[arrSkill[i]] <= 0)
                {
                    mBuffTimerContainer.Remove(arrSkill[i]);
                    arrSkill[i].NotifySkillOver(this);
                }
            }
        }
    }
    public void SetTempIDZVAlue(float _value)
    {
        mTempIdZValue = _value;
    }
    public float GetTempIDZVAlue()
    {
        return mTempIdZValue;
    }
    public csCharacterValueContainer GetCharactervalueContainer()
    {
        return mValueConatiner;
    }
    public Dictionary<string, float> GetValueContainer()
    {
        return mValueConatiner.GetValueContainer();
    }
    /// <summary>
    /// Passes the current mCharacterKey, which is the value SetCharacterInfo last assigned.
    /// </summary>
    public void SetValueContainer(Dictionary<string, float> _valueContainer)
    {
        mValueConatiner.SetValueContainer(_valueContainer, mCharacterKey);
    }
    public void SetIngameBuffValue(Dictionary<string, JSONObject> _buffContainer)
    {
        mValueConatiner.SetIngameBuffValue(_buffContainer);
    }
    public void SubIngameBuffValue(Dictionary<string, JSONObject> _buffContainer)
    {
        mValueConatiner.SubIngameBuffValue(_buffContainer);
    }
    public float GetValue(string _tag)
    {
        return mValueConatiner.GetValue(_tag);
    }
    public void RefreshValue(int _upCount, bool _characterIsHero, string _key = "")
    {
        mValueConatiner.RefreshValue(_upCount, _characterIsHero, _key);
    }
    #region 버프 계산 구간
    /// <summary>
    /// The add and mul buff methods forward to the container, and _isRefresh is passed through
    /// unchanged. Avoid values below are kept on this class instead of in the container.
    /// </summary>
    public void AddAddBuffValue(float _value, string _tag, bool _isRefresh = false)
    {
        mValueConatiner.AddAddBuffValue(_value, _tag, _isRefresh);
    }
    public void SubAddBuffValue(float _value, string _tag, bool _isRefresh = false)
    {
        mValueConatiner.SubAddBuffValue(_value, _tag, _isRefresh);
    }
    public void AddMulBuffValue(float _value, string _tag, bool _isRefresh = false)
    {
        mValueConatiner.AddMulBuffValue(_value, _tag, _isRefresh);
    }
    public void SubMulBuffValue(float _value, string _tag, bool _isRefresh = false)
    {
        mValueConatiner.SubMulBuffValue(_value, _tag, _isRefresh);
    }
    public float GetAvoidPercent()
    {
        return mAvoidPercent;
    }
    public void AddAvoidPercent(float _value)
    {
        mAvoidPercent += _value;
    }
    public void SubAvoidPercent(float _value)
    {
        mAvoidPercent -= _value;
    }
    public float GetAvoidMulValue()
    {
        return mAvoidMulValue;
    }
    public void AddAvoidMulValue(float _value)
    {
        mAvoidMulValue += _value;
    }
    public void SubAvoidMulValue(float _value)
    {
        mAvoidMulValue -= _value;
    }
    #endregion
    /// <summary>
    /// Rounds the float HP stat up, so 120.2 becomes 121.
    /// </summary>
    public int GetHpMax()
    {
        return Mathf.CeilToInt(mValueConatiner.GetValue(csHeroInfoManager.mKey_Hp));
    }
    public int GetLevel()
    {
        return mLevel;
    }
    /// <summary>
    /// Sets HP and then derives the ratio from it against the current max.
    /// </summary>
    public void SetHp(int _hp)
    {
        mHp = _hp;
        mHpRatio = mHp / (float)GetHpMax();
    }
    /// <summary>
    /// The reverse of SetHp: stores the ratio and rebuilds HP from it through RefreshHp.
    /// </summary>
    public void SetHpRatio(float _hpRatio)
    {
        mHpRatio = _hpRatio;
        RefreshHp();
    }
    public int GetHp()
    {
        return mHp;
    }
    /// <summary>
    /// Equipment bonuses are read under the stat key prefixed with "EquipValue_".
    /// </summary>
    public float GetEquipDamage()
    {
        return mValueConatiner.GetValue("EquipValue_" + csHeroInfoManager.mKey_AtkDamage);
    }
    public float GetEquipDef()
    {
        return mValueConatiner.GetValue("EquipValue_" + csHeroInfoManager.mKey_Def);
    }
    public float GetDef()
    {
        return mValueConatiner.GetValue(csHeroInfoManager.mKey_Def);
    }
    public float GetResist_Armo()
    {
        return mValueConatiner.GetValue(csHeroInfoManager.mKey_Resist_Armo);
    }
    public float GetResist_Magic()
    {
        return mValueConatiner.GetValue(csHeroInfoManager.mKey_Resist_Magic);
    }
    public void AddLevel()
    {
        ++mLevel;

    }
    public void SetLevel(int _level)
    {
        mLevel = _level;
    }
    public float GetReflectionValue()
    {
        return mReflectionValue;
    }
    public void AddReflectionValue(float _value)
    {
        mReflectionValue += _value;
    }
    public void SubReflectionValue(float _value)
    {
        mReflectionValue -= _value;
    }
    public void SetImmuneType(string _immuneType)
    {
        mImmuneType.Add(_immuneType);
    }
    public void SetImmortalDrainValue(float _value)
    {
        mImmortalDrainValue = _value;
    }
    /// <summary>
    /// An "Immune" tag only shows the immune text and leaves the flag unchanged. Clearing the stun
    /// destroys every ungrouped child effect whose name contains FX_State_Stun. Setting it true
    /// here spawns no effect, unlike Stun.
    /// </summary>
    public void SetStun(bool _isStun)
    {
        if (mImmuneType.Contains("Immune") == true)
        {
            mPlayGameController.mIngameUIController.ShowDamageText(mTransform.position, 0, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_IMMUNE);
            return;
        }
        mIsStun = _isStun;
        if (mIsStun == false)
        {
            foreach (csEffectBase _buffCom in mChildEffectList)
            {
                if (_buffCom.name.Contains("FX_State_Stun"))
                {
                    _buffCom.DestroyEffect();
                }
            }
        }
    }
    /// <summary>
    /// The pattern controller does the tile placement. Every aura skill is then refreshed so its
    /// targets follow the new position, and the condition icon moves with the character.
    /// </summary>
    public void SetTile(csTile _tile)
    {
        mPatternControlCom.SetTile(_tile);
        foreach (csSkillBase _skill in csPlayGameController.GetInstance().mAuraSkillList)
        {
            _skill.RefreshSkill();
        }
        SetConditionIconControllerPosition(mHpBarPosition.position);
    }
    /// <summary>
    /// Only the first stun spawns the stun effect, raised by the HP bar anchor's local offset. A
    /// repeat stun still stuns the pattern controller again for 5 s and refreshes the icon. mIsStun
    /// is cleared only by SetStun(false) or CharacterDie.
    /// </summary>
    public void Stun()
    {
        if (mIsAlive == false)
        {
            return;
        }
        if (mImmuneType.Contains("Immune") == true)
        {
            mPlayGameController.mIngameUIController.ShowDamageText(mTransform.position, 0, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_IMMUNE);
            return;
        }
        if (mIsStun == false)
        {
            mIsStun = true;
            csEffectBase _effect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("FX_State_Stun");
            if (_effect != null)
            {
                _effect.ShowEffect(this, null);
                _effect.mTransform.localPosition += mHpBarPosition.localPosition;
            }
        }
        if (mPatternControlCom)
        {
            mPatternControlCom.Stun(5f);
        }
        ShowConditionIcon("S", 5);
    }
    /// <summary>
    /// "B" and "P" are active while a dot with that tag exists, "T" means slowed and "S" means
    /// stunned. Any other tag returns false.
    /// </summary>
    public bool GetCondition(string _conditionTag)
    {
        switch (_conditionTag)
        {
            case "B":
            case "P":
                return mDotDamageContainer.ContainsKey(_conditionTag);
            case "T":
                return mIsSlow;
            case "S":
                return mIsStun;
        }
        return false;
    }
    /// <summary>
    /// The icon controller is fetched and positioned 0.5 above the HP bar anchor on first use, then
    /// reused until death returns it.
    /// </summary>
    public void ShowConditionIcon(string _tag, float _time)
    {
        if (mConditionIconController == null)
        {
            mConditionIconController = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csCharacterConditionIconController>("CharacterConditionIconController");
            mConditionIconController.SetPosition(mHpBarPosition.position + Vector3.up * 0.5f);
        }
        mConditionIconController.ShowConditionIcon(_tag, _time);
    }
    public void SetConditionIconControllerPosition(Vector3 _position)
    {
        if (mConditionIconController != null)
        {
            mConditionIconController.SetPosition(mHpBarPosition.position + Vector3.up * 0.5f);
        }
    }
    /// <summary>
    /// Bleed deals 4% of max HP per tick for 5 s, every 0.625 s, as true damage, so a max of 1000
    /// gives 40 per tick. The effect is fetched only when no bleed is active, so a reapplied bleed
    /// spawns no second effect.
    /// </summary>
    public void SetBleedingDamage()
    {
        if (mImmuneType.Contains("Immune") == true)
        {
            mPlayGameController.mIngameUIController.ShowDamageText(mTransform.position, 0, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_IMMUNE);
            return;
        }
        ShowConditionIcon("B", 5);
        csEffectBase _effect = null;
        if (GetCondition("B") == false)
        {
            _effect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("FX_sk_D_blood");
        }
        SetDotDamage(GetHpMax() * 0.04f, 5, 0.625f, string.Empty, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_POISON, "B", true, _effect);
    }
    /// <summary>
    /// Poison deals 2% of max HP per tick for 10 s, every 0.5 s, as true damage. The effect is
    /// fetched only when no poison is active.
    /// </summary>
    public void SetPoisonDamage()
    {
        if (mImmuneType.Contains("Immune") == true)
        {
            mPlayGameController.mIngameUIController.ShowDamageText(mTransform.position, 0, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_IMMUNE);
            return;
        }
        ShowConditionIcon("P", 10);
        csEffectBase _effect = null;
        if (GetCondition("P") == false)
        {
            _effect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("FX_sk_D_Poison");
        }
        SetDotDamage(GetHpMax() * 0.02f, 10, 0.5f, string.Empty, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_POISON, "P", true, _effect);
    }
    /// <summary>
    /// A new tag adds a csDotDamageObject component and registers it. An existing tag only gets its
    /// damage and lead time refreshed: the interval, type, font and effect of the running dot stay,
    /// and a passed effect is ignored.
    /// </summary>
    public void SetDotDamage(float _damage, float _leadTime, float _damageInterval, string _attackType, csStaticValue.DAMAGEFONTTYPE _damageFontType, string _tag, bool _isTrueDamage = false, csEffectBase _effect = null)
    {
        if (mDotDamageContainer.ContainsKey(_tag) == false)
        {
            csDotDamageObject _dotdamageObject = gameObject.AddComponent<csDotDamageObject>();
            _dotdamageObject.SetDotDamageObject(_damage, _leadTime, _damageInterval, _attackType, _damageFontType, this, _tag, _isTrueDamage, _effect);
            mDotDamageContainer[_tag] = _dotdamageObject;
        }
        else
        {
            mDotDamageContainer[_tag].RefreshDotDamageObject(_damage, _leadTime);
        }
    }
    /// <summary>
    /// Reapplying the slow while already slowed cancels the pending SlowOver so the 4 s window
    /// restarts. The 30 attack speed mul penalty, and for non-heroes the 30 move speed penalty, is
    /// applied only on the first slow, so repeats never stack.
    /// </summary>
    public void SetSlow()
    {
        if (mImmuneType.Contains("Immune") == true)
        {
            mPlayGameController.mIngameUIController.ShowDamageText(mTransform.position, 0, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_IMMUNE);
            return;
        }
        if (mIsSlow == true)
        {
            CancelInvoke("SlowOver");
        }
        else
        {
            csEffectBase _effect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("FX_sk_D_slow");
            if (_effect)
            {
                _effect.ShowEffect(this);
            }
        }
        ShowConditionIcon("T", 4f);
        Invoke("SlowOver", 4f);
        if (mIsSlow == false)
        {
            mIsSlow = true;

            mValueConatiner.SubMulBuffValue(30f, csHeroInfoManager.mKey_AtkSpeed, true);
            if (mValueConatiner.GetIsHero() == false)
            {
                csMovePatternBase _movePatternCom = GetComponent<csMovePatternBase>();
                if (_movePatternCom)
                {
                    _movePatternCom.mMoveSpeedBuffValue -= 30f;
                    _movePatternCom.RefreshMoveSpeed();
                }
            }
        }
    }
    /// <summary>
    /// Undoes exactly what SetSlow applied. The mIsSlow guard keeps a second call from adding the
    /// speed back twice.
    /// </summary>
    public void SlowOver()
    {
        if (mIsSlow == true)
        {
            foreach (csEffectBase _buffCom in mChildEffectList)
            {
                if (_buffCom.name.Contains("FX_sk_D_slow"))
                {
                    _buffCom.DestroyEffect();
                }
            }

            mIsSlow = false;

            mValueConatiner.AddMulBuffValue(30f, csHeroInfoManager.mKey_AtkSpeed, true);
            if (mValueConatiner.GetIsHero() == false)
            {
                csMovePatternBase _movePatternCom = GetComponent<csMovePatternBase>();
                if (_movePatternCom)
                {
                    _movePatternCom.mMoveSpeedBuffValue += 30f;
                    _movePatternCom.RefreshMoveSpeed();
                }
            }
        }
    }
    /// <summary>
    /// An unknown tag is ignored. The entry is removed before Destroy, so GetCondition reports
    /// false at once even though Unity destroys the component at the end of the frame.
    /// </summary>
    public void RemoveDotDagageObject(string _tag)
    {
        if (mDotDamageContainer.ContainsKey(_tag) == true)
        {
            csDotDamageObject _dot = mDotDamageContainer[_tag];
            mDotDamageContainer.Remove(_tag);
            Destroy(_dot);
        }
    }
    /// <summary>
    /// Keys are copied before the loop so the destroys cannot disturb the enumeration, then the
    /// whole container is emptied.
    /// </summary>
    void ClearDotDamageObject()
    {
        string[] keyArray = new string[mDotDamageContainer.Keys.Count];
        mDotDamageContainer.Keys.CopyTo(keyArray, 0);
        foreach (string key in keyArray)
        {
            if (mDotDamageContainer.ContainsKey(key) == true)
            {
                csDotDamageObject _dot = mDotDamageContainer[key];
                Destroy(_dot);
            }
        }
        mDotDamageContainer.Clear();
    }
    /// <summary>
    /// The pattern info is refreshed before HP is filled. StartAction runs last so the pattern
    /// starts with position, identity, facing and the alive flag already set.
    /// </summary>
    public void SummonCharacter(Vector3 _position, Vector3 _front, csStaticValue.CHARACTERIDENTITY _characterType)
    {
        mPatternControlCom.RefreshCharacterInfo();
        RefreshHp(true);

        mTransform.position = _position;
        mOriFront = _front;
        mCharacterIdentity = _characterType;
        SetFrontDir(mOriFront);

        mIsAlive = true;

        mPatternControlCom.StartAction();
    }
    /// <summary>
    /// SetTile reads mHpBarPosition, so SetCharacterRenderer must have run before this overload.
    /// </summary>
    public void SummonCharacter(csTile _tile, Vector3 _front, csStaticValue.CHARACTERIDENTITY _characterType)
    {
        RefreshHp(true);

        mPatternControlCom.RefreshCharacterInfo();
        mOriFront = _front;
        SetFrontDir(mOriFront);
        mCharacterIdentity = _characterType;
        SetTile(_tile);

        mIsAlive = true;

        mPatternControlCom.StartAction();
    }
    /// <summary>
    /// A positive time sets or resets the skill's timer even when the skill is already listed. A
    /// time of 0 leaves it untimed. Returns false only when the skill was already in the list.
    /// </summary>
    public bool AddBuffSkill(csSkillBase _skill, float _time = 0)
    {
        if (_time > 0)
        {
            mBuffTimerContainer[_skill] = _time;
        }
        if (mEffectSkillList.Contains(_skill) == true)
        {
            return false;
        }
        mEffectSkillList.Add(_skill);
        return true;
    }
    /// <summary>
    /// Returns false if the skill is not listed. Any timer entry for the skill stays in
    /// mBuffTimerContainer.
    /// </summary>
    public bool RemoveBuffSkill(csSkillBase _skill)
    {
        if (mEffectSkillList.Contains(_skill) == false)
        {
            return false;
        }
        mEffectSkillList.Remove(_skill);
        return true;
    }
    /// <summary>
    /// With null info only the level is set. Otherwise the dictionary must contain "Key", because
    /// the indexer throws when an entry is missing.
    /// </summary>
    public virtual void SetCharacterInfo(Dictionary<string, string> _info, int _level)
    {
        mLevel = _level;
        if (_info != null)
        {
            mCharacterKey = _info["Key"];
            mImmuneType.Clear();
            CreatePatternControllerCom(_info);
        }
    }
    /// <summary>
    /// The renderer is parented under the hit animator's transform so that the "Hit" trigger moves
    /// it. The HP bar anchor is set to 1.3 times the pattern's mCharacterSizeY along world up. The
    /// pattern controller must already exist, since it receives the renderer and sets up its
    /// animation clips.
    /// </summary>
    public void SetCharacterRenderer(csCharacterRenderer _renderer)
    {
        mCharacterRenderer = _renderer;
        mCharacterRenderer.mTransform.parent = mHitAnimator.transform;
        mCharacterRenderer.mTransform.localPosition = Vector3.zero;
        mCharacterRenderer.mTransform.localScale = Vector3.one;

        mHpBarPosition = mCharacterRenderer.mHpBarPosition;
        if (mPatternControlCom)
        {
            mHpBarPosition.position = Vector3.up * (mPatternControlCom.mCharacterSizeY * 1.3f);
        }
        else
        {
            mHpBarPosition.position = Vector3.up * 1.3f;
        }
        mProjectileShootPosition = mCharacterRenderer.mProjectileShootPosition;

        mPatternControlCom.mCharacterRenderer = mCharacterRenderer;
        mPatternControlCom.SetAnimationClip();

        SetFrontDir(mOriFront);
    }
    /// <summary>
    /// Replaces this skill's current and max amounts, then sums all skills. For example, skill A at
    /// 100 and skill B at 50 give an mBarrierValue of 150.
    /// </summary>
    public void SetBarrierValue(csSkillBase _skill, int _value)
    {
        mBarrierMaxValueContainer[_skill] = _value;
        mBarrierContainer[_skill] = _value;
        mBarrierValue = 0;
        foreach (KeyValuePair<csSkillBase, int> _data in mBarrierContainer)
        {
            mBarrierValue += _data.Value;
        }

        mBarrierMaxValue = 0;
        foreach (KeyValuePair<csSkillBase, int> _data in mBarrierMaxValueContainer)
        {
            mBarrierMaxValue += _data.Value;
        }
    }
    /// <summary>
    /// Returns what is left of this skill's barrier, or 0 if it has none, and recomputes both
    /// totals without it.
    /// </summary>
    public int RemoveBarrier(csSkillBase _skill)
    {
        int _removeValue = 0;
        if (mBarrierContainer.ContainsKey(_skill) == true)
        {
            _removeValue = mBarrierContainer[_skill];
            mBarrierContainer.Remove(_skill);

            mBarrierValue = 0;
            foreach (KeyValuePair<csSkillBase, int> _data in mBarrierContainer)
            {
                mBarrierValue += _data.Value;
            }
        }

        if (mBarrierMaxValueContainer.ContainsKey(_skill) == true)
        {
            mBarrierMaxValueContainer.Remove(_skill);

            mBarrierMaxValue = 0;
            foreach (KeyValuePair<csSkillBase, int> _data in mBarrierMaxValueContainer)
            {
                mBarrierMaxValue += _data.Value;
            }
        }
        return _removeValue;
    }
    public float GetHPRatio()
    {
        return mHpRatio;
    }
    /// <summary>
    /// With true, HP is reset to full. Otherwise HP is rebuilt from the kept ratio against the
    /// current max.
    /// </summary>
    public void RefreshHp(bool _isSetHpFull = false)
    {
        if (_isSetHpFull == true)
        {
            mHpRatio = 1;
        }

        mHp = Mathf.CeilToInt(GetHpMax() * mHpRatio);
    }
    /// <summary>
    /// The x scale is -1 only when the direction equals Vector3.left exactly. Every other direction
    /// gives 1.
    /// </summary>
    public void SetFrontDir(Vector3 _frontDir)
    {
        mFront = _frontDir;
        mTransform.localScale = new Vector3((mFront == Vector3.left) ? -1 : 1, 1, 1);
    }
    /// <summary>
    /// A null skill puts the effect on the ungrouped list. Duplicates are not checked.
    /// </summary>
    public void AddChildEffect(csSkillBase _skill, csEffectBase _effect)
    {
        if (_skill)
        {
            if (mChildEffectContainer.ContainsKey(_skill) == true)
            {
                mChildEffectContainer[_skill].Add(_effect);
            }
            else
            {
                mChildEffectContainer[_skill] = new List<csEffectBase>();
                mChildEffectContainer[_skill].Add(_effect);
            }
        }
        else
        {
            mChildEffectList.Add(_effect);
        }
    }
    /// <summary>
    /// With both a skill and an effect, the effect is only unlisted and not destroyed. With a skill
    /// alone, all its effects are destroyed and the group is dropped. With no skill, the effect
    /// leaves the ungrouped list without being destroyed.
    /// </summary>
    public void RemoveChildEffect(csSkillBase _skill, csEffectBase _effect = null)
    {
        if (_skill)
        {
            if (mChildEffectContainer.ContainsKey(_skill) == true)
            {
                if (_effect != null)
                {
                    if (mChildEffectContainer[_skill].Contains(_effect) == true)
                    {
                        mChildEffectContainer[_skill].Remove(_effect);
                    }
                }
                else
                {
                    List<csEffectBase> _effectList = mChildEffectContainer[_skill];
                    for (int i = 0; i < _effectList.Count; ++i)
                    {
                        _effectList[i].DestroyEffect();
                    }
                    _effectList.Clear();
                    mChildEffectContainer.Remove(_skill);
                }
            }
        }
        else
        {
            mChildEffectList.Remove(_effect);
        }
    }
    /// <summary>
    /// Destroys every grouped and ungrouped effect and empties both containers.
    /// </summary>
    public void ClearChildEffect()
    {
        foreach (KeyValuePair<csSkillBase, List<csEffectBase>> _effectBank in mChildEffectContainer)
        {
            List<csEffectBase> _effectList = mChildEffectContainer[_effectBank.Key];
            for (int i = 0; i < _effectList.Count; ++i)
            {
                _effectList[i].DestroyEffect();
            }
            _effectList.Clear();
        }
        mChildEffectContainer.Clear();

        for (int i = 0; i < mChildEffectList.Count; ++i)
        {
            mChildEffectList[i].DestroyEffect();
        }
        mChildEffectList.Clear();
    }
    /// <summary>
    /// The part of the key before the first underscore picks the controller, so "Mon_x" gives the
    /// monster controller. The new controller gets a back-reference to this character before it
    /// reads the info.
    /// </summary>
    public void CreatePatternControllerCom(Dictionary<string, string> _info)
    {
        string[] _splitedKey = _info["Key"].Split('_');
        switch (_splitedKey[0])
        {
            case "Hero":
                mPatternControlCom = gameObject.AddComponent<csTeamPatternControl_Default>();
                break;
            case "Mon":
                mPatternControlCom = gameObject.AddComponent<csMonsterPatternControl_Default>();
                break;
            case "Grave":
                mPatternControlCom = gameObject.AddComponent<csGravePatternController>();
                break;
            case "Summon":
                mPatternControlCom = gameObject.AddComponent<csSummonMonsterPatternControl>();
                break;
        }
        mPatternControlCom.mCharacter = this;
        mPatternControlCom.SetCharacterInfo(_info);
    }
    /// <summary>
    /// Stops DotHealCoroutine and CharacterDieLoop when they were started on this component, so
    /// pooling cuts short any heal over time or pending return.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }
    /// <summary>
    /// For example, an "AD" attack with physical 120 (capped to 100), a container value of 10 and
    /// projectile 5 gives 115. Attack types other than AD and AP get no type-specific part. The sum
    /// can exceed 100, and Hit then floors damage at 1.
    /// </summary>
    public float GetDamageReduceValue(string _attackType, bool _isProjectile)
    {
        float _damageReduceValue = 0;
        switch (_attackType)
        {
            case "AD":
                _damageReduceValue = Mathf.Min(100, mDamageReduceValue_Physical);
                break;
            case "AP":
                _damageReduceValue = Mathf.Min(100, mDamageReduceValue_Magic);
                break;
        }
        _damageReduceValue += GetValue(csHeroInfoManager.mKey_DamageReduceValue) + (_isProjectile ? mDamageReduceValue_Projectile : 0);
        return _damageReduceValue;
    }
    public void BloodSucking(int _suckingValue)
    {
        Heal(_suckingValue, "FX_Heal");
    }
    /// <summary>
    /// Returns true when the target is dead, whether it was already dead or this hit killed it.
    /// Returns false when the hit is avoided, drained, blocked by immunity or survived.
    /// </summary>
    public virtual bool Hit(float _damage, string _attackType, csCharacterBase _attackCharacter, csStaticValue.DAMAGEFONTTYPE _fontType = csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK, bool _isProjectile = false, bool _isAvoidable = true, float _NormalAttackBloodsuckingValue = 0)
    {
        if (mIsAlive == false)
        {
            return true;
        }
        if (_isAvoidable == true)
        {
            // Random.Range(0, 100) yields an integer from 0 to 99, so an effective chance of 30
            // avoids on 0 through 29, which is 30%.
            if (mAvoidPercent * (1 + mAvoidMulValue * 0.01f) > 0 && UnityEngine.Random.Range(0, 100) < mAvoidPercent * (1 + mAvoidMulValue * 0.01f))
            {
                mPlayGameController.mIngameUIController.ShowDamageText(mTransform.position, 0, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_MISS);
                // On an avoid, team characters tell their passive skills "Avoid".
                if (GetComponent<csTeamPatternControl_Default>() != null)
                {
                    GetComponent<csTeamPatternControl_Default>().SendMessageToPassiveSkill("Avoid", null);
                }
                return false;
            }
        }
        if (mImmortalDrainValue > 0)
        {
            Heal(_damage * mImmortalDrainValue * 0.01f, "FX_Heal");
            return false;
        }

        // An "AD" tag rejects "AP" attacks and an "AP" tag rejects "AD" attacks. "Cri" rejects
        // anything that is not critical. "Ceiling" sets the damage to 1 before reduction, and the
        // loop goes on to the other tags.
        foreach (string _immuneType in mImmuneType)
        {
            switch (_immuneType)
            {
                case "AD":
                    if (_attackType == "AP")
                    {
                        if (mHpBarPosition)
                        {
                            mPlayGameController.mIngameUIController.ShowDamageText(mHpBarPosition.position, 0, _fontType);
                        }
                        return false;
                    }
                    break;
                case "AP":
                    if (_attackType == "AD")
                    {
                        if (mHpBarPosition)
                        {
                            mPlayGameController.mIngameUIController.ShowDamageText(mHpBarPosition.position, 0, _fontType);
                        }
                        return false;
                    }
                    break;
                case "Cri":
                    if (_fontType != csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_CRITICAL)
                    {
                        if (mHpBarPosition)
                        {
                            mPlayGameController.mIngameUIController.ShowDamageText(mHpBarPosition.position, 0, _fontType);
                        }
                        return false;
                    }
                    break;
                case "Ceiling":
                    _damage = 1;
                    break;
            }
        }
        csEffectBase _effect = null;
        // Only default and critical hits spawn an effect, shown halfway between the feet and the
        // HP bar anchor. A critical hit also shakes the screen.
        switch (_fontType)
        {
            case csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK:
                _effect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("damage_effect");
                break;
            case csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_CRITICAL:
                _effect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("Critical_hit");
                csPlayGameController.GetInstance().ShakeScreen();
                break;
        }
        if (_effect != null)
        {
            _effect.ShowEffect((mTransform.position + mHpBarPosition.position) * 0.5f, 0);
        }

        float _damageReduceValue = GetDamageReduceValue(_attackType, _isProjectile);

        // For example, 200 damage with 25 reduction gives floor(200 * 75 * 0.01) = 150. A
        // reduction of 100 or more still deals 1.
        int _trueDamage = Mathf.Max(1, Mathf.FloorToInt(_damage * (100 - _damageReduceValue) * 0.01f));
        // Lifesteal is taken before the barrier, so the attacker heals even from damage the
        // barrier absorbs. For example, 150 damage at 10 gives ceil(15) = 15.
        if (_NormalAttackBloodsuckingValue > 0)
        {
            if (_attackCharacter)
            {
                _attackCharacter.BloodSucking(Mathf.CeilToInt(_trueDamage * _NormalAttackBloodsuckingValue * 0.01f));
            }
        }
        if (mBarrierValue > 0)
        {
            // The barrier outlasts the hit. Damage is taken from each skill's barrier in the
            // container's enumeration order. For example, with A at 30, B at 100 and 50 damage, A
            // is drained (HitShield 30) and B drops to 80 (HitShield 20). Drained skills are
            // notified only after the loop, and HP takes nothing.
            if (mBarrierValue - _trueDamage > 0)
            {
                mBarrierValue -= _trueDamage;
                if (mHpBarPosition)
                {
                    mPlayGameController.mIngameUIController.ShowDamageText(mHpBarPosition.position, _trueDamage, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_BARRIER);
                }
                int _remainDamage = _trueDamage;
                List<csSkillBase> _brokenSkillList = new List<csSkillBase>();
                List<KeyValuePair<csSkillBase, int>> _barrierList = new List<KeyValuePair<csSkillBase, int>>(mBarrierContainer);
                foreach (KeyValuePair<csSkillBase, int> _barrier in _barrierList)
                {
                    if (_barrier.Value <= _remainDamage)
                    {
                        _remainDamage -= _barrier.Value;
                        csSkillBase _skill = _barrier.Key;
                        _skill.Listener("HitShield", _barrier.Value.ToString());
                        mBarrierContainer[_skill] = 0;
                        if (_brokenSkillList.Contains(_barrier.Key) == false)
                        {
                            _brokenSkillList.Add(_barrier.Key);
                        }
                    }
                    else
                    {
                        csSkillBase _skill = _barrier.Key;
                        mBarrierContainer[_skill] -= _remainDamage;
                        _skill.Listener("HitShield", _remainDamage.ToString());
                        break;
                    }
                }

                foreach (csSkillBase _skill in _brokenSkillList)
                {
                    _skill.NotifySkillOver(this);
                }
                _trueDamage = 0;
            }
            else
            {

                _trueDamage -= mBarrierValue;
                if (mHpBarPosition)
                {
                    mPlayGameController.mIngameUIController.ShowDamageText(mHpBarPosition.position, _trueDamage + mBarrierValue, _fontType);
                }
                mBarrierValue = 0;
                Dictionary<csSkillBase, int> _barrierContainer = new Dictionary<csSkillBase, int>(mBarrierContainer);
                foreach (KeyValuePair<csSkillBase, int> _barrier in _barrierContainer)
                {
                    csSkillBase _skill = _barrier.Key;
                    mBarrierContainer[_skill] = 0;

                    _barrier.Key.NotifySkillOver(this);
                }
                csTeamPatternControl_Default _patternCon = GetComponent<csTeamPatternControl_Default>();
                if (_patternCon)
                {
                    _patternCon.HideShieldHpBar();
                }

                if (mHitAnimator.enabled == false)
                {
                    mHitAnimator.enabled = true;
                }
                mHitAnimator.SetTrigger("Hit");
            }
        }

        if (_trueDamage > 0)
        {
            mHp -= _trueDamage;
            mHpRatio = mHp / (float)GetHpMax();

            // Reflects a percentage of the damage that reached HP, run through the attacker's
            // defence and matching resistance, back as an "AP" hit. The null attacker means that
            // hit can neither reflect again nor grant lifesteal.
            if (mReflectionValue > 0)
            {
                if (_attackCharacter)
                {
                    int _reflectionDamage = csMathManager.GetHeroDamage(false, _trueDamage * mReflectionValue * 0.01f, _attackCharacter.GetDef(), _attackType == "AD" ? _attackCharacter.GetResist_Armo() : _attackType == "AP" ? _attackCharacter.GetResist_Magic() : 0, 0, 0, 0, 0, 0);
                    _attackCharacter.Hit(_reflectionDamage, "AP", null);
                }
            }
            if (mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM)
            {
                if (mPatternControlCom)
                {
                    mPatternControlCom.Hit();
                }
            }
            if (mHpBarPosition)
            {
                // Non-enemy characters show default hits with the team font.
                if (mCharacterIdentity != csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY && _fontType == csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK)
                {
                    mPlayGameController.mIngameUIController.ShowDamageText(mHpBarPosition.position, _trueDamage, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK_TEAM);
                }
                else
                {
                    mPlayGameController.mIngameUIController.ShowDamageText(mHpBarPosition.position, _trueDamage, _fontType);
                }
            }
            if (mHp <= 0)
            {
                if (mPatternControlCom)
                {
                    mPatternControlCom.CharacterDie();
                }
                CharacterDie();
                return true;
            }
            else
            {
                if (mHitAnimator.enabled == false)
                {
                    mHitAnimator.enabled = true;
                }
                mHitAnimator.SetTrigger("Hit");

                // Non-team characters show a small HP bar, taken from the pool the first time it
                // is needed.
                if (mCharacterIdentity != csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM)
                {
                    if (mHpBarPosition)
                    {
                        if (mHPBar)
                        {
                            mHPBar.ShowHPBar(this);
                        }
                        else
                        {
                            mHPBar = mPlayGameController.mObjectPoolController.GetDisableObject<csSmallHPBar>("SmallHPBar");
                            mHPBar.ShowHPBar(this);
                        }
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Scaled by the heal-add mul buff, so 100 with +20 heals 120, capped at max HP. The text shows
    /// the scaled amount even when the cap cuts it. Team characters notify the pattern, and others
    /// hide their bar at full HP or show it.
    /// </summary>
    public void Heal(float _healValue, string _effectString = "FX_Heal")
    {
        int _trueHealValue = Mathf.CeilToInt(_healValue * (1 + mValueConatiner.GetMulBuffValue(csHeroInfoManager.mKey_HealAddAmount) * 0.01f));
        int _hpMax = Mathf.CeilToInt(mValueConatiner.GetValue(csHeroInfoManager.mKey_Hp));
        mHp = Mathf.Min(_hpMax, mHp + _trueHealValue);
        mHpRatio = mHp / (float)GetHpMax();
        mPlayGameController.mIngameUIController.ShowDamageText(mTransform.position, _trueHealValue, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_HEAL);
        if (_effectString != string.Empty)
        {
            csEffectBase _effect = mPlayGameController.mObjectPoolController.GetDisableObject<csEffectBase>(_effectString);
            if (_effect != null)
            {
                _effect.ShowEffect(this);
            }
        }

        if (mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM)
        {
            mPatternControlCom.Heal();
        }
        else
        {
            if (mHpBarPosition)
            {
                if (mHp >= _hpMax)
                {
                    if (mHPBar)
                    {
                        mHPBar.HideHPBar();
                    }
                }
                else
                {
                    if (mHPBar)
                    {
                        mHPBar.ShowHPBar(this);
                    }
                    else
                    {
                        mHPBar = mPlayGameController.mObjectPoolController.GetDisableObject<csSmallHPBar>("SmallHPBar");
                        mHPBar.ShowHPBar(this);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Heals once per second, starting after the first second, until _time is reached. Non-integer
    /// times round up: 2.5 gives three heals.
    /// </summary>
    public void StartPercentDotHeal(float _healValue, float _time, string _effectKey = "")
    {
        StartCoroutine(DotHealCoroutine(_healValue, _time, _effectKey));
    }
    IEnumerator DotHealCoroutine(float _healValue, float _time, string _effectKey)
    {
        csObjectPoolController _poolController = csPlayGameController.GetInstance().mObjectPoolController;
        for (int i = 0; i < _time; ++i)
        {
            yield return new WaitForSeconds(1f);
            Heal_Percent(_healValue);
            if (_effectKey != string.Empty)
            {
                csEffectBase _effect = _poolController.GetDisableObject<csEffectBase>(_effectKey);
                _effect.ShowEffect(mTransform.position, 2);
            }
        }
    }
    /// <summary>
    /// Heals a percentage of max HP and is not affected by the heal-add buff. The text shows the
    /// real gain after the cap: with a max of 500 at 10% and HP 480, HP goes to 500 and 20 is
    /// shown.
    /// </summary>
    public void Heal_Percent(float _healPercentValue)
    {
        int _healValue = mHp;
        int _hpMax = Mathf.CeilToInt(mValueConatiner.GetValue(csHeroInfoManager.mKey_Hp)); ;
        mHp = Mathf.Min(_hpMax, mHp + Mathf.CeilToInt(_hpMax * _healPercentValue * 0.01f));

        mHpRatio = mHp / (float)GetHpMax();
        mPlayGameController.mIngameUIController.ShowDamageText(mTransform.position, mHp - _healValue, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_HEAL);
        csEffectBase _effect = mPlayGameController.mObjectPoolController.GetDisableObject<csEffectBase>("FX_Heal");
        if (_effect != null)
        {
            _effect.ShowEffect(this);
        }
        if (mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM)
        {
            mPatternControlCom.Heal();
        }
        else
        {
            if (mHpBarPosition)
            {
                if (mHp >= _hpMax)
                {
                    if (mHPBar)
                    {
                        mHPBar.HideHPBar();
                    }
                }
                else
                {
                    if (mHPBar)
                    {
                        mHPBar.ShowHPBar(this);
                    }
                    else
                    {
                        mHPBar = mPlayGameController.mObjectPoolController.GetDisableObject<csSmallHPBar>("SmallHPBar");
                        mHPBar.ShowHPBar(this);
                    }
                }
            }
        }
    }
    /// <summary>
    /// The HP bar is hidden and its reference dropped, so a later life fetches a fresh one. The
    /// skill loop reads index 0 each pass, with the count fixed beforehand, and the Clear
    /// afterwards empties whatever remains. Only ungrouped effects are destroyed here. Dots and the
    /// floor-skill registration are removed, and the slow and stun flags are reset.
    /// </summary>
    public void CharacterDie()
    {
        mIsAlive = false;

        csEffectBase _deadEffect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("Dead_effect");
        if (_deadEffect != null)
        {
            _deadEffect.ShowEffect(mTransform.position);
        }
        if (mHPBar != null)
        {
            mHPBar.HideHPBar();
            mHPBar = null;
        }
        if (mConditionIconController) { mConditionIconController.ReturnObject(); }
        int _length = mEffectSkillList.Count;
        for (int i = 0; i < _length; ++i)
        {
            mEffectSkillList[0].NotifySkillOver(this);
        }
        mEffectSkillList.Clear();

        _length = mChildEffectList.Count;
        for (int i = 0; i < _length; ++i)
        {
            csEffectBase _effect = mChildEffectList[i];
            if (_effect)
            {
                _effect.DestroyEffect();
            }
        }
        mChildEffectList.Clear();
        ClearDotDamageObject();
        csFloorSkillManager.GetInstance().RemoveCharacter(this);

        mIsSlow = false;
        mIsStun = false;
    }
    /// <summary>
    /// Removes the character from the container and the game controller and destroys the pattern
    /// controller, which the next SetCharacterInfo recreates. The renderer and then this object are
    /// returned to the pool.
    /// </summary>
    public void InvokeReturnObject()
    {
        csCharacterContainer.GetInstance().RemoveCharacter(this);
        csPlayGameController.GetInstance().CharacterDie(this);
        Destroy(mPatternControlCom);

        mPlayGameController.mObjectPoolController.ReturnObject(mCharacterRenderer);
        ReturnObject();
    }
    /// <summary>
    /// Restores full HP, shows the renderer again and restarts the pattern.
    /// </summary>
    public void RevivalCharacter()
    {
        int _hpMax = Mathf.CeilToInt(mValueConatiner.GetValue(csHeroInfoManager.mKey_Hp));
        mHp = _hpMax;
        mHpRatio = 1;
        mIsAlive = true;
        mCharacterRenderer.gameObject.SetActive(true);
        mPatternControlCom.StartAction();
    }
    /// <summary>
    /// The alive flag drops at once so later hits are ignored. The pool return happens after _time
    /// seconds and can be cut off if the object is disabled first.
    /// </summary>
    public IEnumerator CharacterDieLoop(float _time = 1f)
    {
        mIsAlive = false;
        yield return new WaitForSeconds(_time);
        if (mHPBar != null)
        {
            mHPBar.HideHPBar();
        }

        csCharacterContainer.GetInstance().RemoveCharacter(this);
        ReturnObject();
        csPlayGameController.GetInstance().CharacterDie(this);
    }

    /// <summary>
    /// Collects the team character on each tile within _range of this character's tiles. The list
    /// is new on every call and empty when no such character is found.
    /// </summary>
    public List<csCharacterBase> GetNearTeamCharacter_Tile(int _range)
    {
        List<csCharacterBase> _resultCharacterList = new List<csCharacterBase>();
        List<csTile> _resultTileList = csPlayGameController.GetInstance().mTileController.GetAroundTiles(mTile, _range);

        foreach (csTile _tile in _resultTileList)
        {
            if (_tile.mTeamCharacter != null)
            {
                _resultCharacterList.Add(_tile.mTeamCharacter);
            }
        }
        return _resultCharacterList;
    }
}
