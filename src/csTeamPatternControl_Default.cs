/*
 * Drives one team hero on the board. SetCharacterInfo reads the hero's table row, adds the attack
 * and target-finding components that suit its attack type, and adds a skill component for each
 * filled Sk1–Sk5 slot. Each skill is sorted into the passive list or into the active lists keyed
 * by the skill table's Sk_Type. After StartAction, the Idle coroutine loops: it finds a target,
 * then GetNextAction plays a queued skill, the active attack skills, a possible critical attack
 * and a normal attack, in that order, through SkillLoop and AttackLoop. ActiveSkill restarts that
 * loop with a skill queued in mReadySkill. SetTile links the hero to one tile or a 2x2 block.
 * CharacterDie runs Die, which calls Clear to destroy the skills and unlink the tiles and HP bar.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Attack, target-finding and skill components are all added to this same GameObject, while
/// coroutines are started on this component, so StopAllCoroutines here ends only this controller's
/// state loops.
/// </summary>
public class csTeamPatternControl_Default : csPatternControlBase 
{
	// 타입별 관리
	public csAttackPatternBase mAttackPattern;

	private string mGrade = string.Empty;
	private string mCharacterAttackType = string.Empty;
	private string mCharacterAttackEffectType = string.Empty;
	private string mCharacterRole = string.Empty;
	/// <summary>
	/// Keys are Sk_Type values from the skill table; this class reads "attack", "move" and
	/// "Battle". A key's list exists only once SetSkill has added a skill of that type.
	/// </summary>
	private Dictionary<string, List<csActiveSkillBase>> mActiveSkillListContainer = new Dictionary<string, List<csActiveSkillBase>>();
	private List<csPassiveSkill> mPassiveSkillList = new List<csPassiveSkill>();
	private int mUpgradePrice = 0; // 업그레이드 할때 추가되는 비용


	/// <summary>
	/// One queued skill that GetNextAction takes and clears. While it is set, ReadyRandomSkill will
	/// not queue another.
	/// </summary>
	private csActiveSkillBase mReadySkill = null;
	/// <summary>
	/// Set when SkillLoop starts, so ActiveSkill(null) can cast the same skill again.
	/// </summary>
	private csActiveSkillBase mLastUseActiveSkill = null;

	private Vector3 mOriDirection = Vector3.zero;

	/// <summary>
	/// Taken from the object pool the first time any skill shows a balloon, then kept for this
	/// hero.
	/// </summary>
	private csSkillBalloon mBalloon;

	private csCharacterSelectController mHeroSelectController = null;

	/// <summary>
	/// Pooled bar fetched by SetHpBar; it is null before then and after Clear hands it back.
	/// </summary>
	private csHeroHpBar mHpBar;

	public string GetCharacterAttackType() { return mCharacterAttackType; }
	public string GetCharacterRole() { return mCharacterRole; }

    public void SetHeroSelectController(csCharacterSelectController _item) { mHeroSelectController = _item; }

	/// <summary>
	/// Keeps the bar ratio in step with the new HP, when a bar exists.
	/// </summary>
	public void SetHp(int _hp) {
		mCharacter.SetHp(_hp);
		if (mHpBar) { mHpBar.SetHPBarValue(mCharacter.GetHPRatio ()); }
	}

	/// <summary>
	/// The order matters. The attack type must be read before SetComponents, because
	/// SetAttackComponent switches on it, and SetComponents creates mAttackPattern, which
	/// SetAttackPatternValue then uses. Each key read here must be in _info, or the dictionary
	/// indexer throws.
	/// </summary>
	public override void SetCharacterInfo(Dictionary<string, string> _info) {
		mCharacterAttackType = _info["Att_Type"];
		mCharacterAttackEffectType = _info["Att_Effect_Type"];
		mCharacterRole = _info["Role"];
		mGrade = csHeroInfoManager.GetCurrentHeroGrade (mCharacter.mCharacterKey);
		base.SetCharacterInfo(_info);
		SetComponents(_info);
		SetAttackPatternValue(_info);

		CharacterRefresh_Level ();

		// The slot columns are named Sk1 to Sk5 (i = 0 gives "Sk1"). The literal text "null" marks
		// an empty slot.
		for(int i = 0; i < 5; ++i) {
			var _currentTable = "Sk" + (i + 1);

			if(_info[_currentTable] != "null") {
				SetSkill (_info[_currentTable]);
			}
		}
	}

	/// <summary>
	/// Fetches a bar only once, seeding it with the current HP ratio; later calls only move it.
	/// </summary>
	public void SetHpBar() {
		if (!mHpBar) {
			mHpBar = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csHeroHpBar>("HeroHPBar");
			mHpBar.SetHPBarValue (mCharacter.GetHPRatio ());
		}
		RefreshHpBarPosition ();
	}

	void RefreshHpBarPosition() {
		if (mHpBar) {
			// The bar is placed on the screen plane (z = 0), 0.3 units above the character's bar
			// anchor.
			Vector3 _temp = mCharacter.mHpBarPosition.position;
			_temp.z = 0.0f;
			_temp.y += 0.3f;
			mHpBar.mRectTransform.position = _temp;
		}
	}
	/// <summary>
	/// 캐릭터 테이블 : Att_Pro의 스트링을 받아온다
	/// </summary>
	public void SetAttackPatternValue(Dictionary<string, string> _info) {
		// The pattern needs the character before SetAttackType or any value lookup.
		mAttackPattern.mCharacter = mCharacter;
		mAttackPattern.SetAttackType(_info["Att_Pro"]);

		// Loads this hero's float stat container, then recomputes values for the current level.
		mCharacter.SetValueContainer (csHeroInfoManager.GetFloatValueContainer (mCharacter.mCharacterKey));
		mCharacter.RefreshValue (mCharacter.GetLevel (), true);
	}

	/// <summary>
	/// 액티브 스킬 관리
	/// </summary>
	public void AddActiveSkill(csActiveSkillBase _skill, string _activeKey) {
		// The dictionary indexer throws when SetSkill has never created a list for _activeKey.
		mActiveSkillListContainer[_activeKey].Add(_skill);
	}

	public void RemoveActiveSkill(csActiveSkillBase _skill, string _activeKey) {
		// Contains guards only the list lookup; a missing key still throws.
		if(mActiveSkillListContainer[_activeKey].Contains(_skill)) {
			mActiveSkillListContainer[_activeKey].Remove(_skill);
		}
	}

	/// <summary>
	/// Returns null when no skill of that type was added, so callers must check.
	/// </summary>
	public List<csActiveSkillBase> GetActiveSkillList(string _skillType) {
		if(mActiveSkillListContainer.ContainsKey(_skillType)) {
			return mActiveSkillListContainer[_skillType];
		}
		return null;
	}

	/// <summary>
	/// Finds which Sk slot holds _tag, reads the owned level from the item count
	/// "&lt;heroKey&gt;_Sk&lt;n&gt;_Level", and caps it at Max_Level from the level-1 row. It adds
	/// the component named by the skill prefab, then files it by the Sk_Type of the row for that
	/// level. Example: a tag in Sk3 gives _skillNum 2; a count of 7 with Max_Level 5 becomes level
	/// 5, so row "&lt;tag&gt;_5" is read.
	/// </summary>
	public void SetSkill(string _tag) {
		var _heroTable = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mCharacter.mCharacterKey);

		var _skillNum = -1;
		for (int i = 0; i < 5; i++) {
			if (_heroTable[string.Concat("Sk", (i+1))] == _tag) {
				_skillNum = i ;
				break;
			}
		}

		// The tag is in none of the hero's five slots, so no skill is added.
		if (_skillNum < 0) { return; }

		var _skillLevel = csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_{1}_Level",mCharacter.mCharacterKey, string.Concat ("Sk", (_skillNum + 1)))).IntValue();

		Dictionary<string, string> _tempSkillInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill,	string.Format("{0}_{1}", _tag, 1));

		if (_skillLevel > int.Parse(_tempSkillInfo["Max_Level"])) { _skillLevel = int.Parse(_tempSkillInfo["Max_Level"]); }

		// A zero or negative owned level adds no skill at all.
		if (_skillLevel <= 0) { return; }

		
		var _skill = mCharacter.mPlayGameController.mSkillContainer.GetSkill(_tag);
		if (!_skill) { return; }

		// The component type is resolved from the pooled prefab's name, so a class with exactly
		// that name must exist.
		var _s = gameObject.AddComponent(System.Type.GetType(_skill.name)) as csSkillBase;

		if (_s) { _s.SetSkillInfo(this); }

		// The level-specific row, not the level-1 row, decides whether the skill is passive or
		// which active list it joins.
		var _currentSkillInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill,	string.Format("{0}_{1}", _tag, _skillLevel));
		if (_currentSkillInfo != null) {
			switch (_currentSkillInfo["Sk_Type"]) {
			case "Passive":
				mPassiveSkillList.Add(_s as csPassiveSkill);
				break;
			default:
				// Creates the list on the first skill of a new Sk_Type; later skills of that type
				// are appended.
				if (mActiveSkillListContainer.ContainsKey(_currentSkillInfo["Sk_Type"])) { mActiveSkillListContainer[_currentSkillInfo["Sk_Type"]].Add(_s as csActiveSkillBase); }
				else {
					mActiveSkillListContainer[_currentSkillInfo["Sk_Type"]] = new List<csActiveSkillBase>();
					mActiveSkillListContainer[_currentSkillInfo["Sk_Type"]].Add(_s as csActiveSkillBase);
				}
				break;
			}
		}
	}


	/// <summary>
	/// 버프 관련 함수들은 어택패턴에 적용
	/// </summary>
	public void AddBuffValue(float _value, string _tag, bool _isRefresh = false) {
		// Buffs are applied as multipliers on the attack pattern and are ignored while no pattern
		// exists.
		if (mAttackPattern) { mAttackPattern.AddMulBuffValue(_value, _tag, _isRefresh); }
	}

	public void SubBuffValue(float _value, string _tag, bool _isRefresh = false) {
		if (mAttackPattern) { mAttackPattern.SubMulBuffValue(_value, _tag, _isRefresh); }
	}


	///////////
	// 스킬은 화면 터치시 발동되므로, 미리 등록한다.
	public void ActiveBattleSkill() {
		// Each Battle skill whose mIsActive flag is set fires at the current target, and shows the
		// skill UI and a balloon two units above the hero.
		if (mActiveSkillListContainer.ContainsKey("Battle")) {
			for (int i = 0; i < mActiveSkillListContainer["Battle"].Count; i++) {
				csActiveSkillBase _skill = mActiveSkillListContainer["Battle"][i];
				if (_skill && _skill.mIsActive) {
					_skill.ActiveSkill(mAttackPattern.mFindTargetPattern.mTarget);
					csPlayGameController.GetInstance().ShowSkillUI (_skill.mSkillKey, _skill.mSkillLevel, 2.0f);
					//스킬 말풍선
					if (!mBalloon) {
						mBalloon = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csSkillBalloon>("SkillBalloon");
					}
					mBalloon.ShowSkillBalloon (_skill.mSkillKey, mCharacter.mTransform.position + Vector3.up * 2.0f);
				}
			}
		}
	}


	//////////////////////
	public override void StartAction() {
		// Passives hear about the start before the Idle loop takes its first step.
		base.StartAction ();
		foreach (csPassiveSkill _skill in mPassiveSkillList) {
			_skill.NotifyCharacterStartAction();
		}
		StartCoroutine ("Idle");
	}

	// components // 
	// -> only called on initilization 

	// 어떤 것들이 Script componenet이냐에 따라 달라짐 (어떤 것들이 필요한지)
	protected override void SetComponents(Dictionary<string, string> _info) {
		base.SetComponents (_info);
		// The attack component is added after the base components.
		SetAttackComponent (_info);
	}

	protected override void RemoveComponents() {
		base.RemoveComponents ();
		// Destroys only the attack pattern here; the target-finding component stays on the
		// GameObject.
		if (mAttackPattern) { Destroy(mAttackPattern); }
	}

	/// <summary>
	/// Arrow, Magic1, Bullet and the default case pair their attack component with the tile target
	/// finder, and Heal pairs it with the healer finder. Resources loaded into the pool here are
	/// what GetDisableObject later fetches by the same names.
	/// </summary>
	private void SetAttackComponent(Dictionary<string, string> _info) {
		switch (mCharacterAttackType) {
		case "Arrow":
			{
				csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_HighAngleArrow","Effect/Projectiles");
				mAttackPattern = gameObject.AddComponent<csAttackProjectile> ();
				// GetComponent returns the csAttackProjectile added just above, as long as the
				// object had none before.
				gameObject.GetComponent<csAttackProjectile> ().mProjectileType = csStaticValue.PROJECTILETYPE.PROJECTILE_ARROW;
				// 자동이면 타일 패턴 사용
				var _findtargetPattern = gameObject.AddComponent<csFindTargetPattern_Tile>();
				_findtargetPattern.mCharacter = mCharacter;
				mAttackPattern.mFindTargetPattern = _findtargetPattern;
			}
			break;

		case "Magic1":
			{
				mAttackPattern = gameObject.AddComponent<csAttackProjectile> ();
				// 화살 변경 
				var _chtype = _info ["Att_Effect_Type"];
				switch (_chtype) {
					case "Light_Blazing":
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack01","Effect/Projectiles");
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack01_Hit","Effect/Projectiles");
						gameObject.GetComponent<csAttackProjectile> ().mProjectileType 
							= csStaticValue.PROJECTILETYPE.PROJECTILE_Light_Blazing;
						gameObject.GetComponent<csAttackProjectile>().mHitEffectString
							="Projectile_NormalAttack01_Hit";
						break;
					case "Fire_Blazing":
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack02","Effect/Projectiles");
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack02_Hit","Effect/Projectiles");
						gameObject.GetComponent<csAttackProjectile> ().mProjectileType 
							= csStaticValue.PROJECTILETYPE.PROJECTILE_Fire_Blazing;
						gameObject.GetComponent<csAttackProjectile>().mHitEffectString
							="Projectile_NormalAttack02_Hit";
						break;
					case "Dark_Missile":
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack03","Effect/Projectiles");
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack03_Hit","Effect/Projectiles");
						gameObject.GetComponent<csAttackProjectile> ().mProjectileType 
							= csStaticValue.PROJECTILETYPE.PROJECTILE_Dark_Missile;
						gameObject.GetComponent<csAttackProjectile>().mHitEffectString
							="Projectile_NormalAttack03_Hit";
						break;
					case "WindCut":
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack04","Effect/Projectiles");
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack04_Hit","Effect/Projectiles");
						gameObject.GetComponent<csAttackProjectile> ().mProjectileType 
							= csStaticValue.PROJECTILETYPE.PROJECTILE_WindCut;
						gameObject.GetComponent<csAttackProjectile>().mHitEffectString
							="Projectile_NormalAttack04_Hit";
						break;
					case "Blood_Blazing":
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack05","Effect/Projectiles");
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack05_Hit","Effect/Projectiles");
						gameObject.GetComponent<csAttackProjectile> ().mProjectileType 
							= csStaticValue.PROJECTILETYPE.PROJECTILE_Blood_Blazing;
						gameObject.GetComponent<csAttackProjectile>().mHitEffectString
							="Projectile_NormalAttack05_Hit";
						break;
					case "Water_Missile":
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack06","Effect/Projectiles");
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack06_Hit","Effect/Projectiles");
						gameObject.GetComponent<csAttackProjectile> ().mProjectileType 
							= csStaticValue.PROJECTILETYPE.PROJECTILE_Water;
						gameObject.GetComponent<csAttackProjectile>().mHitEffectString
							="Projectile_NormalAttack06_Hit";
						break;
					case "Light_Missile":
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack07","Effect/Projectiles");
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack07_Hit","Effect/Projectiles");
						gameObject.GetComponent<csAttackProjectile> ().mProjectileType 
							= csStaticValue.PROJECTILETYPE.PROJECTILE_Light_Missile;
						gameObject.GetComponent<csAttackProjectile>().mHitEffectString
							="Projectile_NormalAttack07_Hit";
						break;
					case "Water_Blazing":
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack01_2","Effect/Projectiles");
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack01_2_Hit","Effect/Projectiles");
						gameObject.GetComponent<csAttackProjectile> ().mProjectileType 
							= csStaticValue.PROJECTILETYPE.PROJECTILE_Water_Blazing;
						gameObject.GetComponent<csAttackProjectile>().mHitEffectString
							="Projectile_NormalAttack01_2_Hit";
						break;
					case "Dark_Blazing":
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack01_3","Effect/Projectiles");
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack01_3_Hit","Effect/Projectiles");
						gameObject.GetComponent<csAttackProjectile> ().mProjectileType 
							= csStaticValue.PROJECTILETYPE.PROJECTILE_Dark_Blazing;
						gameObject.GetComponent<csAttackProjectile>().mHitEffectString
							="Projectile_NormalAttack01_3_Hit";
						break;
					// Unlisted effect types get the plain projectile, and no hit effect string is
					// set.
					default: // 일반 기본으로
						csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Projectile_NormalAttack","Effect/Projectiles");
						gameObject.GetComponent<csAttackProjectile> ().mProjectileType 
							= csStaticValue.PROJECTILETYPE.PROJECTILE_NORMAL;
						break;
				}

				var _fimdtargetPattern = gameObject.AddComponent<csFindTargetPattern_Tile>();
				_fimdtargetPattern.mCharacter = mCharacter;
				mAttackPattern.mFindTargetPattern = _fimdtargetPattern;
			}
			break;

		case "Bullet":
			{
				// The gunfire effect loaded below is the one PlayAttackSound shows for Shotgun and
				// Pistol.
				mAttackPattern = gameObject.AddComponent<csNormalAttack> ();
				// 타일 패턴 사용
				var _findtargetPattern = gameObject.AddComponent<csFindTargetPattern_Tile>();
				_findtargetPattern.mCharacter = mCharacter;
				mAttackPattern.mFindTargetPattern = _findtargetPattern;

				csPlayGameController.GetInstance().mObjectPoolController.LoadResource("Skill_NormalAttack_Gunfire", "Effect/SkillEffect");
			}
			break;

		case "Heal":
			{
				mAttackPattern = gameObject.AddComponent<csHeallingAttack> ();
				var _findtargetPattern = gameObject.AddComponent<csFindTargetPattern_Healler>();
				_findtargetPattern.mCharacter = mCharacter;
				mAttackPattern.mFindTargetPattern = _findtargetPattern;
			}
			break;
		default:
			mAttackPattern = gameObject.AddComponent<csAttackTileRange> ();
			var _fimdtargetPattern1 = gameObject.AddComponent<csFindTargetPattern_Tile>();
			_fimdtargetPattern1.mCharacter = mCharacter;
			mAttackPattern.mFindTargetPattern = _fimdtargetPattern1;
			break;
		}
	}



	/// <summary>
	/// The root state loop. After one frame, each cycle refreshes the target, then waits for the
	/// whole GetNextAction chain to finish. It never exits by itself; only StopAllCoroutines or
	/// disabling the object ends it.
	/// </summary>
	private IEnumerator Idle() {
		mCurrentStateMethod = "Idle";
		mCharacter.SetFrontDir (mCharacter.mOriFront);
		// Avoids re-firing the Idle trigger while that animation is already running.
		if (mCharacterRenderer.mCurrentTrigger != "Idle") {mCharacterRenderer.SetTrigger ("Idle"); }
		// 공격 타겟을 찾음 (일단은 한번 기본은 타일로 찾기) 
		// 이동 스킬도 있어서 아이들 로직이 발동
		yield return null;

		while (true) {
			mAttackPattern.mFindTargetPattern.FindTarget();
			yield return GetNextAction();
		}
	}

	/// <summary>
	/// Runs from NotifyCharacterMove when this hero moves. Unlike ActiveBattleSkill, it gates each
	/// skill on IsSkillActive() rather than mIsActive.
	/// </summary>
	public void ActiveMoveSkill() {
		if (mActiveSkillListContainer.ContainsKey("move")) {
			for (int i = 0; i < mActiveSkillListContainer["move"].Count; ++i) {
				csActiveSkillBase _moveSkill = mActiveSkillListContainer ["move"][i];
				if (_moveSkill && _moveSkill.IsSkillActive()) {
					_moveSkill.ActiveSkill(mAttackPattern.mFindTargetPattern.mTarget);
					csPlayGameController.GetInstance().ShowSkillUI (_moveSkill.mSkillKey, _moveSkill.mSkillLevel, 2.0f);
					//스킬 말풍선
					if (!mBalloon) {
						mBalloon = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csSkillBalloon>("SkillBalloon");
					}
					mBalloon.ShowSkillBalloon (_moveSkill.mSkillKey, mCharacter.mTransform.position + Vector3.up * 2.0f);
				}
			}
		}
	}


	/// <summary>
	/// Plays one skill animation on a scaled clock: time advances by deltaTime * AtkSpeed * 0.1, so
	/// AtkSpeed 10 runs at real time and 20 runs twice as fast. The clip must have an event named
	/// End, because the first loop leaves only through End or through death.
	/// </summary>
	private IEnumerator SkillLoop(csActiveSkillBase _skill) {
		mCurrentStateMethod = "SkillLoop";

		// 방향을 조정 
		if (mAttackPattern.mFindTargetPattern.mTarget) {
			// A negative dot product means the target lies against the original facing, so the
			// hero turns around. Vector2.Dot drops the z component.
			if (Vector2.Dot (mCharacter.mOriFront , 
				(mAttackPattern.mFindTargetPattern.mTarget.mTransform.position - mCharacter.mTransform.position)) < 0.0f) {
				mCharacter.SetFrontDir (-mCharacter.mOriFront);
			}
			else {mCharacter.SetFrontDir (mCharacter.mOriFront); }
		}

		var time = 0.0f;

		AnimationClip clip = null;

		// Assigns clip inside the condition: the "skill" clip is used when present and non-null,
		// otherwise the "attack" clip plays.
		if (mAnimationClipContainer.ContainsKey ("skill") && (clip = mAnimationClipContainer ["skill"]) ) {
			mCharacterRenderer.SetTrigger ("Skill", mAttackPattern.GetValue (csHeroInfoManager.mKey_AtkSpeed) * 0.1f);
		}
		else {
			clip = mAnimationClipContainer ["attack"];
			mCharacterRenderer.SetTrigger ("Attack", mAttackPattern.GetValue (csHeroInfoManager.mKey_AtkSpeed) * 0.1f); 
		}	

		var animationEvents = clip.events;
		var currentEvent = animationEvents[0];
		int idx = 0;

		float attackEndTime = 0.0f;

		mLastUseActiveSkill = _skill;

		yield return null;

		while (true) {

			// 이벤트 처리 전에 체크하는 부분 있으면 이곳에
			mAttackPattern.mFindTargetPattern.FindTarget();

			// Example: AtkSpeed 20 at 60 fps adds about 0.033 per frame, so an event at 0.5 is
			// reached in about 15 frames.
			time += csTimeManager.deltaTime * mAttackPattern.GetValue (csHeroInfoManager.mKey_AtkSpeed) * 0.1f;

			if ( time >= currentEvent.time ) {

				if (currentEvent.stringParameter == "Attack") {
					_skill.ActiveSkill(mAttackPattern.mFindTargetPattern.mTarget);
					csPlayGameController.GetInstance().ShowSkillUI (_skill.mSkillKey, _skill.mSkillLevel, 2.0f);
					//스킬 말풍선
					if (!mBalloon) {
						mBalloon = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csSkillBalloon>("SkillBalloon");
					}
					mBalloon.ShowSkillBalloon (_skill.mSkillKey, mCharacter.mTransform.position + Vector3.up * 2.0f);

					// If the caster died while the skill resolved, the loop stops before passives
					// hear SkillAction.
					if (!mCharacter.mIsAlive) { yield break; }
					SendMessageToPassiveSkill ("SkillAction", null);
				}
				else if (currentEvent.stringParameter == "End") {
					mCharacterRenderer.SetTrigger ("Idle");
					// Recovery lasts until twice the End event's time on the same scaled clock; an
					// End at 0.8 holds the hero until 1.6.
					attackEndTime = currentEvent.time * 2.0f;
					break;
				}
				++idx;
				currentEvent = animationEvents[idx];
			}
			yield return null;
		} // while문

		while (true) {
			time += csTimeManager.deltaTime * mAttackPattern.GetValue (csHeroInfoManager.mKey_AtkSpeed) * 0.1f;

			if ( time >= attackEndTime ) {
				break;
			}

			yield return null;
		}

		// Chains straight into the next decision, so the skill loop nests inside the GetNextAction
		// that started it.
		yield return GetNextAction();
	}


	/// <summary>
	/// Condition "S" blocks every skill. StopAllCoroutines ends every coroutine on this component,
	/// including Idle, AttackLoop and SummonLoop. Idle then starts again and casts the skill first,
	/// as the queued skill, so the hero goes on acting after it.
	/// </summary>
	public bool ActiveSkill(csActiveSkillBase _skill) {
		if(mCharacter.GetCondition("S")) { return false; }

		StopAllCoroutines ();
		// A null argument recasts the last skill used by SkillLoop.
		mReadySkill = _skill == null ? mLastUseActiveSkill : _skill;
		StartCoroutine ("Idle");

		return true;
	}

	/// <summary>
	/// Queues a random "attack" skill for the next GetNextAction. The integer Random.Range excludes
	/// its upper bound, so every index in the list can be picked. Returns false when a skill is
	/// already queued or there are no attack skills.
	/// </summary>
	public bool ReadyRandomSkill() {
		if (mReadySkill) { return false; }

		if(mActiveSkillListContainer.ContainsKey("attack") && mActiveSkillListContainer["attack"].Count > 0) {
			mReadySkill = mActiveSkillListContainer["attack"] [UnityEngine.Random.Range (0, mActiveSkillListContainer ["attack"].Count)];
			return true;
		}

		return false;
	}

	/// <summary>
	/// The decision order is: a queued skill, then, with a living target, each usable attack skill
	/// in list order, a possible critical attack and a normal attack. Without a target the hero
	/// faces forward and falls back to Idle.
	/// </summary>
	private IEnumerator GetNextAction() {

		// 준비중인 스킬이 있으면 
		if (mReadySkill) {
			var useSkill = mReadySkill;
			mReadySkill = null;
			yield return StartCoroutine ("SkillLoop", useSkill);
		}

		if (mAttackPattern.mFindTargetPattern.mTarget && mAttackPattern.mFindTargetPattern.mTarget.mIsAlive) {
			// 공격 스킬을 사용함 (해당 조건에 맞을 시)
			if (mActiveSkillListContainer.ContainsKey ("attack")) {
				for (int i = 0; i < mActiveSkillListContainer["attack"].Count; ++i) {
					if (mActiveSkillListContainer ["attack"] [i] && mActiveSkillListContainer ["attack"] [i].IsSkillActive()) {
						yield return StartCoroutine ("SkillLoop", mActiveSkillListContainer ["attack"] [i]);
					}
				}
			}

			// critical
			float _criticalPercent = mAttackPattern.GetValue(csHeroInfoManager.mKey_CriticalPercent); 

			// Float Random.Range includes both ends, so a percent of 25 succeeds about a quarter
			// of the time. A success plays a critical attack, and the normal attack below still
			// follows, so that cycle has two attacks.
			if (_criticalPercent > 0.0f && UnityEngine.Random.Range (0.0f, 100.0f) <= _criticalPercent) {
				yield return StartCoroutine ("AttackLoop", true);
			}


			yield return StartCoroutine ("AttackLoop", false);
		} else {
			mCharacter.SetFrontDir (mCharacter.mOriFront);
			// Inside Idle, yielding one frame hands control back to Idle's loop; from any other
			// state, a new Idle is started and waited on.
			if(mCurrentStateMethod == "Idle") { yield return null; }
			else { yield return StartCoroutine ("Idle");} // 컷 시 원인 
		}
	}

	// mPassiveSkillList에서 리스트의 함수를 가지고 오는 함수
	public void SendMessageToPassiveSkill(string _message, csCharacterBase _target) {
		if (_target && _target.mIsAlive) {
			if (_message == "NormalAttack_Cri" || _message == "NormalAttack" ) {
				// 일반 공격시 추가되는 데미지
				var _addDamage = mCharacter.GetValue("AddDamage_NormalAttack");
				if (_addDamage > 0.0f) {
					_target.Hit (mAttackPattern.GetHeroDamage(false, _addDamage, _target), mAttackPattern.GetAttackType(), mCharacter, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_ADD);
				}
			}
		}

		foreach (csSkillBase _skill in mPassiveSkillList) {
			if (_skill) { _skill.Listener(_message, _target); }
		}
	}


	/// <summary>
	/// Plays one normal attack on the same scaled clock as SkillLoop. It returns to GetNextAction
	/// rather than chaining, and GetNextAction starts it only after checking that the target is
	/// non-null and alive.
	/// </summary>
	private IEnumerator AttackLoop(bool _isCritical = false) {
		mCurrentStateMethod = "AttackLoop";

		// 방향을 조정 
		Vector3 oriCharacterFrontDir = mCharacter.mOriFront;
		if (Vector2.Dot (oriCharacterFrontDir , 
			(mAttackPattern.mFindTargetPattern.mTarget.mTransform.position - mCharacter.mTransform.position)) < 0.0f) {
			mCharacter.SetFrontDir (-oriCharacterFrontDir);
		}
		else {mCharacter.SetFrontDir (oriCharacterFrontDir); }

		var time = 0.0f;

		mCharacterRenderer.SetTrigger ("Attack", mAttackPattern.GetValue (csHeroInfoManager.mKey_AtkSpeed) * 0.1f); //없으면 바로 전 이벤트에 걸리는 문제가
		yield return null;
		var clip = mAnimationClipContainer["attack"];

		var animationEvents = clip.events;
		var currentEvent = animationEvents[0];
		int idx = 0;

		float attackEndTime = 0.0f;

		while (true) {

			// 이벤트 처리 전에 체크하는 부분 있으면 이곳에
			if (idx == 0) {
				// Before the first event, the target and facing are checked every frame; with no
				// target, Idle is run nested inside this loop.
				if (!mAttackPattern.mFindTargetPattern.FindTarget()) {
					yield return StartCoroutine("Idle");
				}

				if (Vector2.Dot (oriCharacterFrontDir , (mAttackPattern.mFindTargetPattern.mTarget.mTransform.position - mCharacter.mTransform.position)) < 0.0f) {
					mCharacter.SetFrontDir (-oriCharacterFrontDir);
				}
				else {mCharacter.SetFrontDir (oriCharacterFrontDir); }
			}

			time += csTimeManager.deltaTime * mAttackPattern.GetValue (csHeroInfoManager.mKey_AtkSpeed) * 0.1f;

			if ( time >= currentEvent.time ) {

				// attack event
				if (currentEvent.stringParameter == "Attack") {
					// The sound is picked by the effect type, and the attack is dealt on the
					// clip's Attack event.
					PlayAttackSound ();
					mAttackPattern.Attack(_isCritical);

					if (!mCharacter.mIsAlive) { yield break; }
					SendMessageToPassiveSkill ("AttackAction", null);
				}
				else if (currentEvent.stringParameter == "End") {
					mCharacterRenderer.SetTrigger ("Idle");
					attackEndTime = currentEvent.time * 2.0f;
					break;
				}
				++idx;
				currentEvent = animationEvents[idx];
			}
			yield return null;
		}

		yield return null;

		// The same recovery wait as in SkillLoop, up to twice the End event's time.
		while (true) {
			time += csTimeManager.deltaTime * mAttackPattern.GetValue (csHeroInfoManager.mKey_AtkSpeed) * 0.1f;

			if ( time >= attackEndTime ) {
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Keyed on mCharacterAttackEffectType, not on the attack type. Types that are not listed play
	/// nothing.
	/// </summary>
	private void PlayAttackSound() {
		switch (mCharacterAttackEffectType) {
			case "Arrow":
				{
					// The integer range 0..2 excludes 2, so the two arrow sounds are picked about
					// equally often.
					switch (UnityEngine.Random.Range (0, 2)) {
						case 0: AudioController.Play ("Basic_attack_Arrow1");
							break;
						case 1: AudioController.Play ("Basic_attack_Arrow2");
							break;
					}
				}
				break;
			case "Light_Missile":
			case "Dark_Missile":
			case "Light_Blazing":
			case "Fire_Blazing":
			case "Blood_Blazing":
			case "Water_Blazing":
		    case "Dark_Blazing":
				AudioController.Play ("Basic_Attack_Swing");
				AudioController.Play ("Basic_attack_Blazing");
				break;
			case "Water_Missile":
				AudioController.Play ("Basic_Attack_Swing");
				break;
			case "WindCut":
				AudioController.Play ("Basic_Attack_Swing");
				break;
			case "Sword":
				AudioController.Play ("Basic_Attack_Swing");
				// 칼충돌
				AudioController.Play ("Basic_Hit_Sowrd");
				break;
			case "GreatSword":
				// 대검 충돌
				AudioController.Play ("Basic_attack_GreatSowrd");
				AudioController.Play ("Basic_Hit_GreatSowrd");
				break;
			case "Spear":
				AudioController.Play ("Basic_Attack_Swing");
				break;
			case "Hook":
				AudioController.Play ("Basic_Attack_Swing");
				AudioController.Play ("Basic_Hit_Hook");
				break;
			case "Heal":
				AudioController.Play ("Basic_attack_Heal");
				break;
			case "Blunt": // 몽둥이
				AudioController.Play ("Basic_attack_Blunt");
				break;
			case "Shotgun":			
				// Shows the pooled gunfire at the muzzle; setting the scale to mFront mirrors it
				// to match the facing.
				var _effect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("Skill_NormalAttack_Gunfire");

				if(_effect) {
					_effect.ShowEffect(mCharacter.mProjectileShootPosition.position, mCharacter.mFront, 0);
					_effect.mTransform.localScale = mCharacter.mFront;
				}
				AudioController.Play ("Basic_attack_Shotgun");
				break;
			case "Pistol":
				var _effect2 = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("Skill_NormalAttack_Gunfire");

				if(_effect2) {
					_effect2.ShowEffect(mCharacter.mProjectileShootPosition.position, mCharacter.mFront, 0);
					_effect2.mTransform.localScale = mCharacter.mFront;

				}	
				AudioController.Play ("Basic_attack_Pistol");
				break;
			default:
				break;
		}
	}


	// effect
	IEnumerator SummonLoop() {

		Vector3 tempPosition = mCharacterRenderer.mTransform.localPosition; 
		tempPosition.y = 1.0f;
		mCharacterRenderer.mTransform.localPosition = tempPosition;


		while (true) {
			tempPosition.y -= csTimeManager.deltaTime * 5.0f;

			if (tempPosition.y <= 0.0f) {
				tempPosition.y = 0.0f;
				mCharacterRenderer.mTransform.localPosition = tempPosition;
				if (mHpBar) {
					mHpBar.SetHPBarValue(mCharacter.GetHPRatio());
				}

				break;
			}
			mCharacterRenderer.mTransform.localPosition = tempPosition;

			yield return null;
		}
	}

	/// <summary>
	/// First unlinks the hero from every tile it held, then links it to the new tile or 2x2 block
	/// and sets the depth. After that it refreshes the target search area, tells team passives
	/// about the move, runs the floor-skill distance check, moves the HP bar and plays the drop-in
	/// effect.
	/// </summary>
	public override void SetTile(csTile _tile) {
		base.SetTile(_tile);

		// 타일 타입별로 그 타일셋 위치에 맞게 넣어줌
		// 어느 타일에 있던지 기본 타일 레퍼런스 타일은 유지

		for (int i = 0; i < mCharacter.mTile.Count; ++i) { 
			if (mCharacter.mTile [i]) {
				// Clears the tile's team slot only when it still points at this hero, so another
				// hero already placed there keeps it.
				if (mCharacter.mTile [i].mTeamCharacter == mCharacter) {
					mCharacter.mTile [i].mTeamCharacter = null;
				}
				mCharacter.mTile [i].RemoveCharacter (mCharacter);
			}
		}

		if (mReferenceTile && mReferenceTile.mTeamCharacter == mCharacter) {
			mReferenceTile.mTeamCharacter = null;
			mReferenceTile.RemoveCharacter (mCharacter);
		}

		mCharacter.mTile.Clear();
		mReferenceTile = _tile;

		// A 1x1 hero takes the one tile and stands at its position.
		if (mCharacterSizeX == 1) {
			_tile.mTeamCharacter = mCharacter;
			_tile.AddCharacter (mCharacter);
			Vector3 _tempPosition = _tile.mTransform.position;
			// Depth sort: a lower y gives a smaller z, and GetTempIDZVAlue separates heroes on the
			// same row. A tile at y = 2.5 gives z = 250 plus that value.
			_tempPosition.z = _tempPosition.y * 100.0f + mCharacter.GetTempIDZVAlue ();
			mCharacter.mTransform.position = _tempPosition;
			mCharacter.mTile.Add (_tile);
		}
		else {
			Vector3 _tempPosition = Vector3.zero;
			var _cnt = 0;

			for(int y = 0; y < 2; ++y) {
				for(int x = 0; x < 2; ++x) {
					// Index i covers i, i+1, i+TILECNT_X and i+TILECNT_X+1, the tile, its right
					// neighbour and the two tiles one row step away. Indices outside
					// 0..TILECNT_MAX-1 are skipped.
					var _indexN = _tile.GetIndex() + (y * csStaticValue.TILECNT_X) + x;

					if(_indexN >= 0 && _indexN < csStaticValue.TILECNT_MAX) {
						var _t = mCharacter.mPlayGameController.mTileController.GetTileContainer() [_indexN];
						_t.mTeamCharacter = mCharacter;
						_t.AddCharacter(mCharacter);
						_tempPosition += _t.mTransform.position;

						mCharacter.mTile.Add(_t);

						++_cnt;
					}
				}
			}

			// The position is the mean of the tiles actually taken, so a block cut by the grid
			// edge centres on fewer tiles.
			_tempPosition /= _cnt;
			_tempPosition.z = _tempPosition.y * 100.0f + mCharacter.GetTempIDZVAlue ();
			mCharacter.mTransform.position = _tempPosition;
		}


		// The search area depends on the new tiles, so it is rebuilt after they are linked.
		switch (mCharacterAttackType) {
		case "Heal":
			var _findHealler = mAttackPattern.GetComponent<csFindTargetPattern_Healler>();
			if (_findHealler) { _findHealler.RefreshSearchTile(); }
			break;
		default:
			var _findTarget = mAttackPattern.GetComponent<csFindTargetPattern_Tile>();
			if (_findTarget) { _findTarget.RefreshSearchTile(mCharacterAttackType); }
			break;
		}

		// Every team character, this one included, is sent "Move" with this hero as the target.
		foreach(csCharacterBase _character in csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM)) {
			var _pattern = _character.GetComponent<csTeamPatternControl_Default>();
			if (_pattern) { _pattern.SendMessageToPassiveSkill("Move", mCharacter); }
		}

		csSingleton<csFloorSkillManager>.GetInstance().FloorDistanceCheck (mCharacter);

		SetHpBar ();


		// 소환 이펙트
		var _summonEffect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("Dead_effect");
		if(_summonEffect) {
			_summonEffect.ShowEffect(mCharacter.mTransform.position);
		}

		// Stopping first keeps a second SummonLoop from running at the same time as the first.
		StopCoroutine ("SummonLoop");
		StartCoroutine ("SummonLoop");
	}

	public void SetLevel(int _level) {

		mCharacter.SetLevel(_level); 

		// Values are recomputed for the new level before HP is refreshed with true.
		CharacterRefresh_Level ();

		mCharacter.RefreshHp (true);

		var _effect = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csEffectBase>("Level_up");
		// The pool must hold a Level_up effect, since the result is used without a null check.
		_effect.ShowEffect(mCharacter, null);
	}

	public void CharacterRefresh_Level() {
		mCharacter.RefreshValue (mCharacter.GetLevel (), true);
		mCharacter.RefreshHp (false);
	}

	public override void CharacterDie() {
		base.CharacterDie();

		// Active skills hear the death before the Die coroutine starts.
		foreach (KeyValuePair<string, List<csActiveSkillBase>> _d in mActiveSkillListContainer) {
			foreach (csActiveSkillBase _activeSkill in _d.Value) {
				_activeSkill.Listener ("Action", "Die");
			}
		}

		StartCoroutine("Die");
	}

	/// <summary>
	/// Waits in unscaled game time (attack speed is not used) until the first event of the Die
	/// clip, then clears the hero and returns it to its pool.
	/// </summary>
	IEnumerator Die() {
		mCurrentStateMethod = "Die";

		mCharacter.SetFrontDir (mCharacter.mOriFront);
		mCharacterRenderer.SetTrigger("Die");

		// death animation
		var time = 0.0f;

		yield return null;

		var clip = mAnimationClipContainer["Die"];

		var animationEvents = clip.events;
		var currentEvent = animationEvents[0];

		while (true) {
			time += csTimeManager.deltaTime;

			if (time >= currentEvent.time) {
				Clear ();
				mCharacter.InvokeReturnObject ();
				yield break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Each skill gets DestroySkill and then Destroy. Lists are drained from index 0 because
	/// removing items inside a foreach over the same list would break the enumeration.
	/// </summary>
	public void Clear() {
		while (mPassiveSkillList.Count > 0) {
			var _skill = mPassiveSkillList [0];
			_skill.DestroySkill ();
			mPassiveSkillList.Remove (_skill);
			Destroy (_skill);
		}
		mPassiveSkillList.Clear ();

		foreach (KeyValuePair<string, List<csActiveSkillBase>> _activeSkills in mActiveSkillListContainer) {
			while (_activeSkills.Value.Count > 0) {
				var _skill = _activeSkills.Value [0];
				_skill.DestroySkill ();
				_activeSkills.Value.Remove (_skill);
				Destroy (_skill);
			}
		}
		mActiveSkillListContainer.Clear ();

		// tile clear -> referenceTile로 만들면 자동으로 들어간다
		for (int i = 0; i < mCharacter.mTile.Count; ++i) { 
			if (mCharacter.mTile [i]) {
				// Unlike SetTile, this clears each tile's team slot without checking which hero
				// holds it.
				mCharacter.mTile [i].mTeamCharacter = null;
				mCharacter.mTile [i].RemoveCharacter (mCharacter);
			}
		}
		mCharacter.mTile.Clear ();

		if (mReferenceTile) {
			mReferenceTile.mTeamCharacter = null;
			mReferenceTile.RemoveCharacter (mCharacter);
		}
		mReferenceTile = null;

		// The selection UI is told this hero is gone before the HP bar is returned.
		if (mHeroSelectController) {
			mHeroSelectController.NotifyHeroDie (mCharacter.mCharacterKey);
		}

		if (mHpBar) {
			mHpBar.ReturnObject ();
			mHpBar = null;
		}
	}

	// shield
	public void ShowShieldHpBar() {
        // The shield methods need mHpBar to exist, which is only the case between SetHpBar and
        // Clear.
        mHpBar.ShowShieldHpbar();
	}
	public void RefreshShiledHpBar(float _current, float _max) {
		mHpBar.RefreshShieldHpBar(_current, _max);
	}
	public void HideShieldHpBar() {
		mHpBar.HideShieldHpBar();
	}



	public override void Hit() {
		base.Hit ();
		if (mHpBar) { mHpBar.SetHPBarValue(mCharacter.GetHPRatio ()); }

		// Besides refreshing the bar, it tells the selection UI that this hero took a hit.
		if (mHeroSelectController) { mHeroSelectController.NotifyHeroHit (this); }
	}

	public override void Heal() {
		base.Heal();
		if (mHpBar) { mHpBar.SetHPBarValue(mCharacter.GetHPRatio ()); }
	}


	////////////////////
	/// notify
	////////////////////
	public override void NotifyCharacterMove(csCharacterBase _moveCharacter) {
		base.NotifyCharacterMove(_moveCharacter);

		if (_moveCharacter == mCharacter) {
			// 이동 캐릭터가 나일 경우
			// active skill notify move
			foreach (KeyValuePair<string, List<csActiveSkillBase>> _d in mActiveSkillListContainer) {
				foreach (csActiveSkillBase _activeSkill in _d.Value) {
					_activeSkill.Listener ("Action", "Move");
				}
			}

			// passive skill notifymove
			foreach(csSkillBase _skill in mPassiveSkillList) {
				_skill.Listener ("Action", "Move");
			}

			ActiveMoveSkill ();
		}
		else {
			// 이동 캐릭터가 내가 아닐경우 
			// 적 스킬중에 move 스킬을 확인

			// skill detail
			for(int i = 0; i < mCharacter.mEffectSkillList.Count;) {
				if (mCharacter.mEffectSkillList[i].RemoveCheck (mCharacter, "move")) {
					// 삭제 체크가 된다면 호출까지
					mCharacter.mEffectSkillList [i].NotifySkillOver (mCharacter);
				}
				else { ++i; }
			} 
		}
	}

	public override void NotifyCharacterDie(csCharacterBase _diedCharacter) {
		base.NotifyCharacterDie(_diedCharacter);
	}
}
