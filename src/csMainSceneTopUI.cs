/*
 * Lobby top bar showing gold, badge and gem counts, the PTA level and progress, and an event
 * banner. Counts are set in full on Start and Init and then updated per currency through the
 * cash-change delegate, which is subscribed only while the object is enabled. The banner button
 * cycles through event packs chosen from purchase counts and best wave, and the first visit
 * outside the in-game tutorial opens one banner automatically.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

using Valvivel;
using Solrofen.SolrofenGoogle;

using eKingMakerGame.KingContents;

public class csMainSceneTopUI : MonoBehaviour
{
	public Text			mPTALevelText;
	public Text			mGoldText;
	public Text			mBadgeText;
	public Text			mGemText;
	public Slider		mPTASlider;

	public GameObject	mPTAMaxTextBase;
	public GameObject	mPTANoticeMarkBase;

	public GameObject 	mEventBannerObject;

	private int 		randIndex = 0;

	// Use this for initialization
	private void Start ()
	{
		EventButtonImageRefresh();
		RefreshCashState();
	}

	private void OnEnable()
	{
		// Pairing += here with -= in OnDisable keeps a disabled bar from receiving updates.
		csCashItemInfoManager.GetInstance().OnCashChangeEventDelegate += RefreshCashValue;
	}

	private void OnDisable()
	{
		csCashItemInfoManager.GetInstance().OnCashChangeEventDelegate -= RefreshCashValue;
	}

	public void Init()
	{
		// The stored count is zero-based, so 0 displays as level 1.
		int curLevel = csCashItemInfoManager.GetInstance().GetItemCount("PTA_Level").IntValue() + 1;
		RefreshPTALevelText(curLevel);

		RefreshCashState();
	}

	public void RefreshPTALevelText(int _level)
	{
		mPTALevelText.text = _level.ToString();
	}

	public void RefreshPTAUI(int _ptaCount, int _maxCount)
	{
		// A zero or negative max shows a full bar; the notice mark needs a positive max, while the
		// max text appears whenever the count reaches the max.
		mPTASlider.value = _maxCount > 0 ? (float)_ptaCount / _maxCount : 1f;
		mPTAMaxTextBase.SetActive(_ptaCount >= _maxCount);
		mPTANoticeMarkBase.SetActive(_maxCount > 0 && _ptaCount >= _maxCount);
	}

	public void RefreshCashState()
	{
		BigInteger cashGold = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold);
		BigInteger cashBadge = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge);
		BigInteger cashGem = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem);

		// The null checks let a layout leave out any of the three texts.
		if(mGoldText != null)
		{
			mGoldText.text = csStringNumberConverter.CreateDigitString(cashGold);
		}

		if(mBadgeText != null)
		{
			mBadgeText.text = csStringNumberConverter.CreateDigitString(cashBadge);
		}

		if(mGemText != null)
		{
			mGemText.text = csStringNumberConverter.CreateDigitString(cashGem);
		}
	}

	public void RefreshCashValue(csCashItemInfoManager.CashType _type, BigInteger _current)
	{
		string resultString = csStringNumberConverter.CreateDigitString(_current);

		switch(_type)
		{
		case csCashItemInfoManager.CashType.CashType_Gold:
			mGoldText.text = resultString;
			break;
		case csCashItemInfoManager.CashType.CashType_Badge:
			mBadgeText.text = resultString;
			break;
		case csCashItemInfoManager.CashType.CashType_Gem:
			mGemText.text = resultString;
			break;
		}
	}

	// Event Method
	public void ButtonActionEventBanner()
	{
		List<string> selectCandidate = new List<string>();

		csMainGameController mainGameController = csMainGameController.GetMainGameController();

		if(mainGameController != null)
		{
			BigInteger buyCount = csCashItemInfoManager.GetInstance().GetItemCount("Purchased_Item_InAppCount_Tina_ST");

			if(buyCount == 0)
			{
				selectCandidate.Add("Item_Tina_Student_Pack");
			}
			

			// The key joins in the enum's name, so it reads the best wave stored for the grass
			// stage type.
			int wave = csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_GRASS).IntValue();

			if(wave >= 20)
			{
				selectCandidate.Add("Item_Legend_Student_Pack");
			}

			buyCount = csCashItemInfoManager.GetInstance().GetItemCount("Purchased_Item_InAppCount_Return_ST");

			if(buyCount < 5)
			{
				selectCandidate.Add("Item_Return_Student_Pack");
			}

			selectCandidate.Add("Item_Avata_Info");

			if(selectCandidate.Count == 0)
			{
				mainGameController.mPopupController.ShowPopupShop(3, string.Empty);
			}
			else
			{
				// The counter starts at 0 and is incremented first; e.g. with 3 candidates,
				// presses show indexes 1, 2, 0, 1.
				randIndex++;
				int randValue = randIndex % selectCandidate.Count;

				mainGameController.mPopupController.ShowPopupEventBanner(selectCandidate[randValue]);
			}
		}
	}

	public void EventButtonImageRefresh()
	{
		// During the in-game tutorial state the banner is hidden and no popup opens.
		if(csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_InGame)
		{
			if(mEventBannerObject != null)
			{
				mEventBannerObject.SetActive(false);
			}

			return;
		}

		if(mEventBannerObject != null)
		{
			mEventBannerObject.SetActive(true);
		}

		string firstShow = csPlayerSecure.GetInstance().GetString("GetFirstShow_Shop_TinaPopup");

		// An empty stored flag means the popup was never shown; setting "Y" before opening makes
		// it appear once per stored profile.
		if(firstShow == string.Empty)
		{
			csPlayerSecure.GetInstance().SetString("GetFirstShow_Shop_TinaPopup", "Y");

			csMainGameController mainGameController = csMainGameController.GetMainGameController();
		
			if(mainGameController != null)
			{
				mainGameController.mPopupController.ShowPopupEventBanner("Item_Tina_Student_Pack");
			}
		}
	}
}
