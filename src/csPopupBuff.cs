/*
 * Shows two timed buffs, keyed by the strings "Buff_HouseHero" and "Buff_IngameReward", which can
 * be bought with gems or through the shop. ShowPopup fills the texts and gem price for the key. It
 * also subscribes RefreshTimerText to the time sync manager's flow updates when a destination time
 * exists for that key. OnEnable and OnDisable add and remove that subscription while a key is set,
 * and CloseObject removes it and clears the key. A gem purchase goes through a confirm popup,
 * checks the balance again, deducts the gems, and then either extends the existing timer or
 * creates a new one.
 */
using UnityEngine;
using UnityEngine.UI;
using Valvivel;

public class csPopupBuff : csPopup
{
	public GameObject mPopupBase;
	public Text mGemDayText;
	public GameObject mGemAtkBuffImageBase;
	public GameObject mGemRewardBuffImageBase;
	public Text mGemDescText;
	public Text mGemPriceText;

	public Text mShopDayText;
	public GameObject mShopAtkBuffImageBase;
	public GameObject mShopRewardBuffImageBase;
	public Text mShopDescText;
	
	public Text mTitleText;
	public Text mDescText;
	public Text mTimerText;

	public csPopupHouse_CheckPopup mBuyCheckPopup;

	private int mGemPrice;
	/// <summary>
	/// Holds the time-sync key of the buff on display; it is empty while closed, so OnEnable and
	/// OnDisable do nothing.
	/// </summary>
	private string mBuffType = string.Empty;

	private void OnEnable()
	{
		if (mBuffType != string.Empty && csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime(mBuffType))
		{
			csSolrofenTimeSyncManager.GetInstance().AddFlowTimeDelegator(mBuffType, this.RefreshTimerText);
		}
	}
	
	private void OnDisable()
	{
		if (mBuffType != string.Empty && csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime(mBuffType))
		{
			csSolrofenTimeSyncManager.GetInstance().RemoveFlowTimeDelegator(mBuffType, this.RefreshTimerText);
		}
	}

	public override void ButtonActionEscape()
	{
		base.ButtonActionEscape ();
		
		CloseObject ();
	}

	public void ShowPopup( csPopupController _popupController, string _buffType, csEventReceiver _listener = null, string _tag = "" )
	{
		base.ShowPopup (_popupController, _listener, _tag);

		mBuyCheckPopup.gameObject.SetActive (false);

		mBuffType = _buffType;

		switch (mBuffType) {
		case "Buff_HouseHero":
			mTitleText.text = LO.String("Key_1977");
			mDescText.text = LO.String("Key_1973");

			mGemAtkBuffImageBase.SetActive(true);
			mGemRewardBuffImageBase.SetActive(false);

			mShopAtkBuffImageBase.SetActive(true);
			mShopRewardBuffImageBase.SetActive(false);
			
			// Both columns show the same bonus value, but the gem and shop durations use different
			// format strings and amounts.
			mGemDescText.text = string.Format( LO.String("Key_1975") , 20 );
			mShopDescText.text = string.Format( LO.String("Key_1975") , 20 );
			mGemDayText.text = string.Format( LO.String("Key_2092") , 10 );			
			mShopDayText.text = string.Format( LO.String("Key_1967") , 30 );
			mGemPrice = 50;
			break;

		case "Buff_IngameReward":
			mTitleText.text = LO.String("Key_1978");
			mDescText.text = LO.String("Key_1979");

			mGemAtkBuffImageBase.SetActive(false);
			mGemRewardBuffImageBase.SetActive(true);
			
			mShopAtkBuffImageBase.SetActive(false);
			mShopRewardBuffImageBase.SetActive(true);

			mGemDescText.text = string.Format( LO.String("Key_1975") , 50);
			mShopDescText.text = string.Format( LO.String("Key_1975") , 50);
			mGemDayText.text = string.Format( LO.String("Key_2092") , 10 );			
			mShopDayText.text = string.Format( LO.String("Key_1967") , 30 );
			mGemPrice = 100;
			break;
		}
		
		mGemPriceText.text = mGemPrice.ToString ();

		// OnEnable subscribes only when mBuffType is already set, so the subscription for the
		// newly chosen key is made here.
		if (csSolrofenTimeSyncManager.GetInstance ().IsContainsKey_DestTime (mBuffType)) 
		{
			csSolrofenTimeSyncManager.GetInstance().AddFlowTimeDelegator(mBuffType, this.RefreshTimerText);
		}

		RefreshTimerText ();
	}

	public override void CloseObject ()
	{
		// Unsubscribes before clearing mBuffType; after that, OnDisable can no longer find the
		// key.
		if (csSolrofenTimeSyncManager.GetInstance ().IsContainsKey_DestTime (mBuffType)) {
			csSolrofenTimeSyncManager.GetInstance().RemoveFlowTimeDelegator(mBuffType, this.RefreshTimerText);
		}
		
		mBuffType = string.Empty;
		
		base.CloseObject ();
	}

	public void RefreshTimerText()
	{
		// Skips all work when the timer label is not assigned.
		if (mTimerText)
		{
			if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime(mBuffType))
			{
				BigInteger restTime = csSolrofenTimeSyncManager.GetInstance().GetRestTime(mBuffType);
				
				if (restTime < 0)
				{
					restTime = 0;
				}
				
				// A day or more is shown as whole days rounded up. For example, 90000 seconds is
				// 1.04 days, which shows as 2.
				if (restTime >= 24 * 60 * 60)
				{
					mTimerText.text = string.Format(LO.String("Key_1771"), string.Format( LO.String("Key_1967"), Mathf.CeilToInt(restTime.IntValue() / ((float)(24 * 60 * 60)))));
				}
				else
				{
					int h = (restTime / 3600).IntValue();
					// Minutes are rounded up. For example, 7300 seconds gives h=2, with 100
					// seconds left, so m=2 and the label reads "02 : 02".
					int m = Mathf.CeilToInt((restTime - (h * 3600)).IntValue() / ((float)60));
					
					// Carries rounded-up minutes into the hour. For example, 3599 seconds gives
					// h=0 and m=60, which becomes 01 : 00.
					if (m >= 60)
					{
						m -= 60;
						
						h++;
					}
					
					mTimerText.text = string.Format(LO.String("Key_1771"), string.Format("{0:00} : {1:00}", h, m));
				}
			}
			else
			{
				// With no timer for the key, the label shows zero time.
				mTimerText.text = string.Format(LO.String("Key_1771"), string.Format("{0:00} : {1:00}", 0, 0));
			}
		}
	}

	public void ButtonActionBuy_Gem()
	{
		// Hides the main panel while the confirm popup is open; the callback shows it again
		// whatever the answer.
		mPopupBase.SetActive (false);
		
		switch (mBuffType) {
		case "Buff_HouseHero":

			mBuyCheckPopup.ShowCheckPopup( LO.String("Key_1984"), LO.String("Key_1985"), csCashItemInfoManager.CashType.CashType_Gem, 50, (bool _result)=>{
				mPopupBase.SetActive (true);
				
				if (_result == true)
				{
					// Checks the balance again when the purchase is confirmed; if it is short, a
					// toast is shown and nothing is deducted.
					if (csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem) >= 50)
					{
						csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, 50);
						
						if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("Buff_HouseHero") == true)
						{
							BigInteger timeRest = csSolrofenTimeSyncManager.GetInstance().GetRestTime("Buff_HouseHero");
							
							// Adds ten hours, 36000 seconds, to the time still left, so the
							// purchases stack.
							csSolrofenTimeSyncManager.GetInstance().AddTimeTableItem("Buff_HouseHero", timeRest + (60 * 60 * 10));
							
							RefreshTimerText();
						}
						else
						{
							csSolrofenTimeSyncManager.GetInstance().AddTimeTableItem("Buff_HouseHero", (60 * 60 * 10));
							// No timer existed before, so the popup was not subscribed yet and has
							// to subscribe now. In the other branch it is already subscribed and
							// only refreshes.
							csSolrofenTimeSyncManager.GetInstance().AddFlowTimeDelegator("Buff_HouseHero", this.RefreshTimerText);
						}
					}
					else
					{
						mPopupController.mToastController.ShowDefaultMessage( LO.String("Key_0105"), 1.5f );	
					}
				}
			});
			break;
			
		case "Buff_IngameReward":
			
			mBuyCheckPopup.ShowCheckPopup( LO.String("Key_1984"), LO.String("Key_1986"), csCashItemInfoManager.CashType.CashType_Gem, 100, (bool _result)=>{
				mPopupBase.SetActive (true);
				
				if (_result == true)
				{
					if (csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem) >= 100)
					{
						csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, 100);
						
						if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("Buff_IngameReward") == true)
						{
							BigInteger timeRest = csSolrofenTimeSyncManager.GetInstance().GetRestTime("Buff_IngameReward");
							csSolrofenTimeSyncManager.GetInstance().AddTimeTableItem("Buff_IngameReward", timeRest + (60 * 60 * 10));
							
							RefreshTimerText();
						}
						else
						{
							csSolrofenTimeSyncManager.GetInstance().AddTimeTableItem("Buff_IngameReward", (60 * 60 * 10));
							csSolrofenTimeSyncManager.GetInstance().AddFlowTimeDelegator("Buff_IngameReward", this.RefreshTimerText);
						}
					}
					else
					{
						mPopupController.mToastController.ShowDefaultMessage( LO.String("Key_0105"), 1.5f );	
					}
				}
			});

			break;
		}
	}

	public void ButtonActionShowShop()
	{
		// Opens the shop popup with tab argument 1, for the shop-purchase route.
		mPopupController.ShowPopupShop (1, string.Empty);
	}
}
