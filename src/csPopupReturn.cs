/*
 * Pauses play while a return prompt is open and, on confirm, ends or leaves the current run
 * according to the stage controller's game mode string. Enabling the popup stops time and blocks
 * hero summon and move input. Disabling it restores both only when the popup controller holds no
 * other open objects. ShowPopup picks the localized title and body text, and ButtonActionReturn
 * carries out the exit.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPopupReturn : csPopup
{
    public Text mTitleText;
    public Text mDescText;

    void OnEnable()
    {
        csTimeManager.StopTime();
        csPlayGameController.GetInstance().mTouchController.SetHeroSummonState(false);
        csPlayGameController.GetInstance().mTouchController.SetHeroMoveState(false);
    }

    void OnDisable()
    {
        // Resumes only when no other popup is still open, so closing this one over another paused
        // popup leaves the game stopped. The game instance is null-checked before its input is
        // touched.
        if (mPopupController && mPopupController.mObjectContainer.Count <= 0)
        {
            csTimeManager.ContinueTime();
            csPlayGameController game = csPlayGameController.GetInstance();
            if (game)
            {
                game.mTouchController.SetHeroSummonState(true);
                game.mTouchController.SetHeroMoveState(true);
            }
        }
    }

    public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);

        // SubDungeon gets its own pair of localized texts; every other mode shares the second
        // pair.
        if (csPlayGameController.GetInstance().mStageController.GetGameMode() == "SubDungeon")
        {
            mTitleText.text = LO.String("Key_1579");
            mDescText.text = LO.String("Key_1580");
        }
        else
        {
            mTitleText.text = LO.String("Key_1138");
            mDescText.text = LO.String("Key_1125");
        }
    }


    public void ButtonActionReturn()
    {
        switch (csPlayGameController.GetInstance().mStageController.GetGameMode())
        {
            // Infinity reports game over before returning to the main scene. Ranking only reports
            // game over and does not change scene here.
            case "Infinity":
                {
                    csPlayGameController.GetInstance().mStageController.NoticeGameOver();
                    csPlayGameController.GetInstance().MoveScene("SceneMain");
                    break;
                }

            case "SubDungeon":
                {
                    csPlayGameController.GetInstance().MoveScene("SceneWorldMap");
                    break;
                }

            case "Ranking":
                {
                    csPlayGameController.GetInstance().mStageController.NoticeGameOver();
                    break;
                }

            case "Test":
                {
                    csPlayGameController.GetInstance().MoveScene("SceneMain");
                    break;
                }

            // Any other mode leaves for the world map only when its name is a key in the exam
            // information table; otherwise the button does nothing.
            default:
                {
                    if (csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Exam_Information, csPlayGameController.GetInstance().mStageController.GetGameMode()) != null)
                    {
                        csPlayGameController.GetInstance().MoveScene("SceneWorldMap");
                    }
                    break;
                }
        }
    }

    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();
        CloseObject();
    }
}
