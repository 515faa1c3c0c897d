/*
 * Shows a reward-box popup that reveals the box's items one by one. ShowPopup sets the title and
 * box sprites for the box type, hides every slot and row base and the event receiver, then fills
 * slots from the reward dictionary in its key order. When the receiver's object is enabled,
 * ShowItems starts ShowItemLoop, which reveals one slot every 0.3 seconds. Close input is ignored
 * until ShowItems has run; after that, the first press reveals everything at once and the next
 * press closes the popup and fires the completion delegate.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class csPopupBoxOpen : csPopup
{
	public enum BoxType
	{
		BoxType_Equip,
		BoxType_Equip_Oracle,
		BoxType_Equip_Miracle,
	}

	public Text mBoxNameText;
	public Image	mBoxImage_Top;
	public Image	mBoxImage_Bottom;
	public csPopupBoxOpen_EventReceiver mEventReceiver;
	
	/// <summary>
	/// Slots are grouped into rows of five, and each row has one base object in mLineBaseList.
	/// </summary>
	public List<csPopupBoxOpen_ItemSlot> mItemSlotList = new List<csPopupBoxOpen_ItemSlot> ();
	public List<GameObject> mLineBaseList = new List<GameObject> ();
	
	private int mItemCount;
	private bool mIsAnimationOver;
	/// <summary>
	/// Becomes true once every item is visible, either when the loop finishes or when the reveal is
	/// skipped; the next close press then really closes.
	/// </summary>
	private bool mIsOver;

	public delegate void PopupBoxOpenDone();
	public PopupBoxOpenDone OnPopupBoxOpenDone;

	public void ShowPopup( csPopupController _popupController, Dictionary<string, int> _rewardList, BoxType _boxType, PopupBoxOpenDone _listener = null )
	{
		// No csEventReceiver is passed, so completion is reported only through OnPopupBoxOpenDone.
		base.ShowPopup (_popupController, null, string.Empty);

		if (_listener != null)
			OnPopupBoxOpenDone += _listener;

		AudioController.Play("Basic_BoxCharge");

		if (_boxType == BoxType.BoxType_Equip) 
		{
			mBoxNameText.text = LO.String("Key_0070");
			mBoxImage_Top.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Box_k_1");
			mBoxImage_Bottom.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Box_k_2");
		}
		else if (_boxType == BoxType.BoxType_Equip_Oracle) 
		{
			mBoxNameText.text = LO.String("Key_2028");
			mBoxImage_Top.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Box_k_1");
			mBoxImage_Bottom.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Box_k_2");
		}
		else if (_boxType == BoxType.BoxType_Equip_Miracle) 
		{
			mBoxNameText.text = LO.String("Key_2027");
			mBoxImage_Top.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Box_l_1");
			mBoxImage_Bottom.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Box_l_2");
		}

		mIsOver = false;
		mIsAnimationOver = false;

		mEventReceiver.gameObject.SetActive (false);

		foreach(csPopupBoxOpen_ItemSlot item in mItemSlotList)
		{
			item.gameObject.SetActive(false);
		}

		foreach (GameObject obj in mLineBaseList)
			obj.SetActive (false);

		// Rewards beyond the slot count are dropped. For example, 7 rewards and 5 slots give 5.
		mItemCount = Mathf.Min( _rewardList.Count, mItemSlotList.Count);

		string[] keys = new string[_rewardList.Keys.Count];
		_rewardList.Keys.CopyTo(keys, 0);

		for( int i = 0 ; i < _rewardList.Count ; ++i )
		{
			if( i < mItemSlotList.Count )
			{
				mItemSlotList[i].SetItemInfo(keys[i], _rewardList[keys[i]]);
			}
		}

	}

	public void ShowItems()
	{
		mIsAnimationOver = true;
		mIsOver = false;

		foreach( csPopupBoxOpen_ItemSlot item in mItemSlotList )
		{
			item.gameObject.SetActive(false);
		}
		
		foreach( GameObject obj in mLineBaseList )
			obj.SetActive(false);
		
		// Stops any running loop before restarting it, so enabling the receiver again does not run
		// two reveals at once.
		StopCoroutine ("ShowItemLoop");
		StartCoroutine ("ShowItemLoop");
	}

	public void ButtonActionClose()
	{
		// Close is ignored until ShowItems has run.
		if( mIsAnimationOver == false )
			return;


		if( mIsOver )
		{
			CloseObject();
			return;
		}

		StopCoroutine ("ShowItemLoop");

		mIsOver = true;
		for (int i = 0; i < mItemCount; i++) 
		{
			// Each row base becomes active at its first item. For example, i=5 activates row 1 and
			// i=7 touches no row.
			if( i% 5 == 0)
				mLineBaseList[i/5].SetActive(true);

			mItemSlotList[i].gameObject.SetActive(true);
		}
	}

	public override void ButtonActionEscape ()
	{
		base.ButtonActionEscape ();

		ButtonActionClose ();
	}

	private IEnumerator ShowItemLoop()
	{
		for (int i = 0; i < mItemCount; i++) 
		{
			if( i% 5 == 0)
				mLineBaseList[i/5].SetActive(true);

			mItemSlotList[i].gameObject.SetActive(true);

			AudioController.Play("Basic_BoxOpen1");

			// Five items take about 1.5 seconds to reveal.
			yield return new WaitForSeconds(0.3f);
		}

		mIsOver = true;
	}

	public override void CloseObject ()
	{
		if (OnPopupBoxOpenDone != null)
			OnPopupBoxOpenDone ();

		// Clearing the delegate means the next ShowPopup starts with no listeners left from this
		// run.
		OnPopupBoxOpenDone = null;

		base.CloseObject ();


	}
}
