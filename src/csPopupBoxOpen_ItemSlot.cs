/*
 * Fills one reward slot from a reward key and a count. Five fixed currency keys each set a sprite
 * on either the money image or the item image. Any other key is sorted by the text before its
 * first underscore into equipment, spell card, hero or consumable, and each of these reads its own
 * table. Only the equipment branch calls ShowEffectGrade, so the other branches leave any existing
 * effect in place.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupBoxOpen_ItemSlot : MonoBehaviour 
{
	public Image mItemBgImage = null;
	public Image mItemImage = null;
	public Image mMoneyImage = null;
	public Text mItemCountText = null;
	public Text mItemNameText = null;

	public GameObject mItemEffect = null;

	public void SetItemInfo( string _itemKey, int _count)
	{
		// The count is shown after an x, e.g. 5 becomes x5, for every key, including keys that
		// match nothing.
		mItemCountText.text = "x" + _count;

		// Each matched case leaves exactly one of the money image and the item image visible.
		switch( _itemKey )
		{
		case "PLAYER_GOLD" :
			mMoneyImage.gameObject.SetActive(true);
			mItemImage.gameObject.SetActive(false);
			mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ItemBg");
			mMoneyImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Coin");
			mItemNameText.text = LO.String("Key_0156");
			break;
		case "PLAYER_BADGE" :
			mMoneyImage.gameObject.SetActive(true);
			mItemImage.gameObject.SetActive(false);
			mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ItemBg");
			mMoneyImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Honor");
			mItemNameText.text = LO.String("Key_0157");
			break;
		case "PLAYER_GEM" :
			mMoneyImage.gameObject.SetActive(true);
			mItemImage.gameObject.SetActive(false);
			mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ItemBg");
			mMoneyImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Diamond");
			mItemNameText.text = LO.String("Key_0158");
			break;
		case "PLAYER_KEY_SILVER":
			mMoneyImage.gameObject.SetActive(false);
			mItemImage.gameObject.SetActive(true);
			mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ItemBg");
			mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Key");
			mItemNameText.text = LO.String("Key_0159");
			break;
		case "PLAYER_KEY_GOLD":
			mMoneyImage.gameObject.SetActive(false);
			mItemImage.gameObject.SetActive(true);
			mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ItemBg");
			mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_GoldKey");
			mItemNameText.text = LO.String("Key_0160");
			break;
		default :
			// A key with no underscore splits to itself, so it matches only if it equals a code;
			// an unmatched code leaves the images and name from before.
			string _code = _itemKey.Split('_')[0];
			switch( _code )
			{
			case "Eq":
			{
				Dictionary<string, string> _infoData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, _itemKey );
				// A key that is not found in the table leaves the slot's earlier images and name
				// unchanged.
				if ( _infoData != null )
				{
					mMoneyImage.gameObject.SetActive(false);
					mItemImage.gameObject.SetActive(true);
					// The equipment grade both picks the effect and ends the background sprite
					// name, e.g. grade E gives Ui_Icon_Itembg_E.
					string _grade = csEquipInfoManager.GetInitEquipGrade(_itemKey);

					ShowEffectGrade(_grade);

					mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_" + _grade);
					mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", _infoData[ "Icon" ]);
					mItemNameText.text = LO.String( _infoData ["Name"] );
				}
			}
				break;
			case "Re":
			{
				Dictionary<string, string> _infoData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card, _itemKey );
				if ( _infoData != null )
				{
					mMoneyImage.gameObject.SetActive(false);
					mItemImage.gameObject.SetActive(true);
					
					mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ItemBg");
					// Spell card icons load from the common UI bundle, not the item icon bundle.
					mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", _infoData[ "Icon" ]);
					mItemNameText.text = LO.String( _infoData ["Name"] );
				}
			}
				break;
			case "Hero":
			{
				Dictionary<string, string> _infoData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _itemKey );
				if ( _infoData != null )
				{
					mMoneyImage.gameObject.SetActive(false);
					mItemImage.gameObject.SetActive(true);
					
					// The hero background follows the hero's current grade, and the picture comes
					// from the Post_Image column.
					mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_" + csHeroInfoManager.GetCurrentHeroGrade(_itemKey) );
					mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", _infoData[ "Post_Image" ]);
					mItemNameText.text = LO.String( _infoData ["Name"] );
				}
			}
				break;
			case "Item":
			{
				Dictionary<string, string> _infoData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Consumption_Item, _itemKey );
				if ( _infoData != null )
				{
					mMoneyImage.gameObject.SetActive(false);
					mItemImage.gameObject.SetActive(true);
					
					// The Class column of the consumable row names the background.
					mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_" + _infoData["Class"] );
					mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", _infoData[ "Icon" ]);
					mItemNameText.text = LO.String( _infoData ["Name"] );
				}
			}
				break;
			}
			break;
		}					
	}


	/// <summary>
	/// Replaces any effect on the slot. The old one is destroyed first so repeated calls do not
	/// stack, and only grades E, EX and U create a new one; any other grade, including an empty
	/// one, just clears it.
	/// </summary>
	public void ShowEffectGrade( string _grade )
	{
		if(mItemEffect != null)
		{
			Destroy( mItemEffect );
			mItemEffect = null;
		}

		string _prefabKey = string.Empty;

		if(_grade == "E")
		{
			_prefabKey = "FX_Epic_Equip";
		}
		else if(_grade == "EX")
		{
			_prefabKey = "FX_Ex_Equip";
		}
		else if(_grade == "U")
		{
			_prefabKey = "FX_Unique_Equip";
		}

		if( _prefabKey == string.Empty )
			return;
		
		
		// The effect comes from the named prefab with this slot's object passed in, and its local
		// position is then zeroed so it sits at its parent's origin.
		mItemEffect = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString( _prefabKey, "Effect", this.gameObject );
		mItemEffect.transform.localPosition = Vector2.zero;
	}

}
