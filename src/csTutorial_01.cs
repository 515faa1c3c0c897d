/*
 * Drives a step-by-step tutorial over its own canvas. StartTutorial and the button actions forward
 * step tags with the value "Enter" to the inherited Listener, which this class does not override.
 * The GameObject fields group the buttons of each step. SkipTutorial instead marks the tutorial
 * done, grants starting heroes, registers a refresh timer entry and hides the canvas.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class csTutorial_01 : csEventReceiver {

    public void SkipTutorial()
    {
        // Writes the "Claer_Tutorial" flag as "Y" and makes Hero_031 the main hero before any
        // heroes are granted.
        csPlayerSecure.GetInstance().SetString("Claer_Tutorial", "Y");
        csPlayerSecure.GetInstance().SetString("MainHero", "Hero_031");
        
        // Acquires every hero from GetHeroList(false) whose current grade is "C", then acquires
        // Hero_031 separately.
        foreach(var heroKey in csHeroInfoManager.GetHeroList(false))
        {
            if (csHeroInfoManager.GetCurrentHeroGrade(heroKey) == "C")
            {
                csHeroInfoManager.AcquireHero(heroKey, true, 1, false, "Ui_Bg_MainBlur");
            }
        }
        csHeroInfoManager.AcquireHero("Hero_031", true, 1, false, "Ui_Bg_MainBlur");        
        
        csSolrofenTimeSyncManager.GetInstance().AddTimeTableItem("HeroContractRefresh", (Valvivel.BigInteger)1800);
        mCanvas.SetActive(false);
    }

    public void StartTutorial(string _tag, string _value)
    {
        // An empty tag means there is no step to show, so the canvas is hidden instead of calling
        // Listener.
        if (_tag == string.Empty)
        {
            mCanvas.SetActive(false);
            return;
        }
        Listener(_tag, _value);
    }

    // |	csTutorial_01 의 멤버 변수

    public GameObject mCanvas;
    /// <summary>
    /// Cover image whose raycastTarget ButtonAction_11_01 turns off.
    /// </summary>
    public Image      mCoverImage;
    /// <summary>
    /// Hidden by ButtonAction_04_00 and ButtonAction_11_01.
    /// </summary>
    public GameObject mGrid;
    
    // 첫
    public GameObject mButton_1_0;

    // 두
    public GameObject mButton_2_0;
    public GameObject mButton_2_1;
    public GameObject mButton_2_2;

    // 세
    public GameObject mButton_3_0;
    public GameObject mButton_3_1;
    public GameObject mButton_3_2;
    public GameObject mButton_3_3;

    // 네
    public GameObject mButton_4_0;
    public GameObject mButton_4_1;
    public GameObject mButton_4_2;

    // 다섯
    public GameObject mButton_5_0;
    public GameObject mButton_5_1;
    public GameObject mButton_5_2;

    // 여섯
    public GameObject mButton_6_0;
    public Text       mButtonText_6_0;
    
    public GameObject mButton_6_1;
    public Text       mButtonText_6_1;
    
    public GameObject mButton_6_2;

    // 일곱
    public GameObject mButton_7_0;
    public GameObject mButton_7_1;

    // 여덟
    public GameObject mButton_8_0;
    public GameObject mButton_8_1;
    
    // 아홉
    public GameObject mButton_9_0;
    public GameObject mButton_9_1;
    public GameObject mButton_9_2;

    // 열
    public GameObject mButton_10_0;
    public GameObject mButton_10_1;
    public GameObject mButton_10_2;
    public GameObject mButton_10_3;
    public GameObject mButton_10_4;

    // 열 하나
    public GameObject mButton_11_0;
    public GameObject mButton_11_1;
    public GameObject mButton_11_2;
    public GameObject mButton_11_3;
    public GameObject mButton_11_4;

    // 열 두
    public GameObject mButton_12_0;
    public GameObject mButton_12_1;
    
    // 열 세
    public GameObject mButton_13_0;
    public GameObject mButton_13_1;
    public GameObject mButton_13_2;
    
    void Tutorial_02_03()
    {
        Listener("Tutorial_02_04", "Enter");
    }
    
    void Tutorial_04_08()
    {
        // Unlike Tutorial_02_03, this re-sends the step tag matching its own name rather than the
        // next one.
        Listener("Tutorial_04_08", "Enter");
    }

    // | 버튼 액션 0
    public void ButtonAction_01_00()
    {
        Listener("Tutorial_02_00", "Enter");
    }
    
    // | 버튼 액션 1
    public void ButtonAction_02_00()
    {
        Listener("Tutorial_02_02", "Enter");
    }

    // | 버튼 액션 2
    public void ButtonAction_02_01()
    {
        Listener("Tutorial_02_06", "Enter");
    }
    
    // | 버튼 액션 3
    public void ButtonAction_03_00()
    {
        Listener("Tutorial_03_02", "Enter");
    }

    // | 버튼 액션 4
    public void ButtonAction_03_01()
    {
        Listener("Tutorial_03_05", "Enter");
    }

    // | 버튼 액션 5
    public void ButtonAction_03_02()
    {
        Listener("Tutorial_03_07", "Enter");
    }

    // | 버튼 액션 6
    public void ButtonAction_03_03()
    {
        Listener("Tutorial_03_09", "Enter");
    }

    // | 버튼 액션 7
    public void ButtonAction_04_00()
    {
        // The grid and this step's button are hidden before moving on, so they are not left over
        // the next step.
        mGrid.SetActive(false);
        mButton_4_0.SetActive(false);
        
        Listener("Tutorial_04_02", "Enter");
    }

    // | 버튼 액션 8
    public void ButtonAction_04_01()
    {
        Listener("Tutorial_04_07", "Enter");
    }

    // | 버튼 액션 9
    public void ButtonAction_04_02()
    {
        Listener("Tutorial_05_00", "Enter");
    }

    // | 버튼 액션 10
    public void ButtonAction_05_00()
    {
        Listener("Tutorial_05_04", "Enter");
    }

    // | 버튼 액션 11
    public void ButtonAction_05_01()
    {
        // Goes back to Tutorial_05_00, the same step ButtonAction_04_02 opens, so step five can be
        // repeated.
        Listener("Tutorial_05_00", "Enter");
    }

    // | 버튼 액션 12
    public void ButtonAction_05_02()
    {
        Listener("Tutorial_05_08", "Enter");
    }

    // | 버튼 액션 13
    public IEnumerator ButtonAction_06_00()
    {
        // The realtime wait keeps the one-second delay even when Time.timeScale is 0; as an
        // IEnumerator, this only runs when started as a coroutine.
        yield return new WaitForSecondsRealtime(1.0f);
        Listener("Tutorial_06_02", "Enter");

    }

    // | 버튼 액션 14
    public IEnumerator ButtonAction_06_01()
    {
        yield return new WaitForSecondsRealtime(1.0f);
        Listener("Tutorial_06_04", "Enter");
    }

    // | 버튼 액션 15
    public IEnumerator ButtonAction_06_02()
    {
        yield return new WaitForSecondsRealtime(1.0f);
        Listener("Tutorial_06_06", "Enter");
    }

    // | 버튼 액션 16
    public void ButtonAction_08_00()
    {
        // The step-eight buttons lead to Tutorial_07_14 and Tutorial_07_15.
        Listener("Tutorial_07_14", "Enter");
    }

    // | 버튼 액션 17
    public void ButtonAction_08_01()
    {
        Listener("Tutorial_07_15", "Enter");
    }

    // | 버튼 액션 18
    public void ButtonAction_09_00()
    {
        Listener("Tutorial_09_02", "Enter");
    }



    // | 버튼 액션 19
    public void ButtonAction_09_01()
    {
        Listener("Tutorial_09_06", "Enter");
    }

    // | 버튼 액션 20
    public void ButtonAction_09_02()
    {
        Listener("Tutorial_09_08", "Enter");
    }

    // | 버튼 액션 21
    public void ButtonAction_10_00()
    {
        Listener("Tutorial_10_02", "Enter");
    }

    // | 버튼 액션 22
    public void ButtonAction_10_01()
    {
        Listener("Tutorial_10_04", "Enter");
    }

    // | 버튼 액션 23
    public void ButtonAction_10_02()
    {
        // Jumps back to Tutorial_09_08, the same step ButtonAction_09_02 opens.
        Listener("Tutorial_09_08", "Enter");
    }

    // | 버튼 액션 24
    public void ButtonAction_11_00()
    {
        // 스토리 시작
        Listener("Tutorial_11_02", "Enter");
    }

    // | 버튼 액션 25
    public void ButtonAction_11_01()
    {
        // Performs one reinforcement of Hero_031 directly. It hides the grid and this button and
        // adds 1 to the "Hero_031_Reinforce" item. It then refreshes HP, attack and defence, first
        // from reinforcement and then from level.
        mGrid.SetActive(false);
        mButton_11_1.SetActive(false);

        csCashItemInfoManager.GetInstance().AddItemCount(string.Format("{0}_Reinforce", "Hero_031"), 1);
        csHeroInfoManager.RefreshReinforceValue("Hero_031", csHeroInfoManager.mKey_Hp);
        csHeroInfoManager.RefreshReinforceValue("Hero_031", csHeroInfoManager.mKey_AtkDamage);
        csHeroInfoManager.RefreshReinforceValue("Hero_031", csHeroInfoManager.mKey_Def);

        // RefreshValue is given the hero level minus one; level 5 passes 4.
        var tmpHeroLevel = csHeroInfoManager.GetHeroLevel("Hero_031").IntValue() - 1;
        csHeroInfoManager.RefreshValue("Hero_031", tmpHeroLevel, csHeroInfoManager.mKey_Hp);
        csHeroInfoManager.RefreshValue("Hero_031", tmpHeroLevel, csHeroInfoManager.mKey_AtkDamage);
        csHeroInfoManager.RefreshValue("Hero_031", tmpHeroLevel, csHeroInfoManager.mKey_Def);
        
        csMainGameController tmpMainGameController = csMainGameController.GetMainGameController();
        // Lets clicks pass through the cover image while the result popup is shown.
        mCoverImage.raycastTarget = false;

        // Requires the last entry of mObjectContainer to carry csPopupCharacterInfo. That popup's
        // reinforce panel and animator object are hidden, and the animator object is then handed
        // to the upgrade result popup.
        tmpMainGameController.mPopupController.mObjectContainer[tmpMainGameController.mPopupController.mObjectContainer.Count - 1].GetComponent<csPopupCharacterInfo>().mheroReinforceController.gameObject.SetActive(false);
        tmpMainGameController.mPopupController.mObjectContainer[tmpMainGameController.mPopupController.mObjectContainer.Count - 1].GetComponent<csPopupCharacterInfo>().mAnimator.gameObject.SetActive(false);
        tmpMainGameController.mPopupController.mObjectContainer[tmpMainGameController.mPopupController.mObjectContainer.Count - 1].GetComponent<csPopupCharacterInfo>().ShowHeroUpgradeResultPopup("Hero_031", "Reinforce"
                                                                                                                                                                            , true, tmpMainGameController.mPopupController.mObjectContainer[tmpMainGameController.mPopupController.mObjectContainer.Count - 1].GetComponent<csPopupCharacterInfo>().mAnimator.gameObject);
    }

    // | 버튼 액션 26
    public void ButtonAction_11_02()
    {
        Listener("Tutorial_11_07", "Enter");
    }

    // | 버튼 액션 27
    public void ButtonAction_11_03()
    {
        // Swaps to the next button and selects the first inventory slot of the topmost
        // character-info popup by turning its toggle on.
        mButton_11_3.SetActive(false);
        mButton_11_4.SetActive(true);
        csMainGameController.GetMainGameController().mPopupController.mObjectContainer[csMainGameController.GetMainGameController().mPopupController.mObjectContainer.Count - 1].GetComponent<csPopupCharacterInfo>().mHeroItemInventoryController.GetItemSlotList()[0].mToggle.isOn = true;
    }

    // | 버튼 액션 28
    public void ButtonAction_11_04()
    {
        // The step is advanced before equipping, so Listener runs before ButtonActionEquip.
        Listener("Tutorial_11_09", "Enter");
        csMainGameController.GetMainGameController().mPopupController.mObjectContainer[csMainGameController.GetMainGameController().mPopupController.mObjectContainer.Count - 1].GetComponent<csPopupCharacterInfo>().mHeroItemInventoryController.ButtonActionEquip();
    }

    // | 버튼 액션 29
    public void ButtonAction_12_00()
    {
        // Opens the lab field first, so step Tutorial_12_02 starts with that screen already
        // entered.
        csMainGameController.GetMainGameController().ButtonActionLabField_Enter();
        Listener("Tutorial_12_02", "Enter");
    }

    // | 버튼 액션 30
    public void ButtonAction_12_01()
    {
        Listener("Tutorial_12_06", "Enter");
    }

    // | 버튼 액션 31
    public void ButtonAction_13_00()
    {
        Listener("Tutorial_13_03", "Enter");
    }

    // | 버튼 액션 32
    IEnumerator ButtonAction_13_01()
    {
        // Waits 1.5 seconds of real time, longer than the one-second waits of step six, before
        // advancing.
        yield return new WaitForSecondsRealtime(1.5f);
        Listener("Tutorial_13_04", "Enter");
        
    }

    // | 버튼 액션 33
    IEnumerator ButtonAction_13_02()
    {
        // Same 1.5-second realtime wait, then moves on to Tutorial_13_07.
        yield return new WaitForSecondsRealtime(1.5f);
        Listener("Tutorial_13_07", "Enter");
        
    }
}
