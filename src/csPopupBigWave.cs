/*
 * Announces a big wave. An intro animation plays first, then a choice panel with an eight-second
 * countdown lets the player accept or skip the wave. While enabled, the game clock is stopped and
 * hero summon and move input is off; on disable these are restored only when no other popup is
 * open. The "End" listener tag switches panels, may start a tutorial step, and in auto-reward mode
 * answers at once from the stored "IsTryBigWave" flag. Accepting starts the next stage with the
 * wave hurdle; skipping or escaping starts it with 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupBigWave : csPopup
{
    public GameObject mDirectionBase = null;
    public GameObject mPopupBase = null;
    public GameObject mAccecpButtonBase = null;

    public Text mRestTimeText = null;
    public Slider mRestTimeSlider = null;

    /// <summary>
    /// Seconds left to choose. ShowPopup resets it to 8, and it counts down in unscaled time only
    /// once the animation is over.
    /// </summary>
    private float mRestTime = 0f;

    /// <summary>
    /// Stays false until the "End" tag arrives, which blocks escape and the countdown during the
    /// intro.
    /// </summary>
    private bool mIsAnimationOver = false;

    private int mWaveHurdle = 0;

    public csPopupBigWave()
    { 

    }

    private void OnEnable()
    {
        csTimeManager.StopTime();

        csPlayGameController.GetInstance().mTouchController.SetHeroSummonState(false);
        csPlayGameController.GetInstance().mTouchController.SetHeroMoveState(false);
    }

    private void OnDisable()
    {
        // Resumes time and input only if the controller's open-popup container is empty, so a
        // popup still on screen keeps the game paused.
        if (mPopupController != null && mPopupController.mObjectContainer.Count <= 0)
        {
            csTimeManager.ContinueTime();

            csPlayGameController playGameController = csPlayGameController.GetInstance();
            if (playGameController)
            {
                playGameController.mTouchController.SetHeroSummonState(true);
                playGameController.mTouchController.SetHeroMoveState(true);
            }
        }
    }

    public void ShowPopup(csPopupController _popupController, int _waveHurdle, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);

        this.mDirectionBase.SetActive(true);
        this.mPopupBase.SetActive(false);

        this.mRestTime = 8f;

        this.mIsAnimationOver = false;

        this.mWaveHurdle = _waveHurdle;

        AudioController.Play("Basic_BigWave");
    }

    public override void Listener(string _tag = "", Dictionary<string, string> _info = null)
    {
        base.Listener(_tag, _info);

        if (_tag == "End")
        {
            this.mDirectionBase.SetActive(false);
            this.mPopupBase.SetActive(true);

            this.mIsAnimationOver = true;

            if (csPlayerSecure.GetInstance().GetString("IsFirstGameOver") != "Y")
            {
                csPlayGameController.GetInstance().GetComponent<csTutorialController_PlayGame>().mTempButtonBase = this.mAccecpButtonBase;
                csPlayGameController.GetInstance().GetComponent<csTutorialController_PlayGame>().SiegeTutorial_02_00();
            }

            if (csPlayGameController.GetInstance().GetIsAutoSelectRewardMode())
            {
                if (csPlayerSecure.GetInstance().GetString("IsTryBigWave") == "Y")
                {
                    this.ButtonActionOK();
                }
                else
                {
                    this.ButtonActionClose();
                }
            }
        }
    }

    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();

        if (this.mIsAnimationOver)
        {
            csPlayGameController.GetInstance().mStageController.StartNextStage(0);
            this.CloseObject();
        }
    }

    public void ButtonActionOK()
    {
        csPlayGameController.GetInstance().mStageController.StartNextStage(this.mWaveHurdle);
        this.CloseObject();
    }

    public void ButtonActionClose()
    {
        csPlayGameController.GetInstance().mStageController.StartNextStage(0);
        this.CloseObject();
    }

    protected override void CustomUpdate()
    {
        base.CustomUpdate();

        if (this.mIsAnimationOver == false)
        {
            return;
        }

        this.mRestTime -= csTimeManager.unscaledDeltaTime;
        // At zero the popup closes itself only when "IsFirstGameOver" is "Y". Otherwise the timer
        // stays at 0 and waits for a button.
        if(this.mRestTime <= 0f)
        {
            this.mRestTime = 0f;

            if (csPlayerSecure.GetInstance().GetString("IsFirstGameOver") == "Y")
            {
                this.CloseObject();
                csPlayGameController.GetInstance().mStageController.StartNextStage(0);
                return;
            }
        }

        this.mRestTimeText.text     = string.Format(LO.String("Key_1344"), Mathf.CeilToInt(this.mRestTime));
        // Slider fraction of the fixed 8 seconds; for example, 2 seconds left gives 0.25.
        this.mRestTimeSlider.value  = (this.mRestTime / 8f);
    }
}
