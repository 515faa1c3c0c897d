/*
 * Drives the play scene and registers itself as the static instance in SetInstance. Start applies
 * the optimization flags, the auto button state and the camera sizes. Listener reacts to tags from
 * the base class by hiding or restoring the UI and then starting or advancing the stage.
 * AutoPlayCoroutine runs while auto mode is on: each frame it places heroes on free tiles, then
 * fires at most one ready spell card from a fixed priority list. Update keeps the play time and
 * maps Escape and F1 to F3. Most other methods forward score, castle HP, death notices and skill
 * or card banners to child controllers.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

using Valvivel.JSON;

//---------------------------------------------
public class csPlayGameController : csGameControllerBase // 5-4-2 플레이 씬 인풋 컨트롤
{
    #region public 선언부
    /// <summary>
    /// Set in SetInstance and read through GetInstance; holds whichever controller ran SetInstance
    /// last.
    /// </summary>
    public static csPlayGameController mInstance;

    public Camera mMainCamera;
    public Camera mPopupCamera;

    public csTouchController mTouchController;
    public csObjectPoolController mObjectPoolController;
    public csPlaySceneIngameUIController mIngameUIController;

    public csCharacterSelectController mCharacterSelectController;
    public csTopUI mTopUIBase;

    public csTileController mTileController;
    public csManaController mManaController;
    public csStageController mStageController;
    public csSkillContainer mSkillContainer;
    public List<csSkillBase> mGlobalSkillList = new List<csSkillBase>();

    public List<csSkillBase> mAuraSkillList = new List<csSkillBase>();
    public csPopupIngameCharacterInfo mMiniHeroInfoController;
    public Animator mShakeAnimator;
    public csCharacterMessage mCharacterMessage;
    public csCardDetail mCardDetail;
    public csBuffDetail mBuffDetail;
    public csBuffDesc mBuffDescPopup;
    public GameObject mUIBase;
    public Animator mStartUIAnimator;

    public GameObject mNextWaveUI;
    public Text mnextWaveUIText;

    public GameObject mAutoButtonGrid;
    public Animator mAutoButtonAnimator;

    public GameObject mEscapeCover;

    public csTutorial_01 mTutorialController;
    #endregion public 선언부

    #region private 선언부
    /// <summary>
    /// Read from the PlayGameMode string once in SetInstance; only the exact value Ranking makes it
    /// true.
    /// </summary>
    bool mIsRankingMode;

    public GameObject mOptimizeBase;

	/// <summary>
	/// Grows by csTimeManager.deltaTime in every Update, so it advances at whatever rate that
	/// manager reports.
	/// </summary>
	private float mPlayTime = 0.0f;		// 플레이타임
		
    /// <summary>
    /// Changed only through SetSelectRewardAuto; GetIsAutoSelectRewardMode and IsSelectRewardAuto
    /// both return it.
    /// </summary>
    bool mIsAutoSelectRewardMode;

    /// <summary>
    /// Toggled only by ButtonActionAutoPlay; AutoPlayCoroutine is running while this is true.
    /// </summary>
    bool mIsAutoPlayMode;

    int mOptimizationState;
    /// <summary>
    /// Start sets text and effect on and full off. F1 flips the text flag and F3 the full flag
    /// through SetOptimizationState. ButtonActionOptimize passes all three to the popup.
    /// </summary>
    bool mOptimize_Text;
    bool mOptimize_Effect;
    bool mOptimize_Full;
    #endregion private 선언부

    #region 오토 보상시스템
    public bool GetIsAutoSelectRewardMode()
    {
        return mIsAutoSelectRewardMode;
    }
    #endregion 오토 보상시스템

	public bool GetIsAutoPlayMode()
	{
		return mIsAutoPlayMode;
	}

    #region 잠시만
    public bool IsSelectRewardAuto()
    {
        return mIsAutoSelectRewardMode;
    }

    public void SetSelectRewardAuto(bool _isTrue)
    {
        mIsAutoSelectRewardMode = _isTrue;
    }

    /// <summary>
    /// Auto play can be toggled only when the secure store holds Y for the auto skill shop item;
    /// otherwise a toast appears and the mode stays as it was. Turning it on hides the manual
    /// button grid and starts AutoPlayCoroutine by name. Turning it off stops it by the same name,
    /// which only works because it was started with a string.
    /// </summary>
    public void ButtonActionAutoPlay()
    {
        string itemValue = csPlayerSecure.GetInstance().GetString("Enable_Shop_Item_Auto_Skill");

        if (itemValue == "Y")
        {
            mIsAutoPlayMode = !mIsAutoPlayMode;

            if (mIsAutoPlayMode == true)
            {
                mAutoButtonGrid.SetActive(false);
                mAutoButtonAnimator.SetTrigger("Auto");
            }
            else
            {
                mAutoButtonGrid.SetActive(true);
                mAutoButtonAnimator.SetTrigger("Idle");
            }

            if (mIsAutoPlayMode == true)
            {
                mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1823"), 1.5f);
                StartCoroutine("AutoPlayCoroutine");
            }
            else
            {
                StopCoroutine("AutoPlayCoroutine");
            }
        }
        else
        {
            mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1871"), 1.5f);
        }
    }
    #endregion 잠시

    #region 카드버프
    /// <summary>
    /// Hands the whole buff list to csCardBuffManager and redraws the top UI icons from the same
    /// object.
    /// </summary>
    public void SetCardBuffInfo(Valvivel.JSON.JSONObject _cardBuffInfoJO)
    {
        csSingleton<csCardBuffManager>.GetInstance().SetCardBuffListJO(_cardBuffInfoJO);
        mTopUIBase.RefreshCardBuffIcon(_cardBuffInfoJO);
    }

    /// <summary>
    /// Adds one buff to the manager, then reads the full list back so the icons show every buff,
    /// not only the new one. Only after that does the detail view show the added key.
    /// </summary>
    public void AddCardBuff(string _key, float _value)
    {
        csSingleton<csCardBuffManager>.GetInstance().AddCardBuff(_key, _value);
        Valvivel.JSON.JSONObject cardBuffListJO = csSingleton<csCardBuffManager>.GetInstance().GetCardBuffListJO();
        mTopUIBase.RefreshCardBuffIcon(cardBuffListJO);
        mBuffDetail.ShowAddBuff(_key);
    }

    /// <summary>
    /// Looks up the Buff entry with a matching BuffKey in the stage's ingame info and shows its
    /// Level. When nothing matches, Find gives null and level 1 is shown.
    /// </summary>
    public void ButtonActionBuffDesc(string _buffKey)
    {
        JSONObject jo = mStageController.GetIngameInfo().GetField("Buff")
            .list.Find(_jo => _jo.GetField("BuffKey").str == _buffKey);
        mBuffDescPopup.ShowCardDetail(_buffKey, (jo == true) ? (int)jo.GetField("Level").n : 1);
    }
    #endregion 카드버프

    #region 글로벌 스킬
    /// <summary>
    /// Applies each registered global skill's effect to the given character, in list order.
    /// </summary>
    public void CheckGlobalSkill(csCharacterBase _character)
    {
        foreach (csSkillBase globalSkill in mGlobalSkillList)
        {
            globalSkill.SetGlobalEffect(_character);
        }
    }
    #endregion 글로벌 스킬

    #region 이벤트
        #region 게시물
        public void ButtonActionCafe()
        {
            csEtcFuncController.ShowNaverCafe(0);
        }
        #endregion 게시물
    #endregion 이벤트

    #region 레이드
    protected override void SetInstance()
    {
        base.SetInstance();
        mInstance = this;

        // Decided once here; IsRankingMode returns this cached value.
        mIsRankingMode = (csPlayerSecure.GetInstance().GetString("PlayGameMode") == "Ranking");
    }

    void Start()
    {
        AddButtonSound();
        // 지금 시작할 때 음악끊김 현상을 방지하기 위해 지연 호출..
        Invoke("SetBloomOff", 3f);

        // Optimization
        mOptimize_Text = true;
        mOptimize_Effect = true;
        mOptimize_Full = false;

        // Applies the three flags just set: the damage text root stays visible, the main camera
        // stays on and mOptimizeBase is hidden.
        RefreshOptimizeState();

        // Brings the auto button in line with the current mode, using the same triggers as
        // ButtonActionAutoPlay.
        if (mIsAutoPlayMode == true)
        {
            mAutoButtonGrid.SetActive(false);
            mAutoButtonAnimator.SetTrigger("Auto");
        }
        else
        {
            mAutoButtonGrid.SetActive(true);
            mAutoButtonAnimator.SetTrigger("Idle");
        }

        // Both cameras are given the same value from the same base size of 5.
        mMainCamera.orthographicSize = csCanvasResolution.MainCamOffset(5.0f);
        mPopupCamera.orthographicSize = csCanvasResolution.MainCamOffset(5.0f);
    }

    /// <summary>
    /// Runs the base handling first; tags not listed here do nothing more. ShowUI_Day and
    /// ShowUI_Start restore the UI before advancing or starting the stage.
    /// </summary>
    public override void Listener(string _tag = "", Dictionary<string, string> _info = null)
    {
        base.Listener(_tag, _info);

        switch (_tag)
        {
            case "HideUI":
                // A zero scale makes the UI invisible while its objects stay active.
                mUIBase.transform.localScale = Vector3.zero;
                break;

            case "ShowUI_Day":
                mUIBase.transform.localScale = Vector3.one;
                mNextWaveUI.SetActive(false);
                mStageController.OnNextStage();
                break;

            case "ShowUI_Start":
                mUIBase.transform.localScale = Vector3.one;
                mStartUIAnimator.gameObject.SetActive(false);
                mStageController.StartGame();
                break;

            case "End":
                // The flag is stored before MoveScene leaves this scene.
                csPlayerSecure.GetInstance().SetString("IsEscapeFromSiege", "Y");
                MoveScene("SceneMain");
                break;
        }
    }

    public void ShowNextWaveUI(int _wave)
    {
        mNextWaveUI.SetActive(true);
        // For example, wave 3 shows DAY 3.
        mnextWaveUIText.text = string.Format("DAY {0}", _wave);
        AudioController.Play("Basic_Start");
    }

    void AddButtonSound()
    {
        // Either root is skipped when no object with that name exists in the scene.
        GameObject go = GameObject.Find("ShakeBase");
        if (go)
        {
            AddButtonSoundLoop(go.transform);
        }

        go = GameObject.Find("PopupResult");
        if (go)
        {
            AddButtonSoundLoop(go.transform);
        }
    }


    /// <summary>
    /// Walks the hierarchy depth first and gives each Button its own csSimpleSoundPlayer wired to
    /// onClick. Running it twice on the same tree would add a second player and listener to each
    /// button.
    /// </summary>
    void AddButtonSoundLoop(Transform _parent)
    {
        Button btn = _parent.GetComponent<Button>();

        if (btn)
        {
            csSimpleSoundPlayer soundPlayer = _parent.gameObject.AddComponent<csSimpleSoundPlayer>();
            btn.onClick.AddListener(soundPlayer.PlaySound);
        }

        foreach (Transform child in _parent)
        {
            AddButtonSoundLoop(child);
        }
    }


    public bool IsRankingMode()
    {
        return mIsRankingMode;
    }

    /// <summary>
    /// Polls once per frame until csGameInfoManager reports its data loaded, then starts hero info
    /// setup; there is no timeout.
    /// </summary>
    private IEnumerator Init_AfterCompleteLoadData()
    {
        while (!csSingleton<csGameInfoManager>.GetInstance().mIsDataLoadComplete)
        {
            yield return null;
        }

        csHeroInfoManager.StartInit();
    }
  
    #region iTween CallBack 함수
    public void ShakeScreen()
    {
        mShakeAnimator.SetTrigger("Shake");
    }
    #endregion
    
    public float GetPlayTime()
    {
        return mPlayTime;
    }

    /// <summary>
    /// Runs every frame until stopped: it first fills free tiles with heroes, then tries spell
    /// cards in a fixed order. enableTileContainer only shows that at least one free tile exists;
    /// hero placement rescans the tile list itself.
    /// </summary>
    private IEnumerator AutoPlayCoroutine()
    {
        csSelectCardItem cardItem = null;
        while (true)
        {
            List<csTile> tileContainer = mTileController.GetTileContainer();
            List<csTile> enableTileContainer = new List<csTile>();

            // Visits TILECNT_Y * 5 tiles, taking y % 4 as the row and y / 4 as the column, so rows
            // change fastest. For example, y = 5 reads row 1, column 1, which is index TILECNT_X +
            // 1.
            int loopCount = csStaticValue.TILECNT_Y * 5;
            for (int y = 0; y < loopCount; ++y)
            {
                int loopIndex = (y % 4) * csStaticValue.TILECNT_X + (y / 4);
                if (tileContainer[loopIndex].IsEnableTile() && tileContainer[loopIndex].mTeamCharacter == null
                    && tileContainer[loopIndex].mObstacle == null)
                {
                    enableTileContainer.Add(tileContainer[loopIndex]);
                }
            }

            JSONObject heroListJO = mCharacterSelectController.GetIngameInfoJsonObject().GetField("HeroList");
            // Keeps summoning while fewer than six heroes are out. Because the free-tile list is
            // not refreshed after each summon, the loop also relies on the breaks below when no
            // hero is summonable or no tile fits.
            while(mCharacterSelectController.GetSummonHeroCount() < 6 && enableTileContainer.Count > 0)
            {
                string key = string.Empty;
                
                //우선 순위 1. 메인영웅 
                JSONObject mainJO = mCharacterSelectController.GetIngameInfoJsonObject().GetField("MainHero");
                // The main hero is tried first; otherwise the first summonable hero in HeroList
                // order is used.
                if (mCharacterSelectController.IsAbleSummon(mainJO.GetField("HeroKey").str))
                {
                    key = mainJO.GetField("HeroKey").str;
                }
                else
                {
                    //우선 순위 2. 일반 영웅들
                    foreach (JSONObject jo in heroListJO.list)
                    {
                        if (mCharacterSelectController.IsAbleSummon(jo.GetField("HeroKey").str))
                        {
                            key = jo.GetField("HeroKey").str;
                            break;
                        }
                    }
                }

                // Nothing is summonable, so the summon loop ends for this frame.
                if (key == string.Empty) break;

                csTile tile = null;
                Dictionary<string, string> heroInfo =
                      csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, key);
                // Sword, Spear and Hook heroes take the first free tile in columns 2, 3, 4, then
                // 1, 0; any other type scans columns 0 to 4. Within a column rows go up from y =
                // 0, and index = column + y * TILECNT_X, so column 2, row 1 is 2 + TILECNT_X.
                switch (heroInfo["Att_Type"])
                {
                    case "Sword":
                    case "Spear":
                    case "Hook":
                        for (int loopIndex = 2; loopIndex < 5; ++loopIndex)
                        {
                            for (int y = 0; y < csStaticValue.TILECNT_Y; ++y)
                            {
                                int arrayIndex = loopIndex + y * csStaticValue.TILECNT_X;
                                if (tileContainer[arrayIndex].IsEnableTile() && tileContainer[arrayIndex].mTeamCharacter == null
                                    && tileContainer[arrayIndex].mObstacle == null)
                                {
                                    tile = tileContainer[arrayIndex];
                                    break;
                                }
                            }

                            if (tile != null)
                                break;
                        }

                        if (tile == null)
                        {
                            for (int loopIndex = 1; loopIndex >= 0; --loopIndex)
                            {
                                for (int y = 0; y < csStaticValue.TILECNT_Y; ++y)
                                {
                                    int arrayIndex = loopIndex + y * csStaticValue.TILECNT_X;
                                    if (tileContainer[arrayIndex].IsEnableTile() && tileContainer[arrayIndex].mTeamCharacter == null
                                        && tileContainer[arrayIndex].mObstacle == null)
                                    {
                                        tile = tileContainer[arrayIndex];
                                        break;
                                    }
                                }

                                if (tile != null)
                                    break;
                            }
                        }
                        break;
                    default:
                        for (int loopIndex = 0; loopIndex < 5; ++loopIndex)
                        {
                            for (int y = 0; y < csStaticValue.TILECNT_Y; ++y)
                            {
                                int arrayIndex = loopIndex + y * csStaticValue.TILECNT_X;
                                if (tileContainer[arrayIndex].IsEnableTile() && tileContainer[arrayIndex].mTeamCharacter == null
                                    && tileContainer[arrayIndex].mObstacle == null)
                                {
                                    tile = tileContainer[arrayIndex];
                                    break;
                                }
                            }

                            if (tile != null)
                                break;
                        }
                        break;

                }

                // Every type searches the same columns 0 to 4 with the same test, so if this hero
                // found no tile, no other hero would either.
                if (tile != null)
                {
                    mTouchController.CreateCharacter(key, tile);
                }
                else
                {
                    break;
                }
            }

            //===================================================================================

            cardItem = mCharacterSelectController.mCardItemList.Find(_item => _item.GetSpellCardKey() == "Re_09");
            // Cards are tried in the order Re_09, Re_01, Re_02, Re_10, Re_08, Re_04, Re_03. The
            // first card whose cooldown is over and whose ActiveCheck passes ends this frame's
            // pass, even if IsAbleActiveSpellCard then refuses it. So at most one card is used per
            // frame, and a missing card tests false.
            if (cardItem && cardItem.IsCoolTimeOver() && cardItem.ActiveCheck())
            {
                if (cardItem.IsAbleActiveSpellCard() == true)
                {
                    cardItem.ButtonActionUse(null, true);
                }
                yield return null;
                continue;
            }


            cardItem = mCharacterSelectController.mCardItemList.Find(_item => _item.GetSpellCardKey() == "Re_01");
            if (cardItem && cardItem.IsCoolTimeOver() && cardItem.ActiveCheck())
            {
                if (cardItem.IsAbleActiveSpellCard() == true)
                {
                    cardItem.ButtonActionUse(null, true);
                }
                yield return null;
                continue;
            }


            cardItem = mCharacterSelectController.mCardItemList.Find(_item => _item.GetSpellCardKey() == "Re_02");
            if (cardItem && cardItem.IsCoolTimeOver() && cardItem.ActiveCheck())
            {
                if (cardItem.IsAbleActiveSpellCard() == true)
                {
                    cardItem.ButtonActionUse(null, true);
                }
                yield return null;
                continue;
            }


            cardItem = mCharacterSelectController.mCardItemList.Find(_item => _item.GetSpellCardKey() == "Re_10");
            if (cardItem && cardItem.IsCoolTimeOver() && cardItem.ActiveCheck())
            {
                if (cardItem.IsAbleActiveSpellCard() == true)
                {
                    cardItem.ButtonActionUse(null, true);
                }
                yield return null;
                continue;
            }


            cardItem = mCharacterSelectController.mCardItemList.Find(_item => _item.GetSpellCardKey() == "Re_08");
            if (cardItem && cardItem.IsCoolTimeOver() && cardItem.ActiveCheck())
            {
                if (cardItem.IsAbleActiveSpellCard() == true)
                {
                    cardItem.ButtonActionUse(null, true);
                }
                yield return null;
                continue;
            }


            cardItem = mCharacterSelectController.mCardItemList.Find(_item => _item.GetSpellCardKey() == "Re_04");
            if (cardItem && cardItem.IsCoolTimeOver() && cardItem.ActiveCheck())
            {
                if (cardItem.IsAbleActiveSpellCard() == true)
                {
                    cardItem.ButtonActionUse(null, true);
                }
                yield return null;
                continue;
            }


            cardItem = mCharacterSelectController.mCardItemList.Find(_item => _item.GetSpellCardKey() == "Re_03");
            if (cardItem && cardItem.IsCoolTimeOver() && cardItem.ActiveCheck())
            {
                if (cardItem.IsAbleActiveSpellCard() == true)
                {
                    cardItem.ButtonActionUse(null, true);
                }
                yield return null;
                continue;
            }


            // No card was ready: wait a frame and start again with hero placement.
            yield return null;
        }
    }

    /// <summary>
    /// Pushes the stored flags onto the scene. Full mode switches the main camera off and shows
    /// mOptimizeBase instead, so the two are always opposite.
    /// </summary>
    public void RefreshOptimizeState()
    {
        if (mObjectPoolController.mDamageTextBase)
        {
            mObjectPoolController.mDamageTextBase.SetActive(mOptimize_Text);
        }

        mMainCamera.gameObject.SetActive(!mOptimize_Full);
        mOptimizeBase.SetActive(mOptimize_Full);
    }

    /// <summary>
    /// Case 0 flips the damage text flag and shows or hides the damage text root to match. Case 2
    /// flips full mode with the same camera swap as RefreshOptimizeState. Any other value changes
    /// nothing.
    /// </summary>
    public void SetOptimizationState(int _state)
    {
        switch (_state)
        {
            case 0:
                {
                    mOptimize_Text = !mOptimize_Text;

                    if (mOptimize_Text)
                    {
                        if (mObjectPoolController.mDamageTextBase)
                        {
                            mObjectPoolController.mDamageTextBase.SetActive(true);
                        }
                    }
                    else
                    {
                        if (mObjectPoolController.mDamageTextBase)
                        {
                            mObjectPoolController.mDamageTextBase.SetActive(false);
                        }
                    }
                }
                break;

            case 1:
                break;

            case 2:
                {
                    mOptimize_Full = !mOptimize_Full;

                    if (mOptimize_Full)
                    {
                        mMainCamera.gameObject.SetActive(false);
                        mOptimizeBase.SetActive(true);
                    }
                    else
                    {
                        mMainCamera.gameObject.SetActive(true);
                        mOptimizeBase.SetActive(false);
                    }
                }
                break;
        }
    }

    void Update()
    {
		mPlayTime += csTimeManager.deltaTime;
        
        // Escape triggers the top UI's home action only while no popup is open.
        if(Input.GetKeyDown(KeyCode.Escape) && !mPopupController.IsShowingPopup())
        {
            mTopUIBase.ButtonActionHome();
        }

        // F1, F2 and F3 map to optimization states 0, 1 and 2.
        if (Input.GetKeyDown(KeyCode.F1))
        {
            SetOptimizationState(0);
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            SetOptimizationState(1);
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            SetOptimizationState(2);
        }
    }
    #endregion 레이드

    #region 코루틴
    #endregion 코루틴

    #region 함수
    #region 인스턴스
    /// <summary>
    /// Returns null until some instance has run SetInstance.
    /// </summary>
    public static csPlayGameController GetInstance()
    {
        return mInstance;
    }
    #endregion 인스턴스

    #region 플레이 조작
    public void AddScore(int _scorePoint)
    {
        mTopUIBase.AddScore(_scorePoint);
    }

    public void HealCastleHP(int _damage)
    {
        mTopUIBase.mCastleHP.HealHP(_damage);
    }
    public void HealCastleHP_Percent(int _healPercent)
    {
        mTopUIBase.mCastleHP.HealHP_Percent(_healPercent);
    }

    /// <summary>
    /// Returns whatever the castle HP bar's SubHP reports.
    /// </summary>
    public bool SubCastleHP(int _damage)
    {
        return mTopUIBase.mCastleHP.SubHP(_damage);
    }

    public void ShowMiniHeroInfo(csTeamPatternControl_Default _characterCom)
    {
        // The popup object is activated before ShowPopup is called on it.
        mMiniHeroInfoController.gameObject.SetActive(true);
        mMiniHeroInfoController.ShowPopup(_characterCom);
    }

    /// <summary>
    /// Every character in container 7 that has a csPatternControlBase is told about the death
    /// first. Then a team death goes to SetCardSide and an enemy death to NoticeMonsterDie; other
    /// identities get only the notification.
    /// </summary>
    public void CharacterDie(csCharacterBase _character)
    {
        #region 우주
        foreach (var monster in csCharacterContainer.GetInstance().GetCharacterContainer(7))
        {
            csPatternControlBase patternController = monster.GetComponent<csPatternControlBase>();
            if(patternController)
            {
                patternController.NotifyCharacterDie(_character);
            }
        }
        #endregion 우주

        switch (_character.mCharacterIdentity)
        {
            case csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM:
                mCharacterSelectController.SetCardSide(_character.mCharacterKey, true, true);
                break;

            case csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY:
                mStageController.NoticeMonsterDie();
                break;
        }
    }

    /// <summary>
    /// Only Ranking leads to SceneWorldMap; Infinity, an empty string and any other value lead to
    /// SceneMain.
    /// </summary>
    public void MoveMainScene()
    {
        switch (csPlayerSecure.GetInstance().GetString("IsShowRewardPopup"))
        {
            case "Infinity":
                MoveScene("SceneMain");
                break;

            case "Ranking":
                MoveScene("SceneWorldMap");
                break;

            default:
                MoveScene("SceneMain");
                break;
        }
    }

    public void ShowSkillUI(string _skillKey, int _skillLevel, float _hideTime = 0.0f)
    {
        mIngameUIController.ShowSkillUI(_skillKey, _skillLevel, _hideTime);
    }

    public void HideSkillUI()
    {
        mIngameUIController.HIdeSkillUI();
    }

    public void ShowCardUI(string _cardKey)
    {
        mIngameUIController.ShowCardUI(_cardKey);
    }

    public void ButtonActionOptimize()
    {
        // The popup receives the current values of all three flags.
        mPopupController.ShowPopupIngameOptimize(mOptimize_Text, mOptimize_Effect, mOptimize_Full);        
    }
    #endregion 플레이 조작
    #region 빨리감기
    /// <summary>
    /// Fast wave is allowed when the auto skill item flag is Y, or when the PlayCount_Siege count
    /// is exactly 2. The popup's second text depends on whether the stage is already in rush mode.
    /// </summary>
    public void ButtonActionFastWave()
    {
        string itemValue = csPlayerSecure.GetInstance().GetString("Enable_Shop_Item_Auto_Skill");

        if(csCashItemInfoManager.GetInstance().GetItemCount("PlayCount_Siege") == 2)
        {
            itemValue = "Y";
        }

        if (itemValue == "Y")
        {
            if(mStageController.IsRushMode())
            {
                mPopupController.ShowPopupRush(LO.String("Key_1980"), LO.String("Key_1983"));
            }
            else
            {
                mPopupController.ShowPopupRush(LO.String("Key_1980"), LO.String("Key_1981"));
            }
            
            
        }
        else
        {
            mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1871"), 1.5f);
        }

    }
    #endregion 빨리감기

    #region 도망
    /// <summary>
    /// Shows the escape cover only in Infinity mode and only when the tutorial state is not the
    /// in-game one; otherwise it does nothing.
    /// </summary>
    public void Escape()
    {
        if (mStageController.GetGameMode() == "Infinity" && csTutorialManager.CheckTutorialState() != csTutorialManager.EnableTutoralState.EnableTutoralState_InGame)
        {
            mEscapeCover.SetActive(true);
            return;
        }
    }
    #endregion 도망
    #endregion 함수
}
