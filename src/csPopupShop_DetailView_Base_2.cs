using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail layout of the limited single-product packages (rare / epic): name, description, store
/// price and the buy button, which buys the store product.
/// </summary>
public class csPopupShop_DetailView_Base_2 : MonoBehaviour
{
	public csPopupShopNew mShopPopup;
	public Text mNameText;
	public Text mDescText;
	public Text mPriceText;

	private string mItemKey = string.Empty;

	public void ShowPopup(string _itemKey)
	{
		gameObject.SetActive(true);
		mItemKey = _itemKey;
		mNameText.text = LO.String(_itemKey);
		mDescText.text = LO.String("Key_0046");
		mPriceText.text = csSolrofenInAppManager.GetInstance().GetPriceInfo(_itemKey);
	}

	public void ButtonActionBuy()
	{
		mShopPopup.BuyInAppProduct(mItemKey);
	}
}
