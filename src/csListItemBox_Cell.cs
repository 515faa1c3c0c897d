/*
 * Shows one box slot cell as empty, filled, counting down, ready, locked or purchasable, and sends
 * its button actions to the owning csPopupBox. SettingCellInfo sets the data index and box data
 * and redraws through RefreshUIState. A once-per-second repeat started in Start refreshes the
 * countdown text from FINISH_TIME. Whether a slot is unlocked is decided by comparing its index
 * with the controller's slot count. Buying a slot spends gold or gems and then asks the popup to
 * redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Valvivel;

public class csListItemBox_Cell : MonoBehaviour
{
    public Animator mAnimator;
    public csPopupBox mPopupController;
    public GameObject mBoxOnBase;
    public GameObject mLockBase;
    public GameObject mClockBase;
    public GameObject mTextBoxBase;
    public Image mBoxImageTop;
    public Image mBoxImageBottom;
    public Text mReadyTimeText;
    public Image mOpenPriceTypeImage;
    public Image mSelectedImage;
    [HideInInspector]
    public int mCurrentIndex = -1;
    [HideInInspector]
    public Dictionary<string, string> mBoxInfo = new Dictionary<string, string>();

    /// <summary>
    /// Set once the countdown has passed, which stops the per-second updates until SettingCellInfo
    /// clears it for new data.
    /// </summary>
    private bool isProcessDone = false;
    private int restTime = 0;
    void Start()
    {
        // The IsInvoking check stops a second repeating call from being scheduled on this
        // component.
        if (!IsInvoking("InvokeRepeatTime"))
        {
            InvokeRepeating("InvokeRepeatTime", 0f, 1f);
        }
    }

    //Clock Time Update//
    public void InvokeRepeatTime()
    {
        if (mCurrentIndex < 0)
        {
            return;
        }
        
        // A null mBoxInfo marks an empty slot, so there is nothing to count down.
        if (isProcessDone || mBoxInfo == null)
        {
            return;
        }

        if (mBoxInfo.ContainsKey("FINISH_TIME") == true)
        {
            string sTimeString = mBoxInfo["FINISH_TIME"];
            // FINISH_TIME is stored as a decimal string and parsed on every tick. A negative
            // remaining time shows 'Finish' instead of a clock.
            int sFinishTimeStamp = int.Parse(sTimeString);

            int sRemainSecond = csSolrofenTimeUtill.GetInstance().GetRemainTimeChecker(sFinishTimeStamp);
            if (sRemainSecond >= 0)
            {
                mReadyTimeText.text = csStringUtill.GetChangeToTimeStringWithHour(sRemainSecond);
            }
            else
            {
                mReadyTimeText.text = "Finish";
            }
        }
    }
    //Clock Time Update//

    /// <summary>
    /// 정보 세팅
    /// </summary>
    public void SettingCellInfo(int _index, Dictionary<string, string> _info)
    {
        mCurrentIndex = _index;
        isProcessDone = false;
        if (_info == null)
        {
            mBoxInfo = null;
        }
        else
        {
            mBoxInfo = _info;
        }

        RefreshUIState();
    }

    /// <summary>
    /// 정보 보여주기
    /// </summary>
    public void ShowBoxDetailPopup()
    {
        mPopupController.ShowBoxDetailPopup(mCurrentIndex, this);
    }

    //포지션 애니메이션//
    public void RefreshAnimator()
    {
        int i_BoxSlotCount = csSingleton<csBoxController>.GetInstance().GetBoxSlotCount();

        // Indexes below the owned slot count play the unlocked animation and the rest play locked;
        // for example, with 3 slots index 2 unlocks and index 3 locks.
        if (mCurrentIndex < i_BoxSlotCount)
        {
            //Unlock
            mAnimator.SetTrigger("Unlocked");
        }
        else
        {
            //Lock
            mAnimator.SetTrigger("Locked");
        }
    }

    /// <summary>
    /// UI상태 갱신
    /// </summary>
    public void RefreshUIState()
    {
        int i_BoxSlotCount = csSingleton<csBoxController>.GetInstance().GetBoxSlotCount();
        
        // The selected image is cleared first and shown again only for a box whose timer has run
        // out.
        mSelectedImage.gameObject.SetActive(false);

        if (mCurrentIndex < i_BoxSlotCount)
        {
            mClockBase.SetActive(true);
            mOpenPriceTypeImage.gameObject.SetActive(false);

            if (mBoxInfo == null)
            {
                mBoxOnBase.SetActive(false);
                mBoxImageTop.gameObject.SetActive(false);
                mBoxImageBottom.gameObject.SetActive(false);

                mTextBoxBase.SetActive(false);
            }
            else
            {
                mBoxOnBase.SetActive(true);
                mBoxImageTop.gameObject.SetActive(true);
                mBoxImageBottom.gameObject.SetActive(true);

                // A filled box with no FINISH_TIME has not been started, so no countdown is shown
                // and the method returns early.
                if (mBoxInfo.ContainsKey("FINISH_TIME") == false)
                {
                    mTextBoxBase.SetActive(false);
                    return;
                }

                string sTimeString = mBoxInfo["FINISH_TIME"];
                int sFinishTimeStamp = int.Parse(sTimeString);

                int sRemainSecond = csSolrofenTimeUtill.GetInstance().GetRemainTimeChecker(sFinishTimeStamp);
                if (sRemainSecond < 0)
                {
                    // The time is up, so the box is marked done, which stops the per-second
                    // update, and the selected image flags it.
                    this.isProcessDone = true;
                    mSelectedImage.gameObject.SetActive(true);
                    mTextBoxBase.SetActive(false);
                }
                else
                {
                    mTextBoxBase.SetActive(true);
                    mReadyTimeText.text = csStringUtill.GetChangeToTimeStringWithHour(sRemainSecond);
                }
            }
        }
        else
        {
            mClockBase.SetActive(false);
            mBoxOnBase.SetActive(false);
            mBoxImageTop.gameObject.SetActive(false);
            mBoxImageBottom.gameObject.SetActive(false);

            // Only the first locked slot, whose index equals the slot count, shows a price, and
            // only while the count is below Box_Slot_Max_Count. The purchase number is index minus
            // Box_Slot_Min_Count plus 1; for example, with a minimum of 3, index 3 asks for
            // purchase 1.
            if (i_BoxSlotCount < csStaticGameSetting.Box_Slot_Max_Count && mCurrentIndex == i_BoxSlotCount)
            {
                mTextBoxBase.SetActive(true);
                mOpenPriceTypeImage.gameObject.SetActive(true);

                string sCashType = csSingleton<csBoxController>.GetInstance().GetPurchaseSlotPrice_Type(mCurrentIndex - csStaticGameSetting.Box_Slot_Min_Count + 1);
                // Any price type other than 'Gold' gets the diamond icon.
                if (sCashType == "Gold")
                {
                    mOpenPriceTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Coin");
                }
                else
                {
                    mOpenPriceTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "UI_Icon_Diamond");
                }
                mReadyTimeText.text = csSingleton<csBoxController>.GetInstance().GetPurchaseSlotPrice(mCurrentIndex - csStaticGameSetting.Box_Slot_Min_Count + 1);
            }
            else
            {
                mTextBoxBase.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Recursively sets alpha on the item and all its descendants. Image colours are reset to white
    /// with the given alpha, while Text keeps its own RGB.
    /// </summary>
    public void SetAlphaSetting(Transform _item, float _alpha)
    {
        if (_item.GetComponent<Image>() != null)
        {
            Image sImage = _item.GetComponent<Image>();
            sImage.color = new Color(1.0f, 1.0f, 1.0f, _alpha);
        }

        if (_item.GetComponent<Text>() != null)
        {
            Text sImage = _item.GetComponent<Text>();
            sImage.color = new Color(sImage.color.r, sImage.color.g, sImage.color.b, _alpha);
        }

        for (int i = 0; i < _item.childCount; i++)
        {
            SetAlphaSetting(_item.GetChild(i), _alpha);
        }
    }

    //보상 수령//
    public void ButtonActionProcessStart()
    {
        ShowBoxDetailPopup();
    }

    public void OnStart()
    {
        // BOX_OPEN_TIME goes through GetProcessTimeOffset to give the finish timestamp, which is
        // stored in the box data before the popup starts the timer. The cell then redraws and
        // updates its countdown at once instead of waiting for the next tick.
        int sOpenTime = int.Parse(mBoxInfo["BOX_OPEN_TIME"]);
        int sStartTime = csSolrofenTimeUtill.GetInstance().GetProcessTimeOffset(sOpenTime);
        mBoxInfo["FINISH_TIME"] = sStartTime.ToString();

        mPopupController.TryToBoxTimeStart(mCurrentIndex, mBoxInfo);

        RefreshUIState();
        this.InvokeRepeatTime();
    }

    //보상 폐기//
    public void ButtonActionDiscard()
    {
        mPopupController.DiscardBox(mCurrentIndex);
    }

    //보상 열쇠로 열기//
    public void ButtonActionImmediatelyOpen_Key()
    {
        BigInteger sCashCount = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Key_Silver);
        
        // Both instant-open buttons pass the same index and box data to
        // BoxStateChangeCompleteByCash.
        mPopupController.BoxStateChangeCompleteByCash(mCurrentIndex, mBoxInfo);
    }

    //보상 보석으로 열기//
    public void ButtonActionImmediatelyOpen_Gem()
    {
        mPopupController.BoxStateChangeCompleteByCash(mCurrentIndex, mBoxInfo);
    }

    //열기//
    public void ButtonActionOpenBox()
    {
        // Shows the reward popup for the box's PID, then removes the box from its slot.
        mPopupController.mPopupController.ShowPopupOpenBox(
            csSingleton<csBoxController>.GetInstance().GetBoxRewardFromPid(mBoxInfo["PID"]),
            csPopupBoxOpen.BoxType.BoxType_Equip_Oracle, null);

        mPopupController.DiscardBox(mCurrentIndex);
    }

    //슬롯 구입//
    public void ButtonActionPurchaseSlot()
    {
        int i_BoxSlotCount = csSingleton<csBoxController>.GetInstance().GetBoxSlotCount();
        // Only the next slot to buy, whose index equals the current slot count, can be purchased;
        // a press on any other cell does nothing.
        if (mCurrentIndex == i_BoxSlotCount)
        {
            string sCashType = csSingleton<csBoxController>.GetInstance().GetPurchaseSlotPrice_Type(mCurrentIndex - csStaticGameSetting.Box_Slot_Min_Count + 1);
            string sSlotPrice = csSingleton<csBoxController>.GetInstance().GetPurchaseSlotPrice(mCurrentIndex - csStaticGameSetting.Box_Slot_Min_Count + 1);
            // The price string is parsed as a base-10 BigInteger and compared with the gold or gem
            // balance. If the balance covers it, the cost is taken, the slot count rises by one,
            // the popup redraws and the Unlock trigger plays.
            BigInteger sPrice = new BigInteger(sSlotPrice, 10);
            
            if (sCashType == "Gold")
            {
                BigInteger sGoldCount = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold);

                if (sPrice <= sGoldCount)
                {
                    csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold, sPrice);
                    csSingleton<csBoxController>.GetInstance().AddBoxSlotCount();
                    mPopupController.RefreshUI();
                    mAnimator.SetTrigger("Unlock");
                    
                }
                else
                {
                    mPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0037"), 1.5f);
                }
            }
            else
            {
                // Unlike the gold path, the gem path also redraws this cell directly before the
                // popup redraws; a shortfall only shows a toast.
                BigInteger sGemCount = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem);
                if (sPrice <= sGemCount)
                {
                    csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, sPrice);
                    csSingleton<csBoxController>.GetInstance().AddBoxSlotCount();
                    RefreshUIState();
                    mPopupController.RefreshUI();
                    mAnimator.SetTrigger("Unlock");
                }
                else
                {
                    mPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0105"), 1.5f);
                }
            }
        }
    }
}
