/*
 * Drives the detail popup for one box in a box list. ShowPopup takes the box's data dictionary
 * from the box popup controller, and RefreshUI chooses one of three button layouts from it: no
 * FINISH_TIME means not started, a negative remaining time means finished, and anything else means
 * counting down. Update calls RefreshUI every frame only while a countdown runs. The other buttons
 * swap this popup with the item list or a confirm dialog and back, or pass opening and discarding
 * to the controller.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupBox_BoxOpenPopup : MonoBehaviour 
{
	public csPopupBox mBoxPopupController = null;
	public csListItemBox_Cell mBoxItem = null;

	public Image mBoxImageTop = null;
	public Image mBoxImageBottom = null;
	public Text mBoxNameText = null;
	public Text mTimeText = null;

	private bool mIsProcessDone = false;
	private int mBoxIdx = -1;
	private Dictionary<string, string> mBoxInfo = null;

	public Image mKeyTypeImage = null;
	public Text mKeyCountText = null;
	public Text mGemPriceText = null;

	public GameObject mFinishButtonBase = null;
	public GameObject mInstantlyButtonBase = null;
	public GameObject mOpenButtonBase = null;
	public GameObject mThrowButtonBase = null;

	public GameObject mItemListPopup = null;

	public GameObject mThrowCheckPopup = null;
	public GameObject mGemCheckPopup = null;
	public GameObject mKeyCheckPopup = null;
	public Text mKeyCheckPopupText = null;



	void Update()
	{
		// Refreshing stops once RefreshUI marks the box ready or finished; ButtonActionStart
		// clears that mark so it starts again.
		if( mBoxIdx < 0 )
			return;

		if( mIsProcessDone )
			return;

		if( mBoxInfo == null )
			return;

		if( mBoxInfo.ContainsKey("FINISH_TIME") )
		{
			RefreshUI();
		}
	}



	public void ShowPopup( int _boxIdx, csListItemBox_Cell _boxItem )
	{	
		mBoxItem = _boxItem;
		this.gameObject.SetActive( true );

		mBoxIdx = _boxIdx;
		mBoxInfo = mBoxPopupController.GetBoxData( mBoxIdx );

		mItemListPopup.SetActive( false );


		RefreshUI();
	}


	public void RefreshUI()
	{
		// FINISH_TIME Key가 없으면 준비 단계(아직 오픈하기를 누르지 않은 상태)
		if( !mBoxInfo.ContainsKey("FINISH_TIME")	)
		{
			mIsProcessDone = true;

			mThrowButtonBase.SetActive( true );
			mOpenButtonBase.SetActive( true );
			mInstantlyButtonBase.SetActive( false );
			mFinishButtonBase.SetActive( false );

			mTimeText.text = "Ready";
		}
		else
		{
			// FINISH_TIME은 존재하니 오픈했던 상태
			mOpenButtonBase.SetActive( false );
			string _finishTimeStr = mBoxInfo["FINISH_TIME"];
			// FINISH_TIME must be an integer string, because int.Parse throws on anything else.
			int _finishTime = int.Parse(_finishTimeStr);
			int _remainTime = csSolrofenTimeUtill.GetInstance().GetRemainTimeChecker(_finishTime);
			// A remaining time of exactly 0 still counts as running, so the finish button appears
			// only once the value drops below 0.
			if(_remainTime < 0)
			{
				mIsProcessDone = true;

				mThrowButtonBase.SetActive( false );
				mInstantlyButtonBase.SetActive( false );
				mFinishButtonBase.SetActive( true );

				mTimeText.text = LO.String("Key_1355");
			}
			else
			{
				mIsProcessDone = false;

				mThrowButtonBase.SetActive( true );
				mOpenButtonBase.SetActive( false );
				mFinishButtonBase.SetActive( false );
				mInstantlyButtonBase.SetActive( true );

				mTimeText.text = csStringUtill.GetChangeToTimeStringWithHour( _remainTime );
			}
		}

	}



	public void ButtonActionStart()
	{
		// Reads the cell's dictionary after OnStart so later refreshes use the cell's data instead
		// of the one from ShowPopup; with no cell, only the flag is cleared.
		if(mBoxItem)
		{
			mBoxItem.OnStart();
			mBoxInfo = mBoxItem.mBoxInfo;
		}

		mIsProcessDone = false;
	}

	public void ButtonActionOpen()
	{
		mBoxPopupController.OpenBox( mBoxIdx );
		ButtonActionClose();
	}



	public void ButtonActionFinish_Gem()
	{
		this.gameObject.SetActive( false );
		mGemCheckPopup.gameObject.SetActive( true );
	}

	public void ButtonActionShowCheckPopup_Key()
	{
		this.gameObject.SetActive( false );
		mKeyCheckPopup.gameObject.SetActive( true );
	}

	public void ButtonActionShowItemList()
	{
		this.gameObject.SetActive( false );
		mItemListPopup.SetActive( true );
	}




	public void ButtonActionCloseItemList()
	{
		this.gameObject.SetActive( true );
		mItemListPopup.SetActive( false );
	}


	public void ButtonActionClose()
	{
		this.gameObject.SetActive( false );
	}



	/// <summary>
	/// Confirming only hides the dialog; this popup stays hidden, because the button that opened
	/// the dialog hid it.
	/// </summary>
	public void ButtonActionOpenBox_Key_OK()
	{
		mKeyCheckPopup.gameObject.SetActive( false );
	}
	
	public void ButtonActionOpenBox_Key_Cancel()
	{
		this.gameObject.SetActive( true );
		mKeyCheckPopup.gameObject.SetActive( false );
	}



	public void ButtonActionOpenBox_Gem_OK()
	{
		mGemCheckPopup.gameObject.SetActive( false );
	}

	public void ButtonActionOpenBox_Gem_Cancel()
	{
		this.gameObject.SetActive( true );
		mGemCheckPopup.gameObject.SetActive( false );
	}





	public void ButtonActionShowThrowPopup()
	{
		this.gameObject.SetActive( false );
		mThrowCheckPopup.gameObject.SetActive( true );
	}


	/// <summary>
	/// This popup stays hidden, because opening the throw dialog hid it, and the box list is
	/// rebuilt after the discard.
	/// </summary>
	public void ButtonActionThrow_Ok()
	{
		mBoxPopupController.DiscardBox( mBoxIdx );
		mThrowCheckPopup.gameObject.SetActive( false );

		mBoxPopupController.RefreshBoxList();
	}

	public void ButtonActionThrow_Cancel()
	{
		this.gameObject.SetActive( true );
		mThrowCheckPopup.gameObject.SetActive( false );

	}


}
