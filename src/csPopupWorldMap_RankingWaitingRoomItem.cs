/*
 * Fills one hero slot of the ranking waiting room from a hero key: an empty key shows the disabled
 * view, otherwise the slot shows a working-in-building cover, grade frame, reinforcement stars,
 * portrait and role icon. Data comes from csHeroInfoManager, csCashItemInfoManager and the hero
 * table of csGameInfoManager, and OnEnable reapplies the stored key so a re-enabled slot redraws
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupWorldMap_RankingWaitingRoomItem : MonoBehaviour
{
	public GameObject		mEnable;				// ArrayElement 의 On Off 동작.
	public GameObject		mDisable;				// ArrayElement 의 On Off 동작.

	public Image			mGradeBackgroundImage;	// 히어로 배경 이미지.
	public Image			mGradeForegroundImage;	// 히어로 전경 이미지.

	public Image			mHeroIconImage;			// 히어로 얼굴 이미지.
	public Text				mHeroManaText;			// 히어로 마나 코스트.
	public Image			mHeroTypeImage;			// 히어로 역할별 이미지.

	public GameObject		mCoverBaseObject;		// 히어로 커버 베이스.
	public Text				mHeroUseableStateText;	// 현재 히어로 사용 여부.

	public string mHeroKey = string.Empty ;			// HeroKey

	/// <summary>
	/// Must hold at least one image, because the star math below divides by its count.
	/// </summary>
	public List<Image>		mStarContainer = new List<Image>() ;

	private void OnEnable()
	{
		SetHeroInfo( mHeroKey ) ;
	}

	/// <summary>
	/// Stores the key first so OnEnable can redraw the same hero later.
	/// </summary>
	public void SetHeroInfo( string _heroKey )
	{
		mHeroKey = _heroKey ;

		if( mHeroKey == string.Empty )
		{
			mEnable.SetActive( false ) ;
			mDisable.SetActive( true ) ;
			return ;
		}

		mEnable.SetActive( true ) ;
		mDisable.SetActive( false ) ;
		string isCheck = csHeroInfoManager.GetHeroWorkingBuilding( mHeroKey ) ;
		// A non-empty building key means the hero is busy there, so the cover with its status text
		// is shown.
		if( isCheck != string.Empty )
		{
			mCoverBaseObject.SetActive( true ) ;
			mHeroUseableStateText.text = LO.TempString( "<color=#FF0045FF>일하는중</color>" ) ;
		}
		else
		{
			mCoverBaseObject.SetActive( false ) ;
		}

		// HeroInfoManager 를 통해 Hero Grade 표시.
		string grade = csHeroInfoManager.GetCurrentHeroGrade( mHeroKey ) ;
		// An unknown or null grade leaves the previous frame sprites in place.
		if( grade != null )
		{
			switch (grade) {
			case "C":
				mGradeBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle", "HeroCard_bg_common" ) ;
				mGradeForegroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle", "HeroCard_outline_common" ) ;
				break;
			case "R":
				mGradeBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle", "HeroCard_bg_rare" ) ;
				mGradeForegroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle", "HeroCard_outline_rare" ) ;
				break;
			case "E":
				mGradeBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle", "HeroCard_bg_epic" ) ;
				mGradeForegroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle", "HeroCard_outline_epic" ) ;
				break;
			case "U":
				mGradeBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle", "HeroCard_bg_unique" ) ;
				mGradeForegroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle", "HeroCard_outline_unique" ) ;
				break;
			case "L":
				mGradeBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle", "HeroCard_bg_legend" ) ;
				mGradeForegroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle", "HeroCard_outline_legend" ) ;
				break;
			case "Ex":
				mGradeBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle", "HeroCard_bg_EX" ) ;
				mGradeForegroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle", "HeroCard_outline_EX" ) ;
				break;
			}
		}

		int count = csCashItemInfoManager.GetInstance().GetItemCount( mHeroKey + "_Reinforce").IntValue() ;
		// Stars cycle through the container and each full cycle raises the star sprite level. With
		// 5 images: count 7 → (6 % 5) + 1 = 2 stars at level 6 / 5 = 1; count 5 → 5 stars at level
		// 0; count 0 → (-1 % 5) + 1 = 0 stars, and Max keeps the level at 0.
		int starCount = (count - 1) % mStarContainer.Count + 1 ;
		int enhanceLevel = Mathf.Max( 0, (count - 1) / mStarContainer.Count ) ;

		Sprite upgrade_star = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , string.Format( "Ui_Icon_Star_{0}", enhanceLevel ) ) ;
		// Every image gets the same level sprite; only the first starCount of them stay active.
		for( int i = 0 ; i < mStarContainer.Count ; ++i ) {
			mStarContainer[ i ].sprite = upgrade_star ;
			mStarContainer[ i ].gameObject.SetActive( i < starCount ) ;
		}

		Dictionary<string , string> tableData = csSingleton< csGameInfoManager >.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Hero , mHeroKey ) ;

		// The hero's table row must contain Img_Key and Role, or the dictionary indexer throws.
		string heroIconKey = tableData["Img_Key"] ;
		mHeroIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "iconcharacter.assetBundle", heroIconKey ) ;

		mHeroTypeImage.sprite = csUIResourcesUtill.Get_Hero_Type_Icon_Sprite( tableData["Role"] ) ;
	}
}
