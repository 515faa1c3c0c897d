/*
 * Fills one row of the current-ranking list from a row index: indexes 0–2 are individual ranks 1–3
 * and indexes 3–6 are percentage bands. Rank rows fetch a user record from the ranking controller
 * and show rank, score and nickname, with the detail button enabled only when a record exists.
 * Band rows show a band label instead. Both kinds of row end in SetReward, which turns the league
 * name, reward kind and value into honor, gem and key amounts plus a key type, and RefreshUI
 * writes those to the reward texts and icon. The stored record is what ButtonActionShowDetail
 * later passes to the popup controller.
 */
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;

public class csPopupRanking_CurrentRankingInfo_InfoCell : MonoBehaviour
{
	/// <summary>
	/// Owning controller; it supplies the user records, the league name used for reward lookup, and
	/// the popup controller that opens the detail view.
	/// </summary>
	public csPopupRanking_CurrentRankingInfo mRankingInfoController;
	public Text mRankText;
	public Text mScoreText;
	public Text mUserNameText;
	public GameObject mDetailButton;

	public GameObject mRewardBlackCover;
	public Text mRewardHonorCountText;
	public Text mRewardGemCountText;
	public Image mRewardItemCountImage;
	public Text mRewardItemCountText;

	/// <summary>
	/// Record for this row's user; it is assigned only on rank rows (indexes 0–2), and a null value
	/// hides the detail button and makes ButtonActionShowDetail do nothing.
	/// </summary>
	private JSONObject mUserInfo;

	/// <summary>
	/// Indexes above 6 only set the cover, and the texts and rewards keep whatever they showed
	/// before.
	/// </summary>
	public void SetInfo( int _index , bool _isRealMode )
	{
		// The cover is shown exactly when _isRealMode is false.
		mRewardBlackCover.SetActive( !_isRealMode );

		// Indexes 0, 1 and 2 are shown as ranks 1, 2 and 3 (see RefreshUI_UserData).
		if( _index < 3 )
		{
			mUserInfo = mRankingInfoController.GetUserInfo( _index );
			RefreshUI_UserData( _index );
		}
		else if( _index == 3 )
		{
			// Band rows pass the band's upper bound to SetReward, so index 3 gives 10, 4 gives 30,
			// 5 gives 60 and 6 gives 100.
			mScoreText.text = string.Format( "{0} ~ 10%" , LO.String( "Key_1942" ) );
			SetReward( mRankingInfoController.GetFieldType() , "Percentage" , 10 );
		}
		else if( _index == 4 )
		{
			mScoreText.text = string.Format( "{0} 10% ~ 30%" , LO.String( "Key_1942" ) );
			SetReward( mRankingInfoController.GetFieldType() , "Percentage" , 30 );
		}
		else if( _index == 5 )
		{
			mScoreText.text = string.Format( "{0} 30% ~ 60%" , LO.String( "Key_1942" ) );
			SetReward( mRankingInfoController.GetFieldType() , "Percentage" , 60 );
		}
		else if( _index == 6 )
		{
			mScoreText.text = string.Format( "{0} 60% ~ 100%" , LO.String( "Key_1942" ) );
			SetReward( mRankingInfoController.GetFieldType() , "Percentage" , 100 );
		}
	}

	/// <summary>
	/// The displayed rank is one-based, so index 0 shows "1" and index 2 shows "3".
	/// </summary>
	private void RefreshUI_UserData( int _index )
	{
		mRankText.text = ( _index + 1 ).ToString();

		if( mUserInfo != null )
		{
			// POINT arrives as a string and goes through the digit formatter; USER_NICK is run
			// through the HTTP manager's decoder before display.
			mScoreText.text = csStringNumberConverter.CreateDigitString( mUserInfo.GetField( "POINT" ).str );
			mUserNameText.text = csSolrofenHttpManager.GetInstance().DecodeEncodedNonAsciiCharacters( mUserInfo.GetField( "USER_NICK" ).str );

			mDetailButton.SetActive( true );
		}
		else
		{
			// With no record the row still shows its rank and reward, but with placeholder texts
			// and no detail button.
			mScoreText.text = "-";
			mUserNameText.text = "USERNAME";
			mDetailButton.SetActive( false );
		}

		// The reward uses the same one-based rank, so index 1 looks up the "Rank" 2 rewards.
		SetReward( mRankingInfoController.GetFieldType() , "Rank" , _index + 1 );
	}

	public void ButtonActionShowDetail()
	{
		if( mUserInfo != null )
		{
			mRankingInfoController.mRankingPopupController.ButtonActionShowUserInfo( mUserInfo );
		}
	}

	/// <summary>
	/// Looks up rewards in a nested switch, first on _type ("Rank" or "Percentage"), then on
	/// _value, then on the league name in _field. Any combination that matches no case leaves 0
	/// honor, 0 gems, 0 keys and a silver key, and RefreshUI is still called, so the row shows
	/// "x0". For example, ("Desert_League", "Rank", 2) gives 1700 honor, 180 gems and 9 gold keys.
	/// </summary>
	private void SetReward( string _field , string _type , int _value )
	{
		int honorCount = 0;
		int gemCount = 0;
		int itemCount = 0;

		// Default key type, kept when no league case matches.
		csCashItemInfoManager.CashType itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;

		switch( _type )
		{
		// Only ranks 1, 2 and 3 have cases, so any other rank keeps the zero defaults.
		case "Rank":
		{
			switch( _value )
			{
			case 1:
			{
				switch( _field )
				{
				case "Gress_League":
					honorCount = 2800;
					gemCount = 250;
					itemCount = 10;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Desert_League":
					honorCount = 3400;
					gemCount = 300;
					itemCount = 11;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Snowy_League":
					honorCount = 4000;
					gemCount = 350;
					itemCount = 12;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Fantasy_League":
					honorCount = 4600;
					gemCount = 400;
					itemCount = 13;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Lava_League":
					honorCount = 5000;
					gemCount = 450;
					itemCount = 15;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				}
			}
			break;
			case 2:
			{
				switch( _field )
				{
				case "Gress_League":
					honorCount = 1400;
					gemCount = 150;
					itemCount = 8;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Desert_League":
					honorCount = 1700;
					gemCount = 180;
					itemCount = 9;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Snowy_League":
					honorCount = 2000;
					gemCount = 200;
					itemCount = 10;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Fantasy_League":
					honorCount = 2300;
					gemCount = 260;
					itemCount = 11;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Lava_League":
					honorCount = 2500;
					gemCount = 280;
					itemCount = 12;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				}
			}
			break;
			case 3:
			{
				switch( _field )
				{
				case "Gress_League":
					honorCount = 840;
					gemCount = 100;
					itemCount = 6;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Desert_League":
					honorCount = 1020;
					gemCount = 120;
					itemCount = 7;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Snowy_League":
					honorCount = 1200;
					gemCount = 150;
					itemCount = 8;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Fantasy_League":
					honorCount = 1380;
					gemCount = 170;
					itemCount = 9;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Lava_League":
					honorCount = 1500;
					gemCount = 180;
					itemCount = 10;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				}
			}
			break;
			}
		}
		break;
		// Bands 10, 30 and 60 have their own cases, and every other value, including the 100 sent
		// for index 6, falls to the default branch. For example, "Lava_League" with value 100
		// gives 435 honor, 50 gems and 7 silver keys.
		case "Percentage":
		{
			switch( _value )
			{
			// The top band and all rank rewards give gold keys; the lower bands give silver keys.
			case 10:
			{
				switch( _field )
				{
				case "Gress_League":
					honorCount = 700;
					gemCount = 85;
					itemCount = 3;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Desert_League":
					honorCount = 850;
					gemCount = 90;
					itemCount = 4;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Snowy_League":
					honorCount = 1000;
					gemCount = 100;
					itemCount = 5;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Fantasy_League":
					honorCount = 1150;
					gemCount = 120;
					itemCount = 6;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				case "Lava_League":
					honorCount = 1250;
					gemCount = 140;
					itemCount = 7;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Gold;
					break;
				}
			}
			break;
			case 30:
			{
				switch( _field )
				{
				case "Gress_League":
					honorCount = 560;
					gemCount = 60;
					itemCount = 10;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;
					break;
				case "Desert_League":
					honorCount = 680;
					gemCount = 65;
					itemCount = 11;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;
					break;
				case "Snowy_League":
					honorCount = 800;
					gemCount = 80;
					itemCount = 12;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;
					break;
				case "Fantasy_League":
					honorCount = 920;
					gemCount = 100;
					itemCount = 13;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;
					break;
				case "Lava_League":
					honorCount = 1000;
					gemCount = 105;
					itemCount = 15;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;
					break;
				}
			}
			break;
			case 60:
			{
				switch( _field )
				{
				case "Gress_League":
					honorCount = 350;
					gemCount = 40;
					itemCount = 7;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;
					break;
				case "Desert_League":
					honorCount = 425;
					gemCount = 50;
					itemCount = 8;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;
					break;
				case "Snowy_League":
					honorCount = 500;
					gemCount = 60;
					itemCount = 9;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;
					break;
				case "Fantasy_League":
					honorCount = 575;
					gemCount = 70;
					itemCount = 10;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;
					break;
				case "Lava_League":
					honorCount = 625;
					gemCount = 75;
					itemCount = 12;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;
					break;
				}
			}
			break;
			// Reached for any percentage value other than 10, 30 or 60.
			default:
			{
				switch( _field )
				{
				case "Gress_League":
					honorCount = 245;
					gemCount = 30;
					itemCount = 3;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;
					break;
				case "Desert_League":
					honorCount = 300;
					gemCount = 35;
					itemCount = 4;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;
					break;
				case "Snowy_League":
					honorCount = 350;
					gemCount = 40;
					itemCount = 5;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;
					break;
				case "Fantasy_League":
					honorCount = 400;
					gemCount = 45;
					itemCount = 6;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;
					break;
				case "Lava_League":
					honorCount = 435;
					gemCount = 50;
					itemCount = 7;
					itemType = csCashItemInfoManager.CashType.CashType_Key_Silver;
					break;
				}
			}
			break;
			}
		}
		break;
		}

		RefreshUI( honorCount , gemCount , itemCount , itemType );
	}

	/// <summary>
	/// Public entry that also re-activates the cell. Amounts are written with an "x" prefix, and a
	/// key type other than gold or silver leaves the previous icon sprite in place.
	/// </summary>
	public void RefreshUI( int _honorCount , int _gemCount , int _keyCount , csCashItemInfoManager.CashType _keyType )
	{
		gameObject.SetActive( true );

		mRewardHonorCountText.text = string.Format( "x{0}" , _honorCount );
		mRewardGemCountText.text = string.Format( "x{0}" , _gemCount );
		mRewardItemCountText.text = string.Format( "x{0}" , _keyCount );

		switch( _keyType )
		{
		case csCashItemInfoManager.CashType.CashType_Key_Gold:
			mRewardItemCountImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty , "Ui_Icon_GoldKey" );
			break;

		case csCashItemInfoManager.CashType.CashType_Key_Silver:
			mRewardItemCountImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty , "Ui_Icon_Key" );
			break;
		}
	}

}
