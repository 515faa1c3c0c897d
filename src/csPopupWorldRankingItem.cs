/*
 * Renders one row of a recycled world-ranking list: Reload is called with a row index, pulls that
 * row's record from the owning csPopupWorldRanking, alternates the background by index parity and
 * hands the record to RefreshUI, which sets the tier icon, name, points and rank styling.
 */
using OneP.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupWorldRankingItem : InfinityBaseItem {
	public csPopupWorldRanking mWorldRankingPopup ;

	public GameObject mBG_0 ;
	public GameObject mBG_1 ;
	public GameObject mFlagBase ;

	public Text mRankText ;
	public Image mTierImage ;
	public Image mHeroImage ;
	public GameObject mMyHeroMark ;

	public Text mUserNameText ;
	public Text mScoreText ;

	System.Collections.Generic.Dictionary< string , string > mInfo = new System.Collections.Generic.Dictionary<string, string>() ;

	public override void Reload( InfinityScrollView infinity , int _index )
	{
		base.Reload( infinity , _index ) ;
		// When the popup returns null the row's texts and icons keep whatever an earlier index
		// left in them; only the background is updated.
		mInfo = mWorldRankingPopup.GetRankingInfo( _index ) ;
		if( _index % 2 == 0 )
		{
			mBG_0.SetActive( true ) ;
			mBG_1.SetActive( false ) ;
		}
		else
		{
			mBG_0.SetActive( false ) ;
			mBG_1.SetActive( true ) ;
		}

		if ( mInfo != null )
		{
			RefreshUI( mInfo ) ;
			mMyHeroMark.SetActive( false );
			// The mark is reset first because rows are reused, then shown only when the row's user
			// id equals the id saved in PlayerPrefs.
			if( mInfo[ "USER_ID" ] == PlayerPrefs.GetString( "UserId" ) )
				mMyHeroMark.SetActive( true ) ;
		}
	}

	public void RefreshUI( Dictionary<string, string> _info )
	{
		mInfo = _info ;

		if ( mInfo != null )
		{
			// An unknown tier letter keeps the previous sprite.
			switch ( mInfo[ "RANK_NAME" ] )
			{
			case "C":
				mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_6" );
				break;
			case "H":
				mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_5" );
				break;
			case "M":
				mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_4" );
				break;
			case "P":
				mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_3" );
				break;
			case "G":
				mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_2" );
				break;
			case "S":
				mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank_1" );
				break;
			case "B":
				mTierImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_icon_Rank" );
				break;
			default:
				break;
			}

			mUserNameText.text = mInfo[ "NICK" ] ;
			mScoreText.text = string.Format( "{0} P", mInfo[ "RANK_POINT" ] ) ;

			mRankText.text = mInfo[ "RANK" ] ;
			// Ranks "1" to "3" each get their own colour and the flag; every other rank text gets
			// one shared colour and hides the flag.
			switch ( mRankText.text )
			{
			case "1":
				mRankText.color = new Color( 0xFF / 255.0f, 0xBA / 255.0f, 0x00 / 255.0f ) ;
				mFlagBase.SetActive( true ) ;
				break;
			case "2":
				mRankText.color = new Color( 0xD8 / 255.0f, 0xD6 / 255.0f, 0xCD / 255.0f ) ;
				mFlagBase.SetActive( true ) ;
				break;
			case "3":
				mRankText.color = new Color( 0xE1 / 255.0f, 0x87 / 255.0f, 0x42 / 255.0f ) ;
				mFlagBase.SetActive( true ) ;
				break;
			default:
				mRankText.color = new Color( 0xAC / 255.0f, 0xA9 / 255.0f, 0x96 / 255.0f ) ;
				mFlagBase.SetActive( false ) ;
				break;
			}
		}
	}
}
