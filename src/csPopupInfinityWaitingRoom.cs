/*
 * Shows the waiting screen for an infinity run on one stage type. ShowPopup stores the stage type.
 * RefreshUIState then reads that type's saved clear count, shows the next wave number, swaps the
 * field and box sprites for the type, and rebuilds the hero preview. Starting a run first checks
 * that the "Infinity" team is not empty and that the box still has room; a full box goes through a
 * confirmation popup whose answer comes back through Listener. The reset panel spends 50 gems to
 * zero the saved clear count. mStageType is the shared state: every item key is formatted from it,
 * so ShowPopup must set it before any refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Valvivel;

public class csPopupInfinityWaitingRoom : csPopup
{
    public GameObject mButton_Left = null;
    public GameObject mButton_Right = null;

    public GameObject mPopupBase = null;
    public GameObject mResetPopupBase = null;

    public Image mFieldIconImage = null;
    public Image mFieldBgImage = null;

    public Text mResetPriceText = null;
    public Text mResetTimeText = null;

    public Text mCurrentWaveText = null;
    public Text mPreWaveText = null;
    public Text mNextWaveText = null;

    public Image mBoxImage_Top = null;
    public Image mBoxImage_Bottom = null;

    public Text mCrownGuageBarText = null;
    public Slider mGuageBarSlider = null;

    public List<csPopupWorldMap_RankingWaitingRoomItem> mItemList = new List<csPopupWorldMap_RankingWaitingRoomItem>();
    public List<Toggle> mToggleList = new List<Toggle>();

    public GameObject mHeroBase = null;
    private csCharacterRenderer mCharacterRenderer = null;

    /// <summary>
    /// STAGETYPE_END marks that no stage type has been given yet; OnEnable tests for it.
    /// </summary>
    private csStageController.STAGETYPE mStageType = csStageController.STAGETYPE.STAGETYPE_END;

    public void ShowPopup(csPopupController _popupController, csStageController.STAGETYPE _stageType)
    {
        base.ShowPopup(_popupController, null, string.Empty);
        // Activating the object runs OnEnable at once, before the next line stores the new stage
        // type, so OnEnable still sees the previous type, or STAGETYPE_END on the first show.
        this.gameObject.SetActive(true);

        this.mStageType = _stageType;

        // The enum name is formatted into the item keys, so STAGETYPE_GRASS reads
        // "InfinityClearStage_STAGETYPE_GRASS".
        this.RefreshUIState();
    }

    void OnEnable()
    {
        this.RefreshSelectTeamUI();

        // While no stage type is set this returns early; no code follows the check.
        if (this.mStageType == csStageController.STAGETYPE.STAGETYPE_END)
        {
            return;
        }
    }

    /// <summary>
    /// Zeroes the saved clear count (only outside a running game, see ResetStageWave) and then
    /// redraws the screen from the new count.
    /// </summary>
    private void CompleteMhetod()
    {
        this.ResetStageWave();
        this.RefreshUIState();
    }

    private void FlowMethod()
    {
        // Gets the seconds left until this stage type's reset, under the key "InfinityResetTime_"
        // plus the enum name.
        int resetTime = csSolrofenTimeSyncManager.GetInstance().GetRestTime(string.Format("InfinityResetTime_{0}", this.mStageType));

        // Splits the seconds into clock parts. For 7384 s: hour 2, remainder 184 gives min 3 and
        // sec 4. Hours are not wrapped at 24.
        int hour = resetTime / 3600;
        int min = (resetTime % 3600) / 60;
        int sec = (resetTime % 3600) % 60;

        this.mResetTimeText.text = string.Format(LO.String("Key_1137"), hour, min, sec);
    }

    private void RefreshSelectTeamUI()
    {
        // Fetches the "Infinity" team keys and passes the list by ref to SortHeroList with 4; the
        // sorted list is not used further here.
        List<string> teamHeroList = csHeroInfoManager.GetTeamHeroKeyList("Infinity");

        csStaticValue.SortHeroList(ref teamHeroList, 4);
    }

    public void RefreshUIState()
    {
        // The saved count is the number of cleared stages, so the wave shown is one past it: with
        // 0 cleared, the text reads 1.
        int nowStage = csCashItemInfoManager.GetInstance().GetItemCount(string.Format("InfinityClearStage_{0}", this.mStageType)).IntValue();

        this.mCurrentWaveText.text = (nowStage + 1).ToString();

        // A stage type outside these five cases keeps whatever field and box sprites were set
        // before.
        switch (this.mStageType)
        {
            case csStageController.STAGETYPE.STAGETYPE_GRASS:
                this.mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Worldmap");
                this.mFieldBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Bg_Worldmap");

                this.mBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_G_1");
                this.mBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_G_2");

                break;
            case csStageController.STAGETYPE.STAGETYPE_DESERT:
                this.mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Worldmap2");
                this.mFieldBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Bg_Worldmap01");

                this.mBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_D_1");
                this.mBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_D_2");

                break;
            case csStageController.STAGETYPE.STAGETYPE_SNOWY:
                this.mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Worldmap4");
                this.mFieldBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Bg_Worldmap03");

                this.mBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_H_1");
                this.mBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_H_2");

                break;
            case csStageController.STAGETYPE.STAGETYPE_LAVA:
                this.mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Worldmap6");
                this.mFieldBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Bg_Worldmap04");

                this.mBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_F_1");
                this.mBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_F_2");

                break;
            case csStageController.STAGETYPE.STAGETYPE_FANTASY:
                this.mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Worldmap5");
                this.mFieldBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Bg_Worldmap02");

                this.mBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_E_1");
                this.mBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_E_2");

                break;
        }

        // The hero preview is rebuilt on every refresh, not only on the first show.
        this.SetHeroRenderer();
    }

    private void SetHeroRenderer()
    {
        // The preview hero key comes from "PostCharacter". An empty value falls back to Hero_031.
        string express = csPlayerSecure.GetInstance().GetString("PostCharacter");
        if (express == string.Empty)
        {
            express = "Hero_031";
        }

        // Destroys the previous preview before loading a new one, so repeated refreshes don't
        // stack models under mHeroBase.
        if (this.mCharacterRenderer)
        {
            GameObject.Destroy(this.mCharacterRenderer.gameObject);
        }

        // The prefab name is the key plus "_UI", taken from the "Hero_UI" bundle; for example
        // Hero_031 loads "Hero_031_UI".
        GameObject loadedGameObject = csSolrofenAssetManager.CreateGameObjectForLoadedPrefab("Hero_UI", express + "_UI", this.mHeroBase);

        if (loadedGameObject)
        {
            // Resets the local position and scale so the model sits at mHeroBase's origin at unit
            // size.
            loadedGameObject.transform.localPosition = Vector3.zero;
            loadedGameObject.transform.localScale    = Vector3.one;

            this.mCharacterRenderer = loadedGameObject.GetComponent<csCharacterRenderer>();
        }

        // The Idle trigger is sent only when a csCharacterRenderer component was found.
        if (this.mCharacterRenderer)
        {
            this.mCharacterRenderer.SetTrigger("Idle", 1f);
        }
    }

    private void ResetStageWave()
    {
        // The clear count is zeroed only when there is no play-game controller instance; otherwise
        // the count stays as it is.
        if (!csPlayGameController.GetInstance())
        {
            csCashItemInfoManager.GetInstance().SetItemCount(string.Format("InfinityClearStage_{0}", this.mStageType), 0);
        }
    }

    public void ButtonActionStartInfiniteMode()
    {
        // An empty "Infinity" team shows toast Key_0183 for 1.5 s and does not start a run.
        if (csHeroInfoManager.GetTeamHeroKeyList("Infinity").Count <= 0)
        {
            this.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0183"), 1.5f);
            return;
        }

        foreach (string tmpStr in csHeroInfoManager.GetTeamHeroKeyList("Infinity"))
        {
            // The check does not use tmpStr, so every pass gives the same answer. When the box pid
            // count has reached the slot count, the first pass opens the confirmation tagged
            // "IsContinue" and returns before the mode is set.
            if (csBoxController.GetInstance().GetBoxPidList().Count >= csBoxController.GetInstance().GetBoxSlotCount())
            {
                this.mPopupController.ShowPopupWorldMapCheckMessagePopup(this, "IsContinue", true);
                return;
            }
        }

        // Writes the play mode before handing the stage type to the world map controller for the
        // scene change.
        csPlayerSecure.GetInstance().SetString("PlayGameMode", "Infinity");
        csWorldMapController.GetWorldMapController().GoToPlayGameScene(this.mStageType);
    }

    public override void Listener(string _tag, string _value)
    {
        base.Listener(_tag, _value);

        // Answers "true" and "next" follow the same path and re-check the team exactly as the
        // start button does. Any other answer leaves the popup as it is.
        if (_tag == "IsContinue")
        {
            if (_value == "true")
            {
                if (csHeroInfoManager.GetTeamHeroKeyList("Infinity").Count <= 0)
                {
                    this.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0183"), 1.5f);
                    return;
                }

                csPlayerSecure.GetInstance().SetString("PlayGameMode", "Infinity");
                csWorldMapController.GetWorldMapController().GoToPlayGameScene(this.mStageType);
            }
            else if (_value == "next")
            {
                if (csHeroInfoManager.GetTeamHeroKeyList("Infinity").Count <= 0)
                {
                    this.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0183"), 1.5f);
                    return;
                }

                csPlayerSecure.GetInstance().SetString("PlayGameMode", "Infinity");
                csWorldMapController.GetWorldMapController().GoToPlayGameScene(this.mStageType);
            }
        }
    }

    /// <summary>
    /// Both arrow buttons only re-run RefreshSelectTeamUI; no page or index is stored here.
    /// </summary>
    public void ButtonActionLeft()
    {
        this.RefreshSelectTeamUI();
    }

    public void ButtonActionRight()
    {
        this.RefreshSelectTeamUI();
    }

    public void ButtonActionShowTeamPopup()
    {
        this.mPopupController.ShowPopupTeam(null, string.Empty);
    }

    public void ButtonActionShowResetPopup()
    {
        // Hides the main panel while the reset confirmation is open. Ok and Cancel both restore
        // it.
        this.mPopupBase.SetActive(false);
        this.mResetPopupBase.SetActive(true);
    }

    public void ButtonActionReset_Ok()
    {
        // The main panel comes back before the gem check, so the confirmation closes whether the
        // reset succeeds or not.
        this.mPopupBase.SetActive(true);
        this.mResetPopupBase.SetActive(false);

        // The cost is 50 gems. With 49 the player only sees toast Key_0105; with 50 or more the
        // gems are taken first, then the wave resets and the screen redraws.
        if (csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem) >= 50)
        {
            csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, 50);
            this.ResetStageWave();
            this.RefreshUIState();
        }
        else
        {
            this.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0105"), 1.5f);
        }
    }

    public void ButtonActionReset_Cancel()
    {
        this.mPopupBase.SetActive(true);
        this.mResetPopupBase.SetActive(false);
    }
}
