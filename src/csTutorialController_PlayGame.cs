/*
 * Runs the play-scene tutorial as a chain of numbered steps, where each step hands control to the
 * next in one of four ways. A step can show a popup whose close callback is the next step. It can
 * show a highlighted copy of a UI object whose tap or click leads on. It can schedule InvokeMethod
 * with Invoke, or start a coroutine that polls input or game state. The shared mNextMethod field
 * carries the pending step for Listener, InvokeMethod and WaitForSummonMonsterDie, so it must be
 * assigned before the trigger, timer or coroutine that reads it. The Show and Hide helpers share
 * one overlay, mTutoBackground, plus mCurrentObject and the sub-message widgets, so at most one
 * highlighted copy exists at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csTutorialController_PlayGame : csEventReceiver
{
    /// <summary>
    /// Callback type for the Show helpers and SetCursorPosition, run after a click on the
    /// highlighted copy or on the overlay.
    /// </summary>
    public delegate void EventListener();
    private delegate void NextMethod();

    public csPopupController mPopupController;
    public csPopupController mTutoPopupController;
    /// <summary>
    /// Full-screen overlay that parents every highlighted copy and cursor; its Button catches
    /// clicks outside the copy, and steps switch its alpha between 0 and 120/255.
    /// </summary>
    public Image mTutoBackground;
    /// <summary>
    /// The highlighted copy currently shown; each Show call destroys the previous one first, and
    /// some steps read components from it right after creating it.
    /// </summary>
    public GameObject mCurrentObject;
    public Image mTutoSubMessageBaseImg;
    public Text mTutoSubMessageText;

    public GameObject mMainHeroButtonObject;
    public GameObject mHeroStandTileObject;
    public GameObject mSpellCardSwapButtonObject;
    public GameObject mSpellCardButtonObject;
    public GameObject mAllHeroSlotBaseObject;
    public GameObject mRushModeButtonBase;

    /// <summary>
    /// Source for the reward-card copies; SiegeTutorial_01_00 and SiegeTutorial_03_00 expect the
    /// copy to carry csPopupSelectRewardCard_Item.
    /// </summary>
    public GameObject mTempButtonBase;
    /// <summary>
    /// Arrow created only by SetCursorPosition and destroyed only by HideCursor, not by
    /// HideTutoObject.
    /// </summary>
    private GameObject mCursorObject;

    /// <summary>
    /// Step run by the next pointer-down, Invoke timer or monster-count wait; it is not cleared
    /// after running, so a retry after a failed check reruns the same step.
    /// </summary>
    private NextMethod mNextMethod;
    /// <summary>
    /// Reused message list; every step clears it before adding, so each popup shows exactly one
    /// message.
    /// </summary>
    private List<string> mMessageContainer = new List<string>();

    /// <summary>
    /// Only the "OnPointerDown" tag advances the tutorial; any other tag reaches only the base
    /// handler.
    /// </summary>
    public override void Listener(string _tag = "", Dictionary<string, string> _info = null)
    {
        base.Listener(_tag, _info);

        switch (_tag)
        {
            case "OnPointerDown":

                if (mNextMethod != null)
                    mNextMethod();
                break;
        }
    }

    #region SiegeMode

    /// <summary>
    /// First step of the opening chain; hero dragging stays off until SiegeTutorial_00_07 turns it
    /// back on.
    /// </summary>
    public void SiegeTutorial_00_00()
    {
        csPlayGameController.GetInstance().mTouchController.SetHeroMoveState(false);

        mMessageContainer.Clear();
        mMessageContainer.Add(LO.String("Key_0003"));
        mTutoPopupController.ShowPopupHelper(mMessageContainer, SiegeTutorial_00_01, "Ui_CharacterStanding01");
    }

    /// <summary>
    /// Summons two monsters on rows 1 and 3, the second 2 seconds later, and moves on to
    /// SiegeTutorial_00_02 after 3 seconds; meanwhile the overlay is active but fully transparent.
    /// </summary>
    public void SiegeTutorial_00_01()
    {
        StartCoroutine(SummonMonster("Mon_4", 0, 0, 1, 0.0f));
        StartCoroutine(SummonMonster("Mon_4", 0, 0, 3, 2.0f));

        mNextMethod = SiegeTutorial_00_02;
        // Invoke finds the method by its string name; mNextMethod is set first because
        // InvokeMethod reads it when the timer fires.
        Invoke("InvokeMethod", 3.0f);

        mTutoBackground.gameObject.SetActive(true);
        mTutoBackground.color = new Color(15.0f / 255.0f, 15.0f / 255.0f, 15.0f / 255.0f, 0.0f);
    }

    public void SiegeTutorial_00_02()
    {
        // Alpha goes back to 120/255 before the overlay is hidden, so later Show calls dim the
        // screen again.
        mTutoBackground.color = new Color(15.0f / 255.0f, 15.0f / 255.0f, 15.0f / 255.0f, 120.0f / 255.0f);
        mTutoBackground.gameObject.SetActive(false);
        csTimeManager.StopTime();

        mMessageContainer.Clear();
        mMessageContainer.Add(LO.String("Key_0004"));
        mTutoPopupController.ShowPopupHelper(mMessageContainer, SiegeTutorial_00_03, "Ui_CharacterStanding01");
    }

    public void SiegeTutorial_00_03()
    {
        // Set before the highlight, so a tap on the copied hero button goes through Listener to
        // SiegeTutorial_00_04.
        mNextMethod = SiegeTutorial_00_04;

        //영웅 버튼 터치 유도
        ShowDuplicateTriggerObject(mMainHeroButtonObject, LO.String("Key_1613"));
    }

    public void SiegeTutorial_00_04()
    {
        HideTutoObject();

        // The tap landed on the copy, not the real button, so the touch is forwarded to the touch
        // controller with the tag "Tutorial".
        csPlayGameController.GetInstance().mTouchController.SetHeroButtonTouch("Tutorial");

        //영웅이 소환될 때 까지 기다림
        StartCoroutine(WaitForSummonHeroLoop());
    }

    /// <summary>
    /// With two monsters alive, WaitForSummonMonsterDie(2) loops while the enemy count is 2 or more
    /// and goes on to SiegeTutorial_00_06 once one is gone.
    /// </summary>
    public void SiegeTutorial_00_05()
    {
        mTutoBackground.gameObject.SetActive(true);
        mTutoBackground.color = new Color(15.0f / 255.0f, 15.0f / 255.0f, 15.0f / 255.0f, 0.0f);

        mNextMethod = SiegeTutorial_00_06;

        //몬스터가 죽을 때 까지 기다림
        StartCoroutine(WaitForSummonMonsterDie(2));
    }

    public void SiegeTutorial_00_06()
    {
        csTimeManager.StopTime();

        mMessageContainer.Clear();
        mMessageContainer.Add(LO.String("Key_0005"));
        mTutoPopupController.ShowPopupHelper(mMessageContainer, SiegeTutorial_00_07, "Ui_CharacterStanding01");
    }

    public void SiegeTutorial_00_07()
    {
        mNextMethod = SiegeTutorial_00_08;
        // Shows the target tile with the "Tile_Able" sprite, and dragging is allowed only while
        // the tile step runs.
        mHeroStandTileObject.GetComponent<Image>().sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Tile_Able");

        csPlayGameController.GetInstance().mTouchController.SetHeroMoveState(true);

        //영웅 스탠드 타일 이동 유도
        ShowDuplicateTriggerObject(mHeroStandTileObject, LO.String("Key_1614"));
    }

    public void SiegeTutorial_00_08()
    {
        HideTutoObject();

        // Started by string name, unlike the other coroutines here.
        StartCoroutine("WaitForMoveHeroLoop");
    }

    /// <summary>
    /// A threshold of 1 waits until no enemy remains before SiegeTutorial_00_10 runs.
    /// </summary>
    public void SiegeTutorial_00_09()
    {
        mNextMethod = SiegeTutorial_00_10;

        csPlayGameController.GetInstance().mTouchController.SetHeroMoveState(false);

        //몬스터가 죽을 때 까지 기다림
        StartCoroutine(WaitForSummonMonsterDie(1));

        mTutoBackground.gameObject.SetActive(true);
        mTutoBackground.color = new Color(15.0f / 255.0f, 15.0f / 255.0f, 15.0f / 255.0f, 0.0f);
    }

    public void SiegeTutorial_00_10()
    {
        mTutoBackground.color = new Color(15.0f / 255.0f, 15.0f / 255.0f, 15.0f / 255.0f, 120.0f / 255.0f);
        mTutoBackground.gameObject.SetActive(false);

        mMessageContainer.Clear();
        mMessageContainer.Add(LO.String("Key_0006"));
        mTutoPopupController.ShowPopupHelper(mMessageContainer, SiegeTutorial_00_11, "Ui_CharacterStanding01");
    }

    public void SiegeTutorial_00_11()
    {
        mMessageContainer.Clear();
        mMessageContainer.Add(LO.String("Key_0008"));
        //원타임 스펠 카드 버튼 설명
        mTutoPopupController.ShowPopupHelper(mMessageContainer, SiegeTutorial_00_12, "Ui_CharacterStanding01");
    }

    public void SiegeTutorial_00_12()
    {
        mNextMethod = SiegeTutorial_00_13;
        // With the default action on, only a click on the copy's own button hides the highlight
        // and calls SiegeTutorial_00_13; the overlay's click listeners are removed.
        ShowDuplicateObject(mSpellCardSwapButtonObject, true, LO.String("Key_1616"), false, SiegeTutorial_00_13);
    }

    public void SiegeTutorial_00_13()
    {
        // Waits half a second through InvokeMethod before highlighting the spell card.
        mNextMethod = this.SiegeTutorial_00_14;

        Invoke("InvokeMethod", 0.5f);
    }

    public void SiegeTutorial_00_14()
    {
        mNextMethod = SiegeTutorial_00_15;
        //스펠 카드 사용 유도
        ShowDuplicateTriggerObject(mSpellCardButtonObject, LO.String("Key_1617"));
    }

    public void SiegeTutorial_00_15()
    {
        HideTutoObject();

        // As with the hero button, the tap hit the copy, so the real card's csSelectCardItem is
        // told to send its touch to the touch controller.
        mSpellCardButtonObject.GetComponent<csSelectCardItem>().SendMessageToTouchContoller();

        StartCoroutine(WaitForUseSpellCard());
    }

    public void SiegeTutorial_00_16()
    {
        mMessageContainer.Clear();
        // The player nickname passes through DecodeEncodedNonAsciiCharacters before it is
        // formatted into the message.
        mMessageContainer.Add(string.Format(LO.String("Key_0009"), csSolrofenHttpManager.GetInstance().DecodeEncodedNonAsciiCharacters(csStringUtill.GetPlayerNickName())));
        mTutoPopupController.ShowPopupHelper(mMessageContainer, SiegeTutorial_00_17, "Ui_CharacterStanding01");
    }

    public void SiegeTutorial_00_17()
    {
        // Both values are written to csPlayerSecure before the scene is reloaded.
        csPlayerSecure.GetInstance().SetString("IsFirstGameOver", string.Empty);
        csPlayerSecure.GetInstance().SetString("PlayGameMode", "Infinity");

        //난관 모드로 자동 이동
        csPlayGameController.GetInstance().MoveScene("ScenePlayGame");
    }

    public void SiegeTutorial_01_00()
    {
        //새로운 영웅 카드 / 1, 영웅 대체하기 설명
        ShowDuplicateObject(mTempButtonBase, true, LO.String("Key_1618"), false, () => { });
        // mCurrentObject is the copy just created, so the reward type is set on the copy, not on
        // mTempButtonBase.
        mCurrentObject.GetComponent<csPopupSelectRewardCard_Item>().SetRewardCardType(csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_NEW_HERO);
    }

    public void SiegeTutorial_02_00()
    {
        //승급 카드 / 2, 영웅 승급 설명
        ShowDuplicateObject(mTempButtonBase, true, LO.String("Key_0010"), true, () => { });
    }

    public void SiegeTutorial_03_00()
    {
        //합성 카드 / 3, 영웅 합성 설명
        ShowDuplicateObject(mTempButtonBase, true, LO.String("Key_1620"), false, () => { });
        mCurrentObject.GetComponent<csPopupSelectRewardCard_Item>().SetRewardCardType(csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_HERO_COMPOSE);
    }

    public void SiegeTutorial_04_00()
    {
        // Starts the hero-slot chain, which runs cursor, slot highlight and two popups with time
        // stopped until SiegeTutorial_04_06.
        csTimeManager.StopTime();

        mMessageContainer.Clear();
        mMessageContainer.Add(LO.String("Key_1658"));
        mTutoPopupController.ShowPopupHelper(mMessageContainer, SiegeTutorial_04_01, "Ui_CharacterStanding01");
    }

    public void SiegeTutorial_04_01()
    {
        // Places the arrow at this world position; any click on the overlay hides it and runs
        // SiegeTutorial_04_02.
        SetCursorPosition(new Vector3(-6.57f, 0.0f, 0.0f), LO.String("Key_1642"), false, SiegeTutorial_04_02);
    }

    public void SiegeTutorial_04_02()
    {
        // Needed because HideTutoObject, run by the overlay click, does not destroy mCursorObject.
        HideCursor();

        mMessageContainer.Clear();
        mMessageContainer.Add(LO.String("Key_1659"));
        mTutoPopupController.ShowPopupHelper(mMessageContainer, SiegeTutorial_04_03, "Ui_CharacterStanding01");
    }

    public void SiegeTutorial_04_03()
    {
        // Without the default action, the slot copy stops catching raycasts, so the click reaches
        // the overlay Button, which runs SiegeTutorial_04_04.
        ShowDuplicateObject(mAllHeroSlotBaseObject, false, LO.String("Key_1643"), true, SiegeTutorial_04_04);
    }

    public void SiegeTutorial_04_04()
    {
        mMessageContainer.Clear();
        mMessageContainer.Add(LO.String("Key_1660"));
        mTutoPopupController.ShowPopupHelper(mMessageContainer, SiegeTutorial_04_05, "Ui_CharacterStanding01");
    }

    public void SiegeTutorial_04_05()
    {
        mMessageContainer.Clear();
        mMessageContainer.Add(string.Format(LO.String("Key_1661"), csSolrofenHttpManager.GetInstance().DecodeEncodedNonAsciiCharacters(csStringUtill.GetPlayerNickName())));
        mTutoPopupController.ShowPopupHelper(mMessageContainer, SiegeTutorial_04_06, "Ui_CharacterStanding01");
    }

    public void SiegeTutorial_04_06()
    {
        // Resumes the time stopped in SiegeTutorial_04_00, stores the flag, then starts the stage.
        csTimeManager.ContinueTime();
        csPlayerSecure.GetInstance().SetString("SubDungeonTutorial", "Y");
        csPlayGameController.GetInstance().mStageController.StartGame();
    }

    public void SiegeTutorial_05_00()
    {
        csTimeManager.StopTime();

        ShowDuplicateObject(mRushModeButtonBase, true, LO.String("Key_2007"), true, () => { });
    }

    #endregion

    /// <summary>
    /// The first left-button release counts as the attempt. If no team character exists, time stops
    /// and the hero button is highlighted again; mNextMethod is still SiegeTutorial_00_04, so the
    /// next tap reruns that step and this loop.
    /// </summary>
    private IEnumerator WaitForSummonHeroLoop()
    {
        while (!Input.GetMouseButtonUp(0))
            yield return null;

        if (csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM).Count > 0)
            SiegeTutorial_00_05();
        else
        {
            csTimeManager.StopTime();

            ShowDuplicateTriggerObject(mMainHeroButtonObject, LO.String("Key_1613"));
        }
    }

    /// <summary>
    /// Passes only when the first team character's first tile lies in row 3 of the row-major grid.
    /// For example, with a row width of 8, index 26 gives 26 / 8 = 3 and passes, while 23 gives 2
    /// and fails. Failure, or having no hero at all, re-highlights the tile, and mNextMethod is
    /// still SiegeTutorial_00_08.
    /// </summary>
    private IEnumerator WaitForMoveHeroLoop()
    {
        while (!Input.GetMouseButtonUp(0))
            yield return null;

        List<csCharacterBase> heroContainer = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM);

        if (heroContainer.Count > 0)
        {
            csCharacterBase character = heroContainer[0];
            if (character.mTile[0].GetIndex() / csStaticValue.TILECNT_X == 3)
            {
                SiegeTutorial_00_09();
                yield break;
            }
        }

        csTimeManager.StopTime();
        mHeroStandTileObject.GetComponent<Image>().sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Tile_Able");

        ShowDuplicateTriggerObject(mHeroStandTileObject, LO.String("Key_1614"));
    }

    private IEnumerator WaitForUseSpellCard()
    {
        while (!Input.GetMouseButtonUp(0))
            yield return null;

        //타일 위에 장애물 소환되었는 지 체크
        foreach (csTile tile in csPlayGameController.GetInstance().mTileController.GetTileContainer())
        {
            if (tile.mObstacle)
            {
                // Counts unscaled time, so the wait ends even while Time.timeScale is 0.
                yield return new WaitForSecondsRealtime(1.0f);
                SiegeTutorial_00_16();
                yield break;
            }
        }

        ShowDuplicateTriggerObject(mSpellCardButtonObject, LO.String("Key_1617"));
    }

    /// <summary>
    /// Holds one reference to the enemy list and re-reads its Count every frame. If the count is
    /// already below the threshold, the next step runs inside the StartCoroutine call itself.
    /// </summary>
    private IEnumerator WaitForSummonMonsterDie(int _currentMonsterCount)
    {
        List<csCharacterBase> monsterConainer = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);

        while (monsterConainer.Count >= _currentMonsterCount)
            yield return null;

        if (mNextMethod != null)
            mNextMethod();
    }

    /// <summary>
    /// Target of the string-based Invoke calls; it runs whatever step is pending in mNextMethod.
    /// </summary>
    private void InvokeMethod()
    {
        if (mNextMethod != null)
            mNextMethod();
    }

    /// <summary>
    /// Waits in scaled time, then spawns the monster to the right of the grid facing left and
    /// registers it as an enemy, which is the list WaitForSummonMonsterDie counts.
    /// </summary>
    private IEnumerator SummonMonster(string _monsterKey, int _level, int _score, int _indexY, float _waitSec)
    {
        yield return new WaitForSeconds(_waitSec);

        Dictionary<string, string> info = csSingleton<csGameInfoManager>.GetInstance().GetMonsterCharacterInfo(_monsterKey);
        // The third character of the monster's "Size" entry is parsed as a single digit; a
        // non-digit makes int.Parse throw.
        int loopConunt = int.Parse(info["Size"][2].ToString());

        //소환 위치 계산
        int idxY = _indexY;
        csTileController tileController = csPlayGameController.GetInstance().mTileController;
        Vector3 createPosition = Vector3.zero;

        // Averages the base tiles of the rows the monster covers. For example, a digit of 2 with
        // _indexY 1 averages tiles 1 and 2; _indexY plus the digit minus one must be a valid
        // index.
        for (int i = 0; i < loopConunt; i++)
            createPosition += tileController.mTileBaseObjectContainer[idxY + i].transform.position;

        createPosition /= loopConunt;
        createPosition.x += 11.0f;

        csCharacterBase monsterCharacter = csCharacterFactory.CreateMonsterCharacter(_monsterKey, _level, _score);

        if (monsterCharacter)
        {
            monsterCharacter.SummonCharacter(createPosition.ResetZCoord(), Vector3.left, csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY);
            csCharacterContainer.GetInstance().InsertCharacter(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_ENEMY, monsterCharacter);
        }
    }

    /// <summary>
    /// Copies _oriObject under the overlay, keeping its world position so the copy sits over the
    /// original. Then it adds the arrow and the sub-message and picks one of two click modes.
    /// </summary>
    public void ShowDuplicateObject(GameObject _oriObject, bool _enableDefaultAction = false, string _subMessage = "", bool _subMessagePosTop = true, EventListener _listener = null)
    {
        if (mCurrentObject != null)
            Destroy(mCurrentObject);

        mTutoBackground.gameObject.SetActive(true);

        mTutoBackground.transform.parent = mTutoBackground.transform.parent;
        // Moves the overlay to the last sibling so it draws above the rest of its parent's
        // children.
        mTutoBackground.transform.SetAsLastSibling();

        mCurrentObject = Instantiate(_oriObject, mTutoBackground.transform, true);

        // Finds the first active Button on the copy or its children; without one, the
        // overlay-click mode is used even if the default action was requested.
        Button tmpButton = mCurrentObject.GetComponentInChildren<Button>();

        if (tmpButton != null && _enableDefaultAction == true)
        {
            Button bgButton = mTutoBackground.GetComponent<Button>();
            bgButton.onClick.RemoveAllListeners();

            tmpButton.onClick.AddListener(() =>
            {
                if (_listener != null)
                {
                    HideTutoObject();

                    _listener();
                }
            });
        }

        else
        {
            // Includes inactive children, so nothing in the copy can catch a raycast and every
            // click reaches the overlay Button.
            Transform[] childList = mCurrentObject.GetComponentsInChildren<Transform>(true);

            foreach (Transform w in childList)
            {
                Image tmpBg = w.GetComponent<Image>();
                Text tmpText = w.GetComponent<Text>();

                if (tmpBg != null)
                    tmpBg.raycastTarget = false;

                if (tmpText != null)
                    tmpText.raycastTarget = false;
            }

            Button bgButton = mTutoBackground.GetComponent<Button>();
            bgButton.onClick.RemoveAllListeners();

            bgButton.onClick.AddListener(() =>
            {
                HideTutoObject();

                if (_listener != null)
                    _listener();
            });
        }

        GameObject cursorObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialArrow", "UI", null);
        cursorObject.transform.parent = mCurrentObject.transform;
        cursorObject.transform.localPosition = Vector3.zero;
        cursorObject.transform.localScale = Vector3.one;

        mTutoSubMessageText.text = _subMessage;
        // The sub-message box sits 220 units above or below the overlay's centre.
        mTutoSubMessageBaseImg.GetComponent<RectTransform>().localPosition = new Vector3(0, _subMessagePosTop ? 220.0f : -220.0f, 0);
        mTutoSubMessageBaseImg.gameObject.SetActive(true);
    }

    /// <summary>
    /// Unlike ShowDuplicateObject, it adds no click listeners; a tap on the copy reaches Listener
    /// through its csMyEventTrigger, so the caller must set mNextMethod first. SetActive makes the
    /// copy visible even if the source is inactive.
    /// </summary>
    public void ShowDuplicateTriggerObject(GameObject _oriObject, string _subMessage = "", bool _subMessagePosTop = true, EventListener _listener = null)
    {
        if (mCurrentObject != null)
            Destroy(mCurrentObject);

        mTutoBackground.gameObject.SetActive(true);

        mTutoBackground.transform.parent = mTutoBackground.transform.parent;
        mTutoBackground.transform.SetAsLastSibling();

        mCurrentObject = Instantiate(_oriObject, mTutoBackground.transform, true);
        mCurrentObject.SetActive(true);

        csMyEventTrigger eventTrigger = mCurrentObject.GetComponentInChildren<csMyEventTrigger>();

        // When no trigger exists in the hierarchy, one is added to the copy's root.
        if (eventTrigger == null)
            eventTrigger = mCurrentObject.AddComponent<csMyEventTrigger>();

        eventTrigger.mEventReceiver = this;

        GameObject cursorObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialArrow", "UI", null);
        cursorObject.transform.parent = mCurrentObject.transform;
        cursorObject.transform.localPosition = Vector3.zero;
        cursorObject.transform.localScale = Vector3.one;

        mTutoSubMessageText.text = _subMessage;
        mTutoSubMessageBaseImg.GetComponent<RectTransform>().localPosition = new Vector3(0, _subMessagePosTop ? 220.0f : -220.0f, 0);
        mTutoSubMessageBaseImg.gameObject.SetActive(true);
    }

    /// <summary>
    /// Undoes any Show call: it hides the overlay and sub-message, removes the overlay's click
    /// listeners, and destroys the copy at the end of the frame.
    /// </summary>
    public void HideTutoObject()
    {
        mTutoBackground.gameObject.SetActive(false);

        Button bgButton = mTutoBackground.GetComponent<Button>();

        if (bgButton)
            bgButton.onClick.RemoveAllListeners();

        mTutoSubMessageBaseImg.gameObject.SetActive(false);
        mTutoSubMessageText.text = string.Empty;

        if (mCurrentObject != null)
            Destroy(mCurrentObject);
    }

    /// <summary>
    /// Shows the overlay with an arrow at a world position; any overlay click hides the overlay and
    /// then calls _listener.
    /// </summary>
    public void SetCursorPosition(Vector3 _position, string _subMessage = "", bool _subMessagePosTop = true, EventListener _listener = null)
    {
        mTutoBackground.gameObject.SetActive(true);

        mTutoBackground.transform.parent = mTutoBackground.transform.parent;
        mTutoBackground.transform.SetAsLastSibling();

        // The arrow is created under the overlay so it draws above the dimmed screen.
        mCursorObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialArrow", "UI", mTutoBackground.gameObject);
        mCursorObject.transform.position = _position;
        mCursorObject.transform.localScale = Vector3.one;

        Button bgButton = mTutoBackground.GetComponent<Button>();
        bgButton.onClick.RemoveAllListeners();

        bgButton.onClick.AddListener(() =>
        {
            HideTutoObject();

            if (_listener != null)
                _listener();
        });

        mTutoSubMessageText.text = _subMessage;
        mTutoSubMessageBaseImg.GetComponent<RectTransform>().localPosition = new Vector3(0, _subMessagePosTop ? 220.0f : -220.0f, 0);
        mTutoSubMessageBaseImg.gameObject.SetActive(true);
    }

    public void HideCursor()
    {
        if (mCursorObject)
            Destroy(mCursorObject);
    }
}
