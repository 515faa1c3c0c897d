/*
 * Shows a reward popup for one league. RefreshUI maps the league key to a localized name and a
 * field icon, writes the honor, gem and key amounts, and picks the key icon. It then builds the
 * description from one of two localized format strings, passing the league name and _value.
 * Closing hides the panel and asks the ranking popup controller to refresh.
 */
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;

public class csPopupRanking_Reward : MonoBehaviour
{
	public csPopupRanking mRankingPopupController;
	public Image mFieldIconImage;
	public Text mHonorAmountText;
	public Text mGemAmountText;
	public Text mItemAmountText;
	public Image mItemGradeImage;
	public Image mItemIconImage;
	public Text mRewardDescText;

	public void RefreshUI( string _fieldKey , string _type , int _value , int _honorCount , int _gemCount , int _keyCount , csCashItemInfoManager.CashType _keyType )
	{
		gameObject.SetActive( true );

		// Stays empty for an unrecognized league key; in that case the description gets an empty
		// name and the field icon keeps its previous sprite.
		string fieldKey = string.Empty;
		switch( _fieldKey )
		{
		case "Gress_League":
			fieldKey = LO.String( "Key_0141" );
			mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty , "Ui_Icon_Worldmap" );
			break;
		case "Desert_League":
			fieldKey = LO.String( "Key_0142" );
			mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty , "Ui_Icon_Worldmap2" );
			break;
		case "Snowy_League":
			fieldKey = LO.String( "Key_0143" );
			mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty , "Ui_Icon_Worldmap4" );
			break;
		case "Fantasy_League":
			fieldKey = LO.String( "Key_0145" );
			mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty , "Ui_Icon_Worldmap5" );
			break;
		case "Lava_League":
			fieldKey = LO.String( "Key_0144" );
			mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty , "Ui_Icon_Worldmap6" );
			break;
		}

		mHonorAmountText.text = string.Format( "x{0}" , _honorCount );
		mGemAmountText.text = string.Format( "x{0}" , _gemCount );
		mItemAmountText.text = string.Format( "x{0}" , _keyCount );
		
		// A key type other than gold or silver leaves the item icon unchanged.
		switch( _keyType )
		{
		case csCashItemInfoManager.CashType.CashType_Key_Gold:
			mItemIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty , "Ui_Icon_GoldKey" );
			break;
		case csCashItemInfoManager.CashType.CashType_Key_Silver:
			mItemIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty , "Ui_Icon_Key" );
			break;
		}

		// Any _type other than "Percentage" uses the second format string, so "Rank" and
		// unexpected values are treated alike.
		if( _type == "Percentage" )
		{
			mRewardDescText.text = string.Format( LO.String( "Key_1675" ) , fieldKey , _value );
		}
		else
		{
			mRewardDescText.text = string.Format( LO.String( "Key_1674" ) , fieldKey , _value );
		}
	}

	/// <summary>
	/// Hides this panel first, then asks the owning popup to refresh its own UI.
	/// </summary>
	public void BUttonActionClose()
	{
		gameObject.SetActive( false );

		mRankingPopupController.RefreshUI();
	}
}
