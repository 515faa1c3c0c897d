/*
 * Draws one hero slot. For a record, it looks up the hero table row by HeroKey for the icon and
 * role icon, picks the card background and outline by grade letter, shows the level, and turns the
 * reinforce count into a number of visible stars and a star sprite tier. A null record hides the
 * details and shows an empty card.
 */
using System.Collections.Generic;
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;

public class csPopupRanking_UserInfo_Item : MonoBehaviour
{
	public csPopupRanking mRankingPopupController;

	public Image mHeroBgImage;
	public Image mHeroIconImage;
	public Image mHeroOuLineImage;
	public Image mCharacterTypeImage;
	public Text mLevelText;

	public List<Image> mStarContainer = new List<Image>();

	public void SetHeroInfo( JSONObject _heroInfo )
	{
		if( _heroInfo != null )
		{
			string heroKey = _heroInfo.GetField( "HeroKey" ).str;

			mHeroIconImage.gameObject.SetActive( true );
			mLevelText.gameObject.SetActive( true );
			mCharacterTypeImage.gameObject.SetActive( true );

			// The table row is indexed by "Img_Key" and "Role" below; a Dictionary throws
			// KeyNotFoundException if either key is missing.
			Dictionary<string , string> heroInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Hero , heroKey );

			mHeroIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle" , heroInfo[ "Img_Key" ] );
			mCharacterTypeImage.sprite = csUIResourcesUtill.Get_Hero_Type_Icon_Sprite( heroInfo[ "Role" ] );

			// A grade string other than the six listed leaves the previous background and outline
			// sprites in place.
			switch( csHeroInfoManager.GetCurrentHeroGrade( heroKey ) )
			{
			case "C":
				mHeroBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle" , "HeroCard_bg_common" );
				mHeroOuLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle" , "HeroCard_outline_common" );
				break;
			case "R":
				mHeroBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle" , "HeroCard_bg_rare" );
				mHeroOuLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle" , "HeroCard_outline_rare" );
				break;
			case "E":
				mHeroBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle" , "HeroCard_bg_epic" );
				mHeroOuLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle" , "HeroCard_outline_epic" );
				break;
			case "U":
				mHeroBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle" , "HeroCard_bg_unique" );
				mHeroOuLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle" , "HeroCard_outline_unique" );
				break;
			case "L":
				mHeroBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle" , "HeroCard_bg_legend" );
				mHeroOuLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle" , "HeroCard_outline_legend" );
				break;
			case "Ex":
				mHeroBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle" , "HeroCard_bg_EX" );
				mHeroOuLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle" , "HeroCard_outline_EX" );
				break;
			}

			mLevelText.text = string.Format( "LV {0}" , _heroInfo.GetField( "HeroLevel" ).str );
			int reinforceCount = int.Parse( _heroInfo.GetField( "HeroReinforce" ).str );
			// Stars cycle through the container, and each full cycle raises the sprite tier. With
			// 5 star images and reinforce 7, 2 stars are shown and "Ui_Icon_Star_1" is used;
			// reinforce 5 shows 5 stars at tier 0. Reinforce 0 gives (-1 % 5) + 1 = 0 visible
			// stars and tier 0. An empty container causes a division by zero.
			int targetStarIndex = ( reinforceCount - 1 ) % ( mStarContainer.Count ) + 1;
			int highLevel = Mathf.Max( 0 , ( reinforceCount - 1 ) / mStarContainer.Count );

			Sprite starSprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>
			(
				"commonuinew.assetBundle" ,
				string.Format( "Ui_Icon_Star_{0}" , highLevel )
			);

			// Every star gets the same tier sprite, and only the first targetStarIndex stars are
			// active.
			for( int i = 0 ; i < mStarContainer.Count ; i++ )
			{
				mStarContainer[ i ].sprite = starSprite;
				mStarContainer[ i ].gameObject.SetActive( i < targetStarIndex );
			}
		}
		else
		{
			mHeroIconImage.gameObject.SetActive( false );
			mLevelText.gameObject.SetActive( false );
			mCharacterTypeImage.gameObject.SetActive( false );

			// An empty slot shows no stars, no level, no role icon and no hero icon, only the
			// empty card art.
			foreach( var starObeject in mStarContainer )
			{
				starObeject.gameObject.SetActive( false );
			}

			mHeroBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle" , "HeroCard_bg_empty" );
			mHeroOuLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle" , "HeroCard_outline_empty" );
		}
	}

	/// <summary>
	/// Brings the base popup back and hides this object.
	/// </summary>
	public void ButtonActionClose()
	{
		mRankingPopupController.mPopupBase.SetActive( true );
		gameObject.SetActive( false );
	}
}
