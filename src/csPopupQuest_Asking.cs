/*
 * Yes/no confirmation panel. ShowSubPopup shows it with a title, message and price and stores a
 * callback. OK or Cancel hides the panel and passes true or false to that callback, which is
 * skipped when null.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPopupQuest_Asking : MonoBehaviour
{
    private ResultAction mDelegate;
    public Text mTitleText;
    public Text mDescText;
    public Text mPriceText;

    public delegate void ResultAction(bool _result);

    public void ShowSubPopup(string _title, string _message, string _price, ResultAction _resultDelegate)
    {
        this.gameObject.SetActive(true);
        mTitleText.text = _title;
        mDescText.text = _message;
        mPriceText.text = _price;
        mDelegate = _resultDelegate;
    }

    public void ButtonActionOK()
    {
        this.gameObject.SetActive(false);
        mDelegate?.Invoke(true);
    }

    public void ButtonActionCancel()
    {
        this.gameObject.SetActive(false);
        mDelegate?.Invoke(false);
    }


}
