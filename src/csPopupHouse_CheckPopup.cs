using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Yes/no panel inside a popup: title, message and, when the price is above 0, the price with its
/// currency icon. The answer goes to the listener once; the panel hides itself first.
/// </summary>
public class csPopupHouse_CheckPopup : MonoBehaviour
{
	public Text mTitleText;
	public Text mDescText;
	public GameObject mPriceObject;
	public Image mCashIconImage;
	public Text mPriceText;

	private csEventHandler.EventHandler mListener;

	public void ShowCheckPopup(string _title, string _desc, csCashItemInfoManager.CashType _cashType, int _price, csEventHandler.EventHandler _listener)
	{
		gameObject.SetActive(true);
		mListener = _listener;
		mTitleText.text = _title;
		mDescText.text = _desc;

		mPriceObject.SetActive(_price > 0);
		mPriceText.text = csStringNumberConverter.CreateDigitString(_price);
		mCashIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", GetCashIconName(_cashType));
	}

	public static string GetCashIconName(csCashItemInfoManager.CashType _cashType)
	{
		switch (_cashType)
		{
		case csCashItemInfoManager.CashType.CashType_Gold: return "Ui_Icon_Coin";
		case csCashItemInfoManager.CashType.CashType_Badge: return "Ui_Icon_Honor";
		case csCashItemInfoManager.CashType.CashType_Key_Silver: return "Ui_Icon_Key";
		case csCashItemInfoManager.CashType.CashType_Key_Gold: return "Ui_Icon_GoldKey";
		default: return "Ui_Icon_Diamond";
		}
	}

	public void ButtonActionOK()
	{
		Answer(true);
	}

	public void ButtonActionCancel()
	{
		Answer(false);
	}

	private void Answer(bool _result)
	{
		gameObject.SetActive(false);
		csEventHandler.EventHandler listener = mListener;
		mListener = null;
		if (listener != null)
		{
			listener(_result);
		}
	}
}
