/*
 * Relic popup: it shows gold, badge and gem counts, switches between tab containers, and fills its
 * slot cells with the relic keys of the current slot page. Start registers ToggleAction on both
 * tab receivers. Tab changes and slot page selection both end in RefreshState. The info panels and
 * the inventory hide or replace the popup base while they are open. Cash texts are set in full by
 * RefreshCashState and one at a time by the cash change callback.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Valvivel;

public class csPopupRelic : csPopup
{
	[Header("▶ UI TOP")]
	public UnityEngine.GameObject mPopupBase;
	public UnityEngine.UI.Text mCurrentGoldText;
	public UnityEngine.UI.Text mBadgeText;
	public UnityEngine.UI.Text mGemText;
	
	public Toggle mDefaultToggle;
	public csToggleEventReceiver mEquipTab;
	public csToggleEventReceiver mBookTab;
	public csPopupRelic_Inventory mRelicInventory;
	public csPopupRelic_InfoItem mRelicItemInfo;
	public csPopupRelic_InfoItem mRelicItemInfo_Book;
	public csPopupRelic_Book mBookController;
	public UnityEngine.GameObject[] mTabObjectContainer;

	
	public List<csPopupRelic_Cell> mCellContainer = new List<csPopupRelic_Cell>();
	
	private int mCurrentSlotPageIndex;
	public int GetSlotPageIndex()
	{
		return mCurrentSlotPageIndex;
	}
	
	void Start ()
	{
		mEquipTab.SetMethod(new csToggleEventReceiver.ToggleOnEvent(ToggleAction));
		mBookTab.SetMethod(new csToggleEventReceiver.ToggleOnEvent(ToggleAction));
	}

	public override void ButtonActionEscape()
	{
		base.ButtonActionEscape();

		// Escape first closes whichever info panel is open, checking the equip one before the book
		// one, and keeps the popup open; only when neither panel is active does the popup itself
		// close.
		if( this.mRelicItemInfo.gameObject.active == true )
		{
			this.mRelicInventory.ButtonActionClose();
			return;
		}
		if( this.mRelicItemInfo_Book.gameObject.active == true )
		{
			this.mRelicItemInfo_Book.ButtonActionClose();
			return;
		}

		CloseObject();
	}
	
	public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener=null, string _tag="")
	{
		base.ShowPopup(_popupController,_listener,_tag);
		
		// If the default toggle is already on, RefreshState is called directly so the cells match
		// the current slot page.
		if ( mDefaultToggle.isOn == false ) { mDefaultToggle.isOn = true;}
		else
		{
			RefreshState();
		}
		
		RefreshCashState();
	}
	
	void ToggleAction(int _index)
	{
		// Only the container at _index stays active; e.g. _index 1 with two containers hides 0 and
		// shows 1.
		for ( int i=0; i<mTabObjectContainer.Length; i++ )
		{
			mTabObjectContainer[i].SetActive(i == _index);
		}
		
		if ( _index == 1 )
		{
			mBookController.ShowBookTab();
		}
		
		RefreshState();
	}
	
	
	public void RefreshState()
	{
		mCurrentSlotPageIndex = csRelicInfoManager.GetCurrentRelicSlot();
		List<string> keys = csRelicInfoManager.GetRelicKeyListSlotPage(mCurrentSlotPageIndex);
		
		// Cells past the end of the key list get an empty key; e.g. 3 keys and 5 cells leave cells
		// 3 and 4 with string.Empty, and keys past the cell count are ignored.
		for ( int i=0; i<mCellContainer.Count; i++ )
		{
			csPopupRelic_Cell cell = mCellContainer[i];
			if ( keys.Count > i )
			{
				cell.SettingRelicKey(keys[i]);
			}
			else
			{
				cell.SettingRelicKey(string.Empty);
			}
		}
	}
	
	public void SelectSlotPage( int _slot )
	{
		// Reselecting the page already shown does nothing; otherwise the manager stores the slot
		// and RefreshState reads it back.
		if ( _slot == mCurrentSlotPageIndex ) return;
		csRelicInfoManager.SetCurrentRelicSlot(_slot);
		RefreshState();
	}
	
	public void ShowRelicInventory()
	{
		mPopupBase.SetActive(false);
		mRelicInventory.ShowRelicInventory();
	}
	
	public void ShowRelicItemInfo( string _itemKey, GameObject _preObject )
	{
		// The equip info panel gets the caller's object as its previous object and leaves the base
		// visible.
		mRelicItemInfo.ShowPopupRelicInfo(_itemKey,false,_preObject);
	}
	
	public void ShowRelicItemInfo_Book( string _itemKey )
	{
		mPopupBase.SetActive(false);
		// The book info panel hides the base and receives it as the previous object.
		mRelicItemInfo_Book.ShowPopupRelicInfo(_itemKey,true,this.mPopupBase);
	}
	
	public void ButtonActionSetting()
	{
		mPopupController.ShowPopupSetting();
	}
	
	public void ButtonActionShop()
	{
		mPopupController.ShowPopupShop(2, string.Empty);
	}
	
	public override void RefreshCashState()
	{
		BigInteger gold = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold);
		BigInteger badge = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge);
		BigInteger gem = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem);
		
		mCurrentGoldText.text = csStringNumberConverter.CreateDigitString(gold);
		mBadgeText.text = csStringNumberConverter.CreateDigitString(badge);
		mGemText.text = csStringNumberConverter.CreateDigitString(gem);
	}
	
	protected override void OnCashChangeEventDelegate (csCashItemInfoManager.CashType _type, BigInteger _current)
	{
		base.OnCashChangeEventDelegate (_type, _current);
		
		string amount = csStringNumberConverter.CreateDigitString( _current);
		
		// Cash types other than these three leave every text unchanged.
		switch( _type )
		{
		case csCashItemInfoManager.CashType.CashType_Gold: mCurrentGoldText.text = amount; break;
		case csCashItemInfoManager.CashType.CashType_Badge: mBadgeText.text = amount; break;
		case csCashItemInfoManager.CashType.CashType_Gem: mGemText.text = amount; break;
		}
	}
}
