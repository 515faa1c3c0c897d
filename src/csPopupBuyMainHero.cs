/*
 * Shows a popup for one hero. If the hero's level is above zero, the hero is owned and the left
 * button makes it the main hero. Otherwise the hero can be bought for 300 gems. RefreshUI switches
 * the buy and select panels and the book and info buttons from that level check, and
 * ButtonActionLeft repeats the check to choose its action. In both cases the popup closes and the
 * main game controller refreshes the main hero.
 */
using UnityEngine;
using UnityEngine.UI;
using Valvivel;

public class csPopupBuyMainHero : csPopup
{
	public GameObject mPopupBase;
	public Text mTitleText;

	public GameObject mBuyBase;
	public Text mBuyDescText;
	public Text mPriceText;
	public GameObject mSelectBase;
	public Text mSelectDescText;
	public Text mLeftButtonText;

	public Image mStandingImage;

	public GameObject mHeroBookButtonBase;
	public GameObject mHeroInfoButtonBase;

	private int mPrice;
	private string mHeroKey = string.Empty;

	public void ShowPopup( csPopupController _popupController, string _heroKey, csEventReceiver _listener = null, string _tag = "" )
	{
		base.ShowPopup (_popupController, _listener, _tag);

		mHeroKey = _heroKey;

		mPopupBase.SetActive (true);

		RefreshUI ();
	}

	void RefreshUI()
	{
		// A level above zero counts as owned.
		if (csHeroInfoManager.GetHeroLevel(mHeroKey) > 0) 
		{
			mTitleText.text = LO.String("Key_1497");

			mSelectBase.SetActive (true);
			mBuyBase.SetActive (false);
			
			// The hero's display name comes from the "Name" column of its hero table row and is
			// then localized.
			mSelectDescText.text = string.Format (LO.String ("Key_1498"), LO.String(csSingleton<csGameInfoManager>.GetInstance().GetTableData (csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey) ["Name"]));
			mLeftButtonText.text = LO.String ("Key_1132");


			mHeroInfoButtonBase.SetActive( true);
			mHeroBookButtonBase.SetActive(false);
		} 
		else 
		{
			mTitleText.text = LO.String("Key_1495");

			mSelectBase.SetActive (false);
			mBuyBase.SetActive (true);
			
			mBuyDescText.text = string.Format (LO.String ("Key_1496"), LO.String(csSingleton<csGameInfoManager>.GetInstance().GetTableData (csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey) ["Name"]));
			mLeftButtonText.text = LO.String ("Key_1499");

			mHeroInfoButtonBase.SetActive( false);
			mHeroBookButtonBase.SetActive(true);

			// The price is set only on the unowned path, which is the only path ButtonActionLeft
			// uses it on.
			mPrice = 300;
			mPriceText.text = csStringNumberConverter.CreateDigitString(mPrice);
		}

		// The standing image path is built from the hero key.
		mStandingImage.sprite = Resources.Load<Sprite> ("Images/Standing/Ui_Standing_" + mHeroKey);
	}

	public void ButtonActionLeft()
	{
		// Reads the level again instead of relying on the panel shown, so the action always
		// matches the current ownership.
		if (csHeroInfoManager.GetHeroLevel(mHeroKey) <= 0) 
		{
			if( csCashItemInfoManager.GetInstance().GetItemCount_Cash( csCashItemInfoManager.CashType.CashType_Gem ) >= mPrice )
			{
				csCashItemInfoManager.GetInstance ().SubItemCount_Cash (csCashItemInfoManager.CashType.CashType_Gem, mPrice);
				
				csHeroInfoManager.AcquireHero (mHeroKey, true, 1, true, "Ui_Bg_MainBlur");

				CloseObject();

				// Refreshes the main game after closing, so the newly acquired hero is shown.
				csMainGameController.GetMainGameController().RefreshMainHero();
			}
			else
			{
				mPopupController.mToastController.ShowDefaultMessage( LO.String("Key_0105"), 1.5f );
			}
		}
		else 
		{
			// Stores the chosen key under "MainHero" through csPlayerSecure, and the refresh that
			// follows picks it up.
			csPlayerSecure.GetInstance().SetString( "MainHero", mHeroKey );

			csMainGameController.GetMainGameController().RefreshMainHero();
			
			CloseObject();
		}
	}

	public override void ButtonActionEscape ()
	{
		base.ButtonActionEscape ();

		CloseObject ();
	}

	public void ButtonActionBook()
	{
		mPopupController.ShowPopupHeroBook (mHeroKey);
	}

	public void ButtonActionHeroInfo()
	{
		mPopupController.ShowPopupCharacterInfo (mHeroKey, null, false);
	}
}
