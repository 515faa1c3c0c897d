/*
 * Fills one requirement slot for a material or a currency and returns whether the player holds
 * enough, so a caller can combine results across slots. SetMaterialSlot looks up the held count
 * itself, while SetCostSlot is given both amounts. The notice mark is shown only when the need is
 * not met, and a slot that stands for nothing counts as met.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


using Valvivel;
using Valvivel.JSON;


public class csMaterialSlot : MonoBehaviour 
{
	public GameObject mYesBase = null;
	public GameObject mNoBase = null;

	public Image mItemGradeCover = null;
	public Image mItemIconImage = null;
	public Text mItemCountText = null;
	public GameObject mNoticeMark = null;



	public bool SetMaterialSlot( string _materialKey, int _needMaterialCnt )
	{
		// The literal text "null", not a null reference, marks an empty slot, and it reports true
		// so it never blocks a requirement.
		if( _materialKey == "null" )
		{
			mYesBase.SetActive( false );
			mNoBase.SetActive( true );
			mNoticeMark.SetActive( false );
			return true;
		}

		mYesBase.SetActive( true );
		mNoBase.SetActive( false );

		Dictionary<string, string> _itemInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Consumption_Item, _materialKey);
		
		mItemIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", _itemInfo["Icon"]);
		mItemGradeCover.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ItemBg2_" + _itemInfo["Class"]);

		int _haveItemCount = csCashItemInfoManager.GetInstance().GetItemCount(_materialKey).IntValue();
		
		// Shown as held/needed, with held in one colour when there is enough and in another when
		// short; e.g. 3 held of 5 needed shows 3/5 in the short colour and returns false.
		if(_haveItemCount >= _needMaterialCnt)
		{
			mItemCountText.text = string.Format("<color=#70E500FF>{0}</color>/{1}" , _haveItemCount, _needMaterialCnt);
			mNoticeMark.SetActive( false );
			return true;
		}
		else
		{
			mItemCountText.text = string.Format("<color=#CB4927FF>{0}</color>/{1}" , _haveItemCount, _needMaterialCnt);
			mNoticeMark.SetActive( true );
			return false;
		}
	}


	public bool SetCostSlot(csCashItemInfoManager.CashType _cashType, int _count, int _needCount )
	{
		mYesBase.SetActive( true );
		mNoBase.SetActive( false );

		mItemGradeCover.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ItemBg2_N");


		// Only gold and badge get an icon; any other cash type empties the slot and reports true,
		// like a missing material.
		switch( _cashType )
		{
		case csCashItemInfoManager.CashType.CashType_Gold:
			mYesBase.SetActive( true );
			mNoBase.SetActive( false );
			mItemIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Coin");
			break;
		case csCashItemInfoManager.CashType.CashType_Badge:
			mYesBase.SetActive( true );
			mNoBase.SetActive( false );
			mItemIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Honor");
			break;
		default:
			mYesBase.SetActive( false );
			mNoBase.SetActive( true );
			mNoticeMark.SetActive( false );
			return true;
		}

		// Cost slots show only the needed amount, not the held one.
		mItemCountText.text = _needCount.ToString();

		if(_count >= _needCount)
		{
			mNoticeMark.SetActive( false );
			return true;
		}
		else
		{
			mNoticeMark.SetActive( true );
			return false;
		}		
	}
	
}
