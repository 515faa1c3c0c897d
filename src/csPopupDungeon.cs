/*
 * Offers entry to the siege, world map, league and buff screens. Entry to the world map and league
 * is gated by the best wave on the grass stage, read from csCashItemInfoManager under the key
 * "BestWave_STAGETYPE_GRASS", built from the enum name. RefreshUI runs on each ShowPopup and
 * switches the league button and icon sprites with that gate. The button handlers check the gate
 * again when pressed. A buff cover object is toggled on enable from whether the time sync manager
 * holds a destination time for Buff_IngameReward.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPopupDungeon : csPopup
{
    public Text mWorldDisableText;
    public Button mWorldButton;
    public GameObject mWorldDisableObject;

    public Text mLeagueDisableText;
    public Button mLeagueButton;
    public GameObject mLeagueDisableObject;
    public Image mLeagueIconImage;

    public GameObject mBuffIconCoverBase;


    [Header("튜토리얼 오브젝트")]
    public GameObject mTutorialObject1;
    public GameObject mTutorialObject2;
    public GameObject mTutorialObject3;

    void OnEnable()
    {
        // When Buff_IngameReward has a destination time, OnBuffIconCover is registered under that
        // key and the cover is hidden; without one the cover is shown. This runs on every enable,
        // not only on ShowPopup.
        if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("Buff_IngameReward"))
        {
            csSolrofenTimeSyncManager.GetInstance().AddTimeTableDelegator("Buff_IngameReward", OnBuffIconCover);
            mBuffIconCoverBase.SetActive(false);
        }
        else
        {
            mBuffIconCoverBase.SetActive(true);
        }
    }


    public void OnBuffIconCover()
    {
        mBuffIconCoverBase.SetActive(false);
    }


    public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);
        RefreshUI();
    }

    void RefreshUI()
    {
        // The world button is left enabled; its 15-wave gate is checked only when it is pressed.
        mWorldButton.interactable = true;
        mWorldDisableObject.SetActive(false);

        // League unlocks at a best grass wave of 30 or more. The same test swaps the button and
        // icon sprites between their normal and disable forms.
        if (csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_GRASS).IntValue() >= 30)
        {
            mLeagueDisableObject.SetActive(false);
            mLeagueButton.image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Button_01");
            mLeagueIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_icon_challenge");
        }
        else
        {
            mLeagueDisableObject.SetActive(true);
            mLeagueButton.image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Button_06");
            mLeagueIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_icon_challengeDisable");

        }
    }


    //-------------------------------------------------------------------------------//
    // 버튼 기능
    //-------------------------------------------------------------------------------//


    public void ButtonActionSiege()
    {
        mPopupController.ShowPopupSiege();
    }



    public void ButtonActionWorld()
    {
        // Below 15 waves the press does nothing and shows no message.
        if (csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_GRASS) >= 15)
        {
            csMainGameController.GetMainGameController().MoveScene("SceneWorldMap");
        }
    }

    public void ButtonActionLeague()
    {
        if (csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_GRASS) >= 30)
        {
            mPopupController.ShowPopupRankingWaitingRoom();
        }
        else
        {
            // Below 30 waves the league press shows the Key_0029 toast, with 1.5f passed as its
            // second argument.
            mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0029"), 1.5f);
        }

    }

    public void ButtonActionBuff()
    {
        mPopupController.ShowPopupBuff("Buff_IngameReward");
    }

    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();

        CloseObject();
    }
};
