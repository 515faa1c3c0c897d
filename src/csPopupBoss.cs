/*
 * Boss notice popup that closes itself after a countdown, showing the whole seconds left and a
 * shrinking fill bar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupBoss : csPopup
{
    public Text  mTitleText        = null;
    public Image mBossIcon         = null;

    public Image mProgressImage    = null;
    public Text  mProgressText     = null;
    public Text  mPhyPercentText   = null;
    public Text  mMagicPercentText = null;

    public Image mTimeProgressImage = null;
    public Text  mTimeProgressText  = null;

    /// <summary>
    /// Full delay, kept as the denominator for the fill fraction.
    /// </summary>
    private float mClosedDelay        = 0f;
    /// <summary>
    /// Seconds remaining, counted in unscaled time. The countdown runs only while this is above 0,
    /// so a delay of 0 or less never closes the popup.
    /// </summary>
    private float mCurrentClosedDelay = 0f;

    public List<Image> mRewardIconContainer = new List<Image>();

    public csPopupBoss()
    {

    }

    public void ShowPopup(csPopupController _popupController, float _closeDelay = 8.0f)
    {
        base.ShowPopup(_popupController, null, string.Empty);

        this.RefreshData();

        this.mClosedDelay        = _closeDelay;
        this.mCurrentClosedDelay = _closeDelay;
    }

    protected override void CustomUpdate()
    {
        base.CustomUpdate();

        if (this.mCurrentClosedDelay > 0f)
        {
            this.mCurrentClosedDelay -= csTimeManager.unscaledDeltaTime;
            if (this.mCurrentClosedDelay <= 0f)
            {
                this.mTimeProgressText.text   = "0 Second";
                this.mTimeProgressImage.fillAmount = 0f;
                this.CloseObject();
            }
            else
            {
                this.mTimeProgressText.text        = Mathf.CeilToInt(this.mCurrentClosedDelay).ToString() + " Second";
                // For example, an 8-second delay with 3.2 seconds left shows "4 Second" and a fill
                // of 0.4.
                this.mTimeProgressImage.fillAmount = (this.mCurrentClosedDelay / this.mClosedDelay);
            }
        }
    }

    public void ButtonActionBattle()
    {
    }

    public void ButtonActionBattleAuto()
    {
    }

    public void RefreshData()
    {
    }
}
