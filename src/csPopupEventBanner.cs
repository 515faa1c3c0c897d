/*
 * Shows a banner sprite named by the item key and, for the three student-pack keys only, a buy
 * button with the store price. Buying goes through csSolrofenInAppManager; a paid callback credits
 * the purchase counter and a ticket before the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lobby event banner (Prefabs/popup/PopupEventBanner). The student packs are store products: a
/// paid purchase counts Purchased_Item_InAppCount_<pack> (the lobby stops offering a pack by that
/// count) and gives the pack's hero ticket. The avatar banner only informs.
/// </summary>
public class csPopupEventBanner : csPopup
{
	public Image mBannerImage;
	public GameObject mBuyButtonObject;
	public Text mPriceText;

	private string mItemKey = string.Empty;

	public void ShowPopup(string _itemKey)
	{
		mItemKey = _itemKey;
		mBannerImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", _itemKey);
		// Any key outside GetPackName's three cases hides the buy button and blanks the price.
		bool isPack = GetPackName(_itemKey) != string.Empty;
		mBuyButtonObject.SetActive(isPack);
		mPriceText.text = isPack ? csSolrofenInAppManager.GetInstance().GetPriceInfo(_itemKey) : string.Empty;
	}

	private static string GetPackName(string _itemKey)
	{
		switch (_itemKey)
		{
		case "Item_Tina_Student_Pack": return "Tina_ST";
		case "Item_Legend_Student_Pack": return "Legend_ST";
		case "Item_Return_Student_Pack": return "Return_ST";
		default: return string.Empty;
		}
	}

	private static string GetPackTicket(string _itemKey)
	{
		switch (_itemKey)
		{
		case "Item_Tina_Student_Pack": return "tina_st_ticket";
		case "Item_Legend_Student_Pack": return "legend_st_ticket";
		default: return "unique_st_ticket";
		}
	}

	public void ButtonActionBuy()
	{
		if (GetPackName(mItemKey) == string.Empty)
		{
			return;
		}
		// The indicator stays up until the store callback, which turns it off first whether or not
		// the purchase was paid.
		mPopupController.mLoadingIndicator.SetActive(true);
		csSolrofenInAppManager.GetInstance().BuyProduct(mItemKey, delegate (string _productId, bool _isPaid)
		{
			mPopupController.mLoadingIndicator.SetActive(false);
			if (_isPaid == false)
			{
				// On an unpaid result the popup stays open, so the purchase can be tried again.
				mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_2300"), 1.5f);
				return;
			}
			// The keys come from the callback's _productId. Example: Item_Return_Student_Pack adds
			// to Purchased_Item_InAppCount_Return_ST and, through GetPackTicket's default case, to
			// unique_st_ticket.
			csCashItemInfoManager.GetInstance().AddItemCount("Purchased_Item_InAppCount_" + GetPackName(_productId), 1);
			csCashItemInfoManager.GetInstance().AddItemCount(GetPackTicket(_productId), 1);
			CloseObject();
		});
	}

	public void ButtonActionClose()
	{
		CloseObject();
	}

	public override void ButtonActionEscape()
	{
		CloseObject();
	}
}
