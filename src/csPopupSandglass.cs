/*
 * Shows the speed-level upgrade shop alongside the player's gold, badge and gem balances.
 * RefreshUI derives every displayed stat from the Speed_Level item count. ButtonActionBuy hides
 * the main panel behind a gem confirmation and applies the purchase in its callback. Balance
 * labels are filled once on show and then kept current through cash change events.
 */
using UnityEngine;
using UnityEngine.UI;
using Valvivel;

public class csPopupSandglass : csPopup
{
    public Text mCurrentGoldText;
    public Text mBadgeText;
    public Text mGemText;

    public GameObject mPopupBase;

    public Text mMaxCountText;
    public Text mLevelText;

    public Text mSpeedText;
    public Text mPriceText;
    public Text mDescText;

    public csPopupHouse_CheckPopup mCheckPopup;

    public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);

        // The confirmation panel starts hidden each time the popup opens.
        mCheckPopup.gameObject.SetActive(false);

        RefreshUI();
        RefreshCashState();
    }

    void RefreshUI()
    {
        // Speed_Level holds a zero-based count; the label shows it plus one out of a cap of 30,
        // matching the check in ButtonActionBuy.
        int m_Count = csCashItemInfoManager.GetInstance().GetItemCount("Speed_Level").IntValue();

        mLevelText.text =  string.Format("LV. {0} / {1}", m_Count + 1, 30).ToString();
        // Reduces to 55 + n(n+9)/2 for count n, e.g. n = 2 gives 55 + 11 = 66. Because n and n+9
        // differ by an odd number, their product is even and the double never shows a fraction.
        mMaxCountText.text = ((55 + ((m_Count) * (10 + (m_Count - 1)) * 0.5))).ToString();
        
        if (csPlayerSecure.GetInstance().GetString("IsBuySpeedx2") == "Y")
        {
            // With IsBuySpeedx2 set to Y, a colored +100 is appended to this label and the speed
            // line shows 2 instead of 1.5.
            mMaxCountText.text = string.Format("{0}{1}{2}", mMaxCountText.text, "+<color=#FF4500FF>", "100</color>");
        }
        mSpeedText.text = string.Format( LO.String("Key_2096"), csPlayerSecure.GetInstance().GetString("IsBuySpeedx2") == "Y" ? 2 : 1.5f);
        mDescText.text = string.Format(LO.String("Key_2095"), (5 + m_Count));
        // The gem price grows by 5 per level, e.g. count 2 costs 30; ButtonActionBuy computes the
        // same figure.
        mPriceText.text = (20 + (m_Count * 5)).ToString();
    }

    public void ButtonActionBuy()
    {
        int m_Count = csCashItemInfoManager.GetInstance().GetItemCount("Speed_Level").IntValue();

        // Count 29 is level 30, the last one, so buying is refused from there on.
        if (m_Count + 1 >= 30)
        {
            mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1340"), 1.5f);
            return;
        }

        mPopupBase.SetActive(false);

        int _price = (20 + (m_Count * 5));

        mCheckPopup.ShowCheckPopup(LO.String("Key_2093"), LO.String("Key_2094"),
           csCashItemInfoManager.CashType.CashType_Gem, _price,
           delegate(bool _result) {
               mPopupBase.SetActive(true);
               
               if(_result)
               {
                   // The balance is read again when the player confirms rather than when the
                   // dialog opened. The main panel is restored on both confirm and cancel.
                   if (csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem) >= _price)
                   {
                       csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, _price);
                       csCashItemInfoManager.GetInstance().AddItemCount("Speed_Level", 1);
                       RefreshUI();
                   }
                   else
                   {
                       mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0105"), 1.5f);
                   }
               }
               else { return; }
           });
    }

    public override void RefreshCashState()
    {
        BigInteger _goldCurrent = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold);
        BigInteger _badgeCurrent = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge);
        BigInteger _gemCurrent = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem);
        mCurrentGoldText.text = csStringNumberConverter.CreateDigitString(_goldCurrent);
        mBadgeText.text = csStringNumberConverter.CreateDigitString(_badgeCurrent);
        mGemText.text = csStringNumberConverter.CreateDigitString(_gemCurrent);
    }

    protected override void OnCashChangeEventDelegate(csCashItemInfoManager.CashType _type, BigInteger _current)
    {
        // Only the label of the changed currency is rewritten; any other type leaves all labels as
        // they were.
        base.OnCashChangeEventDelegate(_type, _current);
        string curNumStr = csStringNumberConverter.CreateDigitString(_current);
        switch (_type)
        {
            case csCashItemInfoManager.CashType.CashType_Gold:
                mCurrentGoldText.text = curNumStr;
                break;
            case csCashItemInfoManager.CashType.CashType_Badge:
                mBadgeText.text = curNumStr;
                break;
            case csCashItemInfoManager.CashType.CashType_Gem:
                mGemText.text = curNumStr;
                break;
        }
    }

    public void ButtonActionShowPopupSandAdvice()
    {
        mPopupController.ShowPopupSandAdvice();
    }

    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();
        CloseObject();
    }
}
