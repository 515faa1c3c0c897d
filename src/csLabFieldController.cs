/*
 * Keeps the gold, badge and gem texts of the lab field in step with cash changes and refreshes
 * each lab item. RefreshUI subscribes to the cash-change delegate and Leave unsubscribes, so the
 * two calls must come in pairs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class csLabFieldController : MonoBehaviour
{
    public Text mGoldText;
    public Text mBadgeText;
    public Text mGemText;

    public List<csLabFieldItem> mLabFieldItemList = new List<csLabFieldItem>();

    public void RefreshUI()
    {
        // Each call adds another subscription; calling RefreshUI twice without Leave makes every
        // change run the handler twice.
        csCashItemInfoManager.GetInstance().OnCashChangeEventDelegate += OnCashChangeEventDelegate;
        // Fills all three texts immediately instead of waiting for a change event.
        RefreshCashState();

        foreach (var tmpLabField in mLabFieldItemList)
        {
            tmpLabField.RefreshUI();
        }
    }

    public void Leave()
    {
        csCashItemInfoManager.GetInstance().OnCashChangeEventDelegate -= OnCashChangeEventDelegate;
    }

    protected void OnCashChangeEventDelegate(csCashItemInfoManager.CashType _type, Valvivel.BigInteger _current)
    {
        string tmpCashString = csStringNumberConverter.CreateDigitString(_current);
        // Only the text matching the changed cash type is updated; other cash types are ignored.
        switch (_type)
        {
            case csCashItemInfoManager.CashType.CashType_Gold:
                mGoldText.text = tmpCashString;
                break;
            case csCashItemInfoManager.CashType.CashType_Badge:
                mBadgeText.text = tmpCashString;
                break;
            case csCashItemInfoManager.CashType.CashType_Gem:
                mGemText.text = tmpCashString;
                break;
        }
    }

    public void RefreshCashState()
    {
        var tmpGold = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold);
        var tmpBadge = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge);
        var tmpGem = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem);

        mGoldText.text = csStringNumberConverter.CreateDigitString(tmpGold);
        mBadgeText.text = csStringNumberConverter.CreateDigitString(tmpBadge);
        mGemText.text = csStringNumberConverter.CreateDigitString(tmpGem);
    }
}
