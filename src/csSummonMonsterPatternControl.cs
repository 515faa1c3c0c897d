/*
 * Drives a summoned monster. SetCharacterInfo keeps its table row, and RefreshCharacterInfo builds
 * the stat container, adds the attack component and applies table data. SetSummonMonsterStatus
 * then writes the hp and damage passed in. StartAction runs Idle, which keeps finding a target and
 * hands off to GetNextAction; that either runs AttackLoop or falls back to Idle. AttackLoop steps
 * through the "attack" clip's animation events on a clock scaled by attack speed. SetTile places
 * the monster on one tile or a 2x2 block. CharacterDie can deal explosion damage to nearby
 * enemies, notifies the skill, then plays Die, which frees the tiles and returns the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csSummonMonsterPatternControl : csPatternControlBase
{
    public csAttackPatternBase mAttackPattern;
    /// <summary>
    /// Damage dealt around the monster when it dies; zero or less means no explosion.
    /// </summary>
    private float mExplosionDamage = 0f;
    /// <summary>
    /// Skill told ("SummonMonster", "Die") when this monster dies; it is cleared afterwards so it
    /// is notified once.
    /// </summary>
    private csSkillBase mSkill = null;
    /// <summary>
    /// Att_Type from the table. It picks the attack component ("Normal") and the resist used by the
    /// explosion ("AD" armor, "AP" magic, else none).
    /// </summary>
    private string mCharacterAttackType = string.Empty;
    private Vector3 mOriDirection = Vector3.zero;
    Dictionary<string, string> mInfo = new Dictionary<string, string> ();

    public override void SetCharacterInfo(Dictionary<string, string> _info)
    {
        // For a non-negative ID this gives -50..49; for example ID 1234 gives 34 - 50 = -16.
        mCharacter.SetTempIDZVAlue((mCharacter.mID % 100f) - 50f);
        mCharacterAttackType = _info["Att_Type"];
        // Kept because RefreshCharacterInfo reads Def and Att_Sp from it later.
        mInfo = _info;
        base.SetCharacterInfo(_info);

        CharacterRefresh_Level();
    }

    public void SetTableData(Dictionary<string, string> _info)
    {
        // Level follows the current wave index.
        mCharacter.SetLevel(mCharacter.mPlayGameController.mStageController.GetWaveIndex());

        mCharacterSizeX = 1;
        mCharacterSizeY = 1;
        
        mAttackPattern.mCharacter = mCharacter;
        // Needs mAttackPattern to exist already, which is why RefreshCharacterInfo calls
        // SetComponents before this.
        mAttackPattern.SetAttackType (_info["Att_Pro"]);
    }

    public void SetSummonMonsterStatus(float _hp, float _damage, csSkillBase _skill, float _explisionDamage = 0f)
    {
        mSkill = _skill;
        mExplosionDamage = _explisionDamage;

        // Writes the given hp and damage straight into the character's container as Ori_ values.
        // They are then refreshed with level 0, not GetLevel() - 1 as RefreshCharacterInfo uses.
        Dictionary<string, float> mTmepValueContainer = mCharacter.GetValueContainer ();
        mTmepValueContainer ["Ori_" + csHeroInfoManager.mKey_Hp] = _hp;
        mTmepValueContainer ["Ori_" + csHeroInfoManager.mKey_AtkDamage] = _damage;

        mCharacter.RefreshValue (0, false, csHeroInfoManager.mKey_AtkDamage);
        mCharacter.RefreshValue (0, false, csHeroInfoManager.mKey_Hp);
        mCharacter.RefreshHp (true);
    }

    public override void RefreshCharacterInfo()
    {
        base.RefreshCharacterInfo ();

        // A new container replaces the character's values. Hp and attack damage start at 0 until
        // SetSummonMonsterStatus fills them. Att_Sp is scaled by 0.05, so 20 becomes 1.0.
        Dictionary<string, float> mTempCharacterInfoContainer = new Dictionary<string, float> ();
        mTempCharacterInfoContainer ["Ori_" + csHeroInfoManager.mKey_Hp] = 0f;
        mTempCharacterInfoContainer ["UpValue_" + csHeroInfoManager.mKey_Hp] = 0f;
        mTempCharacterInfoContainer ["Ori_" + csHeroInfoManager.mKey_Def] = float.Parse (mInfo ["Def"]);
        mTempCharacterInfoContainer ["UpValue_" + csHeroInfoManager.mKey_Def] = float.Parse (mInfo ["Def"]);
        mTempCharacterInfoContainer ["Ori_" + csHeroInfoManager.mKey_AtkDamage] = 0;
        mTempCharacterInfoContainer ["Ori_" + csHeroInfoManager.mKey_AtkSpeed] = float.Parse (mInfo ["Att_Sp"]) * 0.05f;	
        mTempCharacterInfoContainer [csHeroInfoManager.mKey_AtkSpeed] = float.Parse (mInfo ["Att_Sp"] ) * 0.05f;	
        mTempCharacterInfoContainer ["Ori_" + csHeroInfoManager.mKey_CriticalValue] = csStaticValue.DEFAULT_CRITICAL_VALUE;
        mTempCharacterInfoContainer ["UpValue_" + csHeroInfoManager.mKey_AtkDamage] = 0;

        mCharacter.SetValueContainer (mTempCharacterInfoContainer);
        // Level is turned into a zero-based index for RefreshValue.
        int _level = mCharacter.GetLevel () - 1;
        mCharacter.RefreshValue (_level, false, csHeroInfoManager.mKey_Hp);
        mCharacter.RefreshValue (_level, false, csHeroInfoManager.mKey_Def);
        mCharacter.RefreshValue (_level, false, csHeroInfoManager.mKey_AtkDamage);
        mCharacter.RefreshValue (_level, false, csHeroInfoManager.mKey_AtkSpeed);
        mCharacter.RefreshValue (_level, false, csHeroInfoManager.mKey_CriticalPercent);

        // The order matters: SetComponents creates mAttackPattern, and SetTableData configures it.
        SetComponents (mInfo);
        SetTableData (mInfo);
    }

    public void CharacterRefresh_Level()
    {
        mCharacter.RefreshHp (false);

        // Values are refreshed only once an attack component exists.
        if (mAttackPattern) 
        {
			mCharacter.RefreshValue(mCharacter.GetLevel() - 1, true, string.Empty);
        }
	}

	/// <summary>
	/// Buffs live on the attack pattern; without one this does nothing.
	/// </summary>
	public void AddBuffValue(float _value, string _tag, bool _isRefresh = false)
	{
		if (mAttackPattern) 
		{
			mAttackPattern.AddMulBuffValue(_value, _tag, _isRefresh);
		}
	}

	public void SubBuffValue(float _value, string _tag, bool _isRefresh = false)
	{
		if (mAttackPattern) 
		{
			mAttackPattern.SubMulBuffValue(_value, _tag, _isRefresh);
		}
	}
    public override void StartAction()
    {
        base.StartAction();
        // Started by name so StopAction can stop it through mCurrentStateMethod.
        StartCoroutine("Idle");
    }

    protected override void SetComponents(Dictionary<string, string> _info)
    {
        base.SetComponents(_info);

        SetAttackComponent();
    }

    protected override void RemoveComponents()
    {
        base.RemoveComponents();

        if (mAttackPattern)
        {
            Destroy(mAttackPattern);
        }
    }

    private void SetAttackComponent()
    {
        // Only "Normal" creates a component; any other value leaves mAttackPattern as it was.
        switch (mCharacterAttackType)
        {
            case "Normal":
                mAttackPattern = gameObject.AddComponent<csNormalAttack>();
                mAttackPattern.mFindTargetPattern = gameObject.AddComponent<csFindTargetPattern_Team>();
                mAttackPattern.mFindTargetPattern.mCharacter = mCharacter;
                // The range is read from the character's current value and then applied to the
                // target finder.
                mAttackPattern.mFindTargetPattern.SetOriAtkRagne(mCharacter.GetValue(csHeroInfoManager.mKey_AtkRange));
                mAttackPattern.mFindTargetPattern.RefreshAtkRange();
                break;
        }
    }

    IEnumerator Idle()
    {
        mCurrentStateMethod = "Idle";

        mCharacter.SetFrontDir(mCharacter.mOriFront);
        if (mCharacterRenderer.mCurrentTrigger != "Idle")
        {
            mCharacterRenderer.SetTrigger("Idle", 1f);
        }

        // Waits one frame after setting the trigger before the search loop begins.
        yield return null;

        // Runs until stopped by name. Each pass refreshes the target, then waits for GetNextAction
        // to finish.
        while (true)
        {
            mAttackPattern.mFindTargetPattern.FindTarget();
            yield return GetNextAction();
        }
    }

    IEnumerator GetNextAction()
    {
        if (mAttackPattern.mFindTargetPattern.mTarget && mAttackPattern.mFindTargetPattern.mTarget.mIsAlive) 
        {
            float mCriticalPercent = mAttackPattern.GetValue (csHeroInfoManager.mKey_CriticalPercent);

            // A non-positive percent never crits. For example, 25 gives about a 25% chance, since
            // the roll is in [0, 100).
            if (mCriticalPercent > 0f && Random.Range (0f, 100f) < mCriticalPercent) 
            {
                yield return StartCoroutine ("AttackLoop", true);
            } 
            else
            {
                yield return StartCoroutine ("AttackLoop", false);
            }
        } 
        else 
        {
            mCharacter.SetFrontDir(mCharacter.mOriFront);
            // If already idling, it just waits a frame; otherwise it starts a new Idle, which sets
            // the state name back.
            if (mCurrentStateMethod == "Idle")
            {
                yield return null;
            }
            else 
            {
                yield return StartCoroutine ("Idle");
            }
        }
    }

    IEnumerator AttackLoop(bool _isCritical = false)
    {
        mCurrentStateMethod = "AttackLoop";
        // The front captured here is the reference for every facing check in this attack. The
        // Vector2 dot ignores z. For example, front (1,0) with the target 3 units to the left
        // gives dot -3, so the monster faces (-1,0).
        Vector3 mOriCharacterFrontDir = mCharacter.mFront;
        if (Vector2.Dot(mOriCharacterFrontDir, mAttackPattern.mFindTargetPattern.mTarget.mTransform.position - mCharacter.mTransform.position) < 0)
        {
            mCharacter.SetFrontDir(-mOriCharacterFrontDir);
        }
        else
        {
            mCharacter.SetFrontDir(mOriCharacterFrontDir);
        }
        float _time = 0f;
#region attack paty
        // Animator speed and the event clock below both use 2 × attack speed, so event times line
        // up with the animation. For example, attack speed 0.5 gives speed 1.
        mCharacterRenderer.SetTrigger("Attack", mAttackPattern.GetValue(csHeroInfoManager.mKey_AtkSpeed) * 2f);
        yield return null;
        // Needs an "attack" key from SetAnimationClip and at least one event on the clip.
        AnimationClip _clip = mAnimationClipContainer["attack"];

        AnimationEvent[] _animationEvents = _clip.events;
        AnimationEvent _currentEvent = _animationEvents[0];
        int mEventIndex = 0;
        float _attackEndTime = 0f;
        while (true)
        {
            // mEventIndex only grows, so the target and facing are rechecked every frame until the
            // first event fires.
            if (mEventIndex == 0)
            {
                if (!mAttackPattern.mFindTargetPattern.FindTarget())
                {
                    // With no target, Idle is started and this loop waits on it.
                    yield return StartCoroutine("Idle");
                }
                if (Vector2.Dot(mOriCharacterFrontDir, mAttackPattern.mFindTargetPattern.mTarget.mTransform.position - mCharacter.mTransform.position) < 0)
                {
                    mCharacter.SetFrontDir(-mOriCharacterFrontDir);
                }
                else
                {
                    mCharacter.SetFrontDir(mOriCharacterFrontDir);
                }
            }
            _time += csTimeManager.deltaTime * mAttackPattern.GetValue(csHeroInfoManager.mKey_AtkSpeed) * 2f;
            if (_time >= _currentEvent.time)
            {
                // "Attack" events apply damage. The loop ends at once if that damage left the
                // monster dead.
                if (_currentEvent.stringParameter == "Attack")
                {
                    mAttackPattern.Attack(_isCritical, 1f);
                    if (!mCharacter.mIsAlive)
                    {
                        yield break;
                    }
                }
                else if (_currentEvent.stringParameter == "End")
                {
                    mCharacterRenderer.SetTrigger("Idle", 1f);
                    // End fires at scaled time t, and the loop below waits until 2t. For example,
                    // End at 0.8 waits until _time reaches 1.6.
                    _attackEndTime = _currentEvent.time * 2f;
                    break;
                }
                // Events other than Attack and End only move the index on.
                mEventIndex++;
                _currentEvent = _animationEvents[mEventIndex];
            }
            yield return null;
        }
#endregion
#region end pat        
        while (true)
        {
            _time += csTimeManager.deltaTime * mAttackPattern.GetValue(csHeroInfoManager.mKey_AtkSpeed) * 2f;
            if (_time >= _attackEndTime)
            {
                yield break;
            }
            yield return null;
        }
        #endregion
    }
    public override void SetTile(csTile _tile)
    {
        // Only tiles where this monster is the team character are released.
        for (int _listCount = 0; _listCount < mCharacter.mTile.Count; ++_listCount)
        {
            if (mCharacter.mTile[_listCount] && mCharacter.mTile[_listCount].mTeamCharacter == mCharacter)
            {
                mCharacter.mTile[_listCount].mTeamCharacter = null;
                mCharacter.mTile[_listCount].RemoveCharacter(mCharacter);
            }
        }
        mCharacter.mTile.Clear();

        if (mReferenceTile)
        {
            mReferenceTile.RemoveCharacter(mCharacter);
        }
        mReferenceTile = _tile;

        // Size 1 takes a single tile. Otherwise a 2x2 block is taken, starting at _tile and
        // extending one column right and one row further in index order.
        if (mCharacterSizeX == 1)
        {
            _tile.mTeamCharacter = mCharacter;
            _tile.AddCharacter(mCharacter);
            Vector3 _tempPos = _tile.mTransform.position;
            // z is y*10 + x + 0.1, so a tile at (2,3) gives z 32.1.
            _tempPos.z = _tempPos.y * 10f + _tempPos.x + 0.1f;
            mCharacter.mTransform.position = _tempPos;
            mCharacter.mTile.Add(_tile);
        }
        else
        {
            Vector3 _tempTilePos = Vector3.zero;
            int _findIndex = 0;
            for (int _findY = 0; _findY < 2; ++_findY)
            {
                for (int _findX = 0; _findX < 2; ++_findX)
                {
                    // Index is base + row * TILECNT_X + column. Indices outside 0..TILECNT_MAX-1
                    // are skipped, so edge blocks use fewer tiles.
                    int _index = _tile.GetIndex() + (_findY * csStaticValue.TILECNT_X)  + _findX;
                    if (_index >= 0 && _index < csStaticValue.TILECNT_MAX)
                    {
                        csTile _tempTile = mCharacter.mPlayGameController.mTileController.GetTileContainer()[_index];
                        _tempTile.mTeamCharacter = mCharacter;
                        _tempTile.AddCharacter(mCharacter);
                        _tempTilePos += _tempTile.mTransform.position;
                        mCharacter.mTile.Add(_tempTile);
                        _findIndex++;
                    }
                }
            }
            // The position is the average of the tiles actually taken.
            _tempTilePos /= _findIndex;
            _tempTilePos.z = _tempTilePos.y * 10f + _tempTilePos.x + 0.1f;
            mCharacter.mTransform.position = _tempTilePos;
        }
    }
    public override void CharacterDie()
    {
        base.CharacterDie();

        if (mExplosionDamage > 0f)
        {
            // The effect comes from the pool and may be null, in which case it is simply not
            // shown.
            csEffectBase _explosionEffect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("FX_sk_explosion_effect");

            if (_explosionEffect)
            {
                _explosionEffect.ShowEffect(mCharacter.mTransform.position, 0);
            }

            // Targets are enemies on tiles within 1 of every tile the monster occupies.
            List<csTile> _list_0 = csPlayGameController.GetInstance().mTileController.GetAroundTiles(mCharacter.mTile,1);
            foreach (csTile _tempTile in _list_0)
            {
                List<csCharacterBase> _list_1 = _tempTile.GetCharacterList((int)csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
                // i advances only when the enemy survives. Removing a killed enemy shifts the next
                // one into slot i.
                for (int i = 0; i<_list_1.Count; )
                {
                    int _charActionDamage = 0;
                    // The int roll is 0..99, so a crit percent of 30 succeeds for rolls 0..29.
                    bool mIsApplyCritical = Random.Range(0, 100) < mCharacter.GetValue(csHeroInfoManager.mKey_CriticalPercent);
                    float _criticalValue = mCharacter.GetValue(csHeroInfoManager.mKey_CriticalPercent);
                    // Resist depends on the attack type: armor for "AD", magic for "AP", otherwise
                    // 0.
                    _charActionDamage = csMathManager.GetHeroDamage(mIsApplyCritical, mExplosionDamage, _list_1[i].GetDef(), (mCharacterAttackType == "AD") ? _list_1[i].GetResist_Armo() : (mCharacterAttackType == "AP") ? _list_1[i].GetResist_Magic() : 0f, csPlayGameController.GetInstance().mStageController.GetFieldResist(mCharacterAttackType), mCharacter.GetValue(csHeroInfoManager.mKey_CharacterPiercePercent), mCharacter.GetValue(csHeroInfoManager.mKey_FieldPiercePercent), mCharacter.GetValue(csHeroInfoManager.mKey_CriticalValue), 0f);

                    // The hit is always tagged "AD", whatever the attack type.
                    bool _die = _list_1[i].Hit(_charActionDamage, "AD", null, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK, false, true, 0f);
                    if (_die)
                    {
                        _list_1.Remove(_list_1[i]);
                    }
                    else
                    {
                        ++i;
                    }
                }
            }
        }
        if (mSkill)
        {
            mSkill.Listener("SummonMonster", "Die");
        }
        mSkill = null;

        // Started by name, like the other states, so the state name stays consistent.
        StartCoroutine("Die");    
    }

    IEnumerator Die()
    {
        mCurrentStateMethod = "Die";
        mCharacter.SetFrontDir(mCharacter.mOriFront);
        mCharacterRenderer.SetTrigger("Die", 1f);
        float _time = 0f;
        yield return null;
        // Uses the "Die" key. The clock here is unscaled, and the first event's time ends the
        // animation.
        AnimationClip _clip = mAnimationClipContainer["Die"];

        AnimationEvent[] _animationEvents = _clip.events;
        AnimationEvent _currentEvent = _animationEvents[0];
        while(true)
        {
            _time += csTimeManager.deltaTime;
            if (_time >= _currentEvent.time)
            {
                // Tiles are freed before the object returns to its pool.
                Clear();

                mCharacter.InvokeReturnObject();
                yield break;
            }
            yield return null;
        }
   }

   private void Clear()
    {
        // Unlike SetTile, this releases every occupied tile, whoever is recorded as its team
        // character.
        for (int _listCount = 0; _listCount < mCharacter.mTile.Count; ++_listCount)
        {
            if (mCharacter.mTile[_listCount])
            {
                mCharacter.mTile[_listCount].mTeamCharacter = null;
                mCharacter.mTile[_listCount].RemoveCharacter(mCharacter);
            }
        }
        mCharacter.mTile.Clear();
        mReferenceTile = null;
   }

   public override void Hit()
   {
       base.Hit();
   }
}
