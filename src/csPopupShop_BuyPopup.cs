using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirm panel of the shop for goods paid with gems or gold: gold, keys (ShowGdolBuyPopup) and
/// boxes (ShowBoxBuyPopup). The balance is checked again on OK, then paid and the goods given.
/// </summary>
public class csPopupShop_BuyPopup : MonoBehaviour
{
	public csPopupShopNew mShopPopup;
	public Text mTitleText;
	public Text mCountText;
	public Text mPriceText;
	public Image mCashIconImage;

	private string mItemKey = string.Empty;
	private int mCount;
	private int mPrice;
	private csCashItemInfoManager.CashType mCashType = csCashItemInfoManager.CashType.CashType_Gem;

	// Gold and key products: the item each gives and how many, as the shop cell shows them.
	private static readonly Dictionary<string, KeyValuePair<string, int>> GOODS = new Dictionary<string, KeyValuePair<string, int>>
	{
		{ "rush_inapp_300000gold", new KeyValuePair<string, int>("PLAYER_GOLD", 30000) },
		{ "rush_inapp_2000000gold", new KeyValuePair<string, int>("PLAYER_GOLD", 2000000) },
		{ "rush_inapp_silverKey", new KeyValuePair<string, int>("PLAYER_KEY_SILVER", 1) },
		{ "rush_inapp_goldKey", new KeyValuePair<string, int>("PLAYER_KEY_GOLD", 1) },
	};

	public void ShowGdolBuyPopup(string _itemKey, string _price, string _cashType)
	{
		Show(_itemKey, 1, _price, _cashType);
	}

	public void ShowBoxBuyPopup(string _itemKey, string _count, string _price, string _cashType)
	{
		Show(_itemKey, int.Parse(_count), _price, _cashType);
	}

	private void Show(string _itemKey, int _count, string _price, string _cashType)
	{
		gameObject.SetActive(true);
		mItemKey = _itemKey;
		mCount = _count;
		mPrice = int.Parse(_price);
		mCashType = (_cashType == "Gold") ? csCashItemInfoManager.CashType.CashType_Gold : csCashItemInfoManager.CashType.CashType_Gem;

		mTitleText.text = LO.String(_itemKey);
		mCountText.text = "x" + _count;
		mPriceText.text = csStringNumberConverter.CreateDigitString(mPrice);
		mCashIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", csPopupHouse_CheckPopup.GetCashIconName(mCashType));
	}

	public void ButtonActionOK()
	{
		gameObject.SetActive(false);
		csPopupController popupController = mShopPopup.mPopupController;
		if (csCashItemInfoManager.GetInstance().GetItemCount_Cash(mCashType) < mPrice)
		{
			popupController.mToastController.ShowDefaultMessage(LO.String(mCashType == csCashItemInfoManager.CashType.CashType_Gold ? "Key_0037" : "Key_0105"), 1.5f);
			return;
		}

		KeyValuePair<string, int> goods;
		if (GOODS.TryGetValue(mItemKey, out goods))
		{
			csCashItemInfoManager.GetInstance().SubItemCount_Cash(mCashType, mPrice);
			csCashItemInfoManager.GetInstance().AddItemCount(goods.Key, goods.Value * mCount);
		}
		else if (GetBoxKey(mItemKey) != string.Empty)
		{
			csCashItemInfoManager.GetInstance().SubItemCount_Cash(mCashType, mPrice);
			// The ten-box button gives one box more ("x10 + 1").
			int boxCount = mCount >= 10 ? mCount + 1 : mCount;
			Dictionary<string, int> rewards = csSingleton<csBoxController>.GetInstance().GetReward(GetBoxKey(mItemKey), boxCount, true);
			popupController.ShowPopupOpenBox(rewards, csPopupBoxOpen.BoxType.BoxType_Equip, null);
		}
	}

	/// <summary>
	/// Shop boxes 2..4 open Box_Components boxes Box_1..Box_3 (box 1 is the mileage box).
	/// </summary>
	public static string GetBoxKey(string _itemKey)
	{
		switch (_itemKey)
		{
		case "rush_inapp_box2": return "Box_1";
		case "rush_inapp_box3": return "Box_2";
		case "rush_inapp_box4": return "Box_3";
		default: return string.Empty;
		}
	}

	public void ButtonActionCancel()
	{
		gameObject.SetActive(false);
	}
}
