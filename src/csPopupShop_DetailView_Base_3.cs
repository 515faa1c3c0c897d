using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail layout of the day passes (7 / 15 days of gems or honor): the days, the description,
/// store price and the buy button, which buys the store product.
/// </summary>
public class csPopupShop_DetailView_Base_3 : MonoBehaviour
{
	public csPopupShopNew mShopPopup;
	public Text mTitleText;
	public Text mDayText;
	public Text mDescText;
	public Text mPriceText;

	private string mItemKey = string.Empty;

	public void ShowPopup(string _itemKey)
	{
		gameObject.SetActive(true);
		mItemKey = _itemKey;
		mTitleText.text = LO.String(_itemKey);
		mDayText.text = _itemKey == "rush_inapp_month_7daygem" ? "7 DAY" : "15 DAY";
		mDescText.text = LO.String("Key_0048");
		mPriceText.text = csSolrofenInAppManager.GetInstance().GetPriceInfo(_itemKey);
	}

	public void ButtonActionBuy()
	{
		mShopPopup.BuyInAppProduct(mItemKey);
	}
}
