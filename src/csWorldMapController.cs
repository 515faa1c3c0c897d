/*
 * The world map scene controller. Init marks the grass field and its ranking dungeon as open, then
 * refreshes the three exam dungeons' remaining-try text and lock covers. Each exam dungeon unlocks
 * when sub-dungeon N of the last row (Count - 1) of a given stage table is stored as "Y". The exam
 * buttons repeat that check to open the popup or show a toast. SetState drives the animator's
 * enter and leave triggers, with mState holding the current field, and backing out with no field
 * selected leaves for the main scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
using Valvivel;

public class csWorldMapController : csGameControllerBase {
    public delegate void EventDelegator(int _time);
    public EventDelegator mFlowTimeDelegator;
    /// <summary>
    /// Set in SetInstance and returned by GetWorldMapController.
    /// </summary>
    public static csWorldMapController _instance;

    /// <summary>
    /// STAGETYPE_END stands for no field being selected.
    /// </summary>
    csStageController.STAGETYPE mState = csStageController.STAGETYPE.STAGETYPE_END;

    public List<csWorldMapFieldItem> mFieldButtonItemList = new List<csWorldMapFieldItem>();

    public List<csPopupWorldMap_FieldItem> mFieldItemList = new List<csPopupWorldMap_FieldItem>();
    public Dictionary<csStageController.STAGETYPE, csPopupWorldMap_FieldItem> mFieldItemContainer = new Dictionary<csStageController.STAGETYPE, csPopupWorldMap_FieldItem>();

    public Text mExamRestCountText_Another;
    public Text mExamRestCountText_Book;
    public Text mExamRestCountText_Mimic;

    public csTutorial_01 mTutorialController;

    public GameObject mLockBase_Book;
    public GameObject mLockBase_Mimic;
    public GameObject mLockBase_Another;

    public Animator mAnimator;

    public static csWorldMapController GetWorldMapController() {
        return _instance;
    }

    protected override void Init() {
        base.Init();

        // Flags are stored as the string "Y".
        csPlayerSecure.GetInstance().SetString(string.Format("IsOpenFiled_{0}", csStageController.STAGETYPE.STAGETYPE_GRASS.ToString()), "Y");

        csPlayerSecure.GetInstance().SetString(string.Format("IsOpenRankingDungeon_{0}", csStageController.STAGETYPE.STAGETYPE_GRASS.ToString()), "Y");

        RefreshExamDungeonText();
        RefreshExamDungeonButtonState();
    }

    public void RefreshExamDungeonButtonState() {

        //책 던전
        Dictionary<string, Dictionary<string, string>> table1 = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information1);
        // Example: a table with 20 rows checks the key "IsClearSubDungeon_19_1".
        if(csPlayerSecure.GetInstance().GetString(string.Format("IsClearSubDungeon_{0}_{1}", table1.Count - 1, 1)) == "Y") {
            mLockBase_Book.SetActive(false);
        }
        else {
            mLockBase_Book.SetActive(true);
        }

        //모방 던전
        Dictionary<string, Dictionary<string, string>> table2 = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information3);
        if(csPlayerSecure.GetInstance().GetString(string.Format("IsClearSubDungeon_{0}_{1}", table2.Count - 1, 5)) == "Y") {
            mLockBase_Mimic.SetActive(false);
        }
        else {
            mLockBase_Mimic.SetActive(true);
        }

        //판타지 던전
        Dictionary<string, Dictionary<string, string>> table3 = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information1);
        if(csPlayerSecure.GetInstance().GetString(string.Format("IsClearSubDungeon_{0}_{1}", table3.Count - 1, 10)) == "Y") {
            mLockBase_Another.SetActive(false);
        }
        else {
            mLockBase_Another.SetActive(true);
        }
    }

    /// <summary>
    /// An empty type refreshes all three texts, a known type refreshes only its own, and any other
    /// type changes nothing.
    /// </summary>
    public void RefreshExamDungeonText(string _type = "") {
        switch(_type) {
            case "":
                {
                    BigInteger useCount = csCashItemInfoManager.GetInstance().GetItemCount("Current_Stage_TryCount_Another");
                    // Remaining tries are 1 minus tries used. For example, 1 used shows "0 / 1",
                    // and counts above 1 show a negative number.
                    mExamRestCountText_Another.text = string.Format("{0} / 1", ((BigInteger)1 - useCount).ToString());

                    useCount = csCashItemInfoManager.GetInstance().GetItemCount("Current_Stage_TryCount_Book");
                    mExamRestCountText_Book.text = string.Format("{0} / 1", ((BigInteger)1 - useCount).ToString());

                    useCount = csCashItemInfoManager.GetInstance().GetItemCount("Current_Stage_TryCount_Mimic");
                    mExamRestCountText_Mimic.text = string.Format("{0} / 1", ((BigInteger)1 - useCount).ToString());
                }
                break;

            case "Another":
                {
                    BigInteger useCount = csCashItemInfoManager.GetInstance().GetItemCount("Current_Stage_TryCount_" + _type);
                    mExamRestCountText_Another.text = string.Format("{0} / 1", ((BigInteger)1 - useCount).ToString());
                }
              
                break;

            case "Book":
                {
                    BigInteger useCount = csCashItemInfoManager.GetInstance().GetItemCount("Current_Stage_TryCount_" + _type);
                    mExamRestCountText_Book.text = string.Format("{0} / 1", ((BigInteger)1 - useCount).ToString());
                }
                break;

            case "Mimic":
                {
                    BigInteger useCount = csCashItemInfoManager.GetInstance().GetItemCount("Current_Stage_TryCount_" + _type);
                    mExamRestCountText_Mimic.text = string.Format("{0} / 1", ((BigInteger)1 - useCount).ToString());
                }
                break;
        }
    }

    protected override void SetInstance() {
        base.SetInstance();
        _instance = this;
    }

    void Start() {
        mAnimator.SetTrigger("Enter");

        bool isNextAble = true;
        for(int i = 0; i < mFieldButtonItemList.Count; i++) {
            // Each field button receives its index and the previous button's result. It returns
            // the value for the next button, so list order sets the unlock chain.
            isNextAble = mFieldButtonItemList[i].RefreshUI(i, isNextAble);
        }

        RefreshClearTicketText();

        AudioController.PlayAmbienceSound("BGM_Worldmap", SingletonMonoBehaviour<AudioController>.Instance.transform);
    }

    public csStageController.STAGETYPE GetState() {
        return mState;
    }

    public Text mClearTicketText;

    public void RefreshClearTicketText() {
        // The ticket count is shown as "x <count>".
        mClearTicketText.text = string.Format("x {0}", csCashItemInfoManager.GetInstance().GetItemCount("SubDungeonClearTicket"));
    }

    public void ButtonActionRankingMode() {
        mPopupController.ShowPopupRankingWaitingRoom();
    }

    public void SetState(csStageController.STAGETYPE _stageType) {
        switch(_stageType) {
            case csStageController.STAGETYPE.STAGETYPE_GRASS:
                mAnimator.SetTrigger("EnterGrass");
                break;

            case csStageController.STAGETYPE.STAGETYPE_DESERT:
                mAnimator.SetTrigger("EnterDesert");
                break;

            case csStageController.STAGETYPE.STAGETYPE_SNOWY:
                mAnimator.SetTrigger("EnterSnowy");
                break;

            case csStageController.STAGETYPE.STAGETYPE_LAVA:
                mAnimator.SetTrigger("EnterLava");
                break;

            case csStageController.STAGETYPE.STAGETYPE_FANTASY:
                mAnimator.SetTrigger("EnterFantasy");
                break;

            // Leaving plays the current field's leave trigger, or the generic Leave when no field
            // is selected. This works because mState is updated only after the switch.
            case csStageController.STAGETYPE.STAGETYPE_END:

                switch(mState) {
                    case csStageController.STAGETYPE.STAGETYPE_GRASS:
                        mAnimator.SetTrigger("LeaveGrass");
                        break;

                    case csStageController.STAGETYPE.STAGETYPE_DESERT:
                        mAnimator.SetTrigger("LeaveDesert");
                        break;

                    case csStageController.STAGETYPE.STAGETYPE_SNOWY:
                        mAnimator.SetTrigger("LeaveSnowy");
                        break;

                    case csStageController.STAGETYPE.STAGETYPE_LAVA:
                        mAnimator.SetTrigger("LeaveLava");
                        break;

                    case csStageController.STAGETYPE.STAGETYPE_FANTASY:
                        mAnimator.SetTrigger("LeaveFantasy");
                        break;

                    case csStageController.STAGETYPE.STAGETYPE_END:
                        mAnimator.SetTrigger("Leave");
                        break;
                }
                break;
        }
        mState = _stageType;
    }

    bool mIsRankingProgress = false;
    float mRestTime = 0;

    public bool IsRankingProgress() {
        return mIsRankingProgress;
    }

    public float GetRestTime() {
        return mRestTime;
    }

    public void ButtonActionBack() {
        // From the plain map, Back leaves the scene after 1.5 seconds. From a field, it only
        // returns to the map.
        if(mState == csStageController.STAGETYPE.STAGETYPE_END) {
            mAnimator.SetTrigger("Leave");

            Invoke("InvokeMoveScene", 1.5f);
        }
        SetState(csStageController.STAGETYPE.STAGETYPE_END);
    }

    void InvokeMoveScene() {
        MoveScene("SceneMain");
    }

    public void GoToPlayGameScene(csStageController.STAGETYPE _fieldType) {
        // The chosen field is stored by name before the play scene loads.
        csPlayerSecure.GetInstance().SetString("CurrentField", _fieldType.ToString());
        MoveScene("ScenePlayGame");
    }

    public void TestAddScroe() {
    }

    public csCharacterMessage mCharacterMessage;

    public void ButtonActionExam_Another() {
        Dictionary<string, Dictionary<string, string>> table = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information1);
        // Uses the same unlock check as the Another lock cover in RefreshExamDungeonButtonState.
        if(csPlayerSecure.GetInstance().GetString(string.Format("IsClearSubDungeon_{0}_{1}", table.Count - 1, 10)) == "Y") {
            mPopupController.ShowPopupDungeonExam("Another");
        }
        else {
            mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_2194"), 1.5f);
        }
    }

    public void ButtonActionExam_Book() {

        Dictionary<string, Dictionary<string, string>> table = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information1);
        if(csPlayerSecure.GetInstance().GetString(string.Format("IsClearSubDungeon_{0}_{1}", table.Count - 1, 1)) == "Y") {
            mPopupController.ShowPopupDungeonExam("Book");
        }
        else {
            mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_2177"), 1.5f);
        }
    }

    public void ButtonActionExam_Mimic() {
        Dictionary<string, Dictionary<string, string>> table = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information3);
        if(csPlayerSecure.GetInstance().GetString(string.Format("IsClearSubDungeon_{0}_{1}", table.Count - 1, 5)) == "Y") {
            mPopupController.ShowPopupDungeonExam("Mimic");
        }
        else {
            mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_2193"), 1.5f);
        }
    }

    public void ButtonActionUnembodiment() {
        mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_2145"), 1.5f);
    }

    public void ButtonActionTest() {
        // Resets the try and charge counts of all three exam dungeons to zero, then refreshes
        // their text.
        csCashItemInfoManager.GetInstance().SetItemCount("Current_Stage_TryCount_Another", 0);
        csCashItemInfoManager.GetInstance().SetItemCount("Current_Stage_ChargeCount_Another", 0);

        csCashItemInfoManager.GetInstance().SetItemCount("Current_Stage_TryCount_Mimic", 0);
        csCashItemInfoManager.GetInstance().SetItemCount("Current_Stage_ChargeCount_Mimic", 0);

        csCashItemInfoManager.GetInstance().SetItemCount("Current_Stage_TryCount_Book", 0);
        csCashItemInfoManager.GetInstance().SetItemCount("Current_Stage_ChargeCount_Book", 0);


        RefreshExamDungeonText();
    }
}
