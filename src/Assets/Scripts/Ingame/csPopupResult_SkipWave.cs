/*
 * Lets the player reserve a number of waves to skip, stored as the SkipValue count in
 * csCashItemInfoManager, where 0 means no reservation. ShowSkipWavePopup records the calling
 * csPopupResult and must run first, because reserve, cancel and close all use that caller. The
 * popup has two states: editable with a default of 20 waves when nothing is reserved, and locked
 * showing the reserved count otherwise.
 */
namespace Assets.Scripts.Ingame
{
    using Assets.Scripts.Data;
    using Assets.Scripts.Lib;
    using UnityEngine;
    using UnityEngine.UI;

    public class csPopupResult_SkipWave : MonoBehaviour
    {
        public Text mTitleText;
        public Text mDescText;
        public Slider mSlider;
        public Text mSliderText;
        public Text mPriceText;
        public GameObject mHandle_Default;
        public GameObject mHandle_Reserve;
        public GameObject mButton_Reserve;
        public GameObject mButton_CancelReserve;
        public Button mButtonPlus;
        public Button mButtonMinus;
        /// <summary>
        /// The popup that opened this one; set by ShowSkipWavePopup and cleared on close.
        /// </summary>
        private csPopupResult mLastObject;

        public void ButtonActionCancelReserve()
        {
            csCashItemInfoManager.GetInstance().SetItemCount("SkipValue", (Valvivel.BigInteger) 0);
            this.RefreshUI();
            // The caller refreshes its buttons after SkipValue changes.
            this.mLastObject.RefreshButtonState();
        }

        public void ButtonActionClose()
        {
            base.gameObject.SetActive(false);
            this.mLastObject.mPopupBase.SetActive(true);
            // Cleared here, so the popup must be reopened through ShowSkipWavePopup before its
            // other buttons are used again.
            this.mLastObject = null;
        }

        public void ButtonActionMinus()
        {
            Slider slider = this.mSlider;
            // Unity's Slider clamps value to its min and max, so repeated presses stop at the
            // ends.
            slider.value -= 1f;
        }

        public void ButtonActionOK()
        {
            int num = (int) this.mSlider.value;
            // The price equals the wave count, one gem per wave, so reserving 20 waves needs at
            // least 20 gems. With too few gems nothing changes. Otherwise this method only stores
            // SkipValue.
            if (csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem) >= (Valvivel.BigInteger) num)
            {
                csCashItemInfoManager.GetInstance().SetItemCount("SkipValue", (Valvivel.BigInteger) (int) this.mSlider.value);
                this.RefreshUI();
                this.mLastObject.RefreshButtonState();
            }
        }

        public void ButtonActionPlus()
        {
            Slider slider = this.mSlider;
            slider.value += 1f;
        }

        public void RefreshSliderValue(float _value)
        {
            this.mSliderText.text = string.Format("{0} WAVE", _value);
            // The price text is the slider value truncated to an int and digit-formatted.
            this.mPriceText.text = Assets.Scripts.Lib.csStringNumberConverter.CreateDigitString((Valvivel.BigInteger) (int) _value);
        }

        private void RefreshUI()
        {
            this.mTitleText.text = LO.String("Key_1342");
            this.mDescText.text = LO.String("Key_1343");
            int num = csCashItemInfoManager.GetInstance().GetItemCount("SkipValue").IntValue();
            // Setting mSlider.value can fire the slider's change event, so both labels are also
            // written directly in each branch.
            if (num == 0)
            {
                this.mSlider.interactable = true;
                this.mButtonPlus.interactable = true;
                this.mButtonMinus.interactable = true;
                this.mSlider.value = 20f;
                this.mSliderText.text = string.Format("{0} WAVE", 20);
                this.mPriceText.text = Assets.Scripts.Lib.csStringNumberConverter.CreateDigitString((Valvivel.BigInteger) 20);
                this.mHandle_Default.SetActive(true);
                this.mHandle_Reserve.SetActive(false);
                this.mButton_Reserve.SetActive(true);
                this.mButton_CancelReserve.SetActive(false);
            }
            else
            {
                this.mSlider.value = num;
                this.mSliderText.text = string.Format("{0} WAVE", num);
                this.mPriceText.text = Assets.Scripts.Lib.csStringNumberConverter.CreateDigitString((Valvivel.BigInteger) num);
                this.mSlider.interactable = false;
                this.mButtonPlus.interactable = false;
                this.mButtonMinus.interactable = false;
                this.mHandle_Default.SetActive(false);
                this.mHandle_Reserve.SetActive(true);
                this.mButton_Reserve.SetActive(false);
                this.mButton_CancelReserve.SetActive(true);
            }
        }

        public void ShowSkipWavePopup(csPopupResult _lastObject)
        {
            base.gameObject.SetActive(true);
            this.mLastObject = _lastObject;
            this.RefreshUI();
        }
    }
}
