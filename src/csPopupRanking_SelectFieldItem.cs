/*
 * One entry of the league selection scroll list. Reload maps indexes 0–4 to a stage type, then
 * shows and refreshes the entry; any other index hides it. RefreshUI sets the league name and
 * icon, reads that league's user count from the popup controller's count record, and picks one of
 * three localized labels by threshold. The select button opens the ranking popup for the stored
 * stage type.
 */
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;

public class csPopupRanking_SelectFieldItem : InfinityBaseItem 
{
	public csPopupRanking mRankingPopupController;
	public Text mFieldNameText;
	public Image mFieldIconImage;
	public Text mNumberText;

	/// <summary>
	/// Starts as STAGETYPE_END; an entry hidden by the default branch of Reload keeps whatever type
	/// it had before.
	/// </summary>
	private csStageController.STAGETYPE mStageType = csStageController.STAGETYPE.STAGETYPE_END;

	public override void Reload( InfinityScrollView infinity , int _index )
	{
		base.Reload( infinity , _index );

		switch( _index )
		{
		case 0:
			mStageType = csStageController.STAGETYPE.STAGETYPE_GRASS;
			this.gameObject.SetActive( true );
			RefreshUI();
			break;
		case 1:
			mStageType = csStageController.STAGETYPE.STAGETYPE_DESERT;
			this.gameObject.SetActive( true );
			RefreshUI();
			break;
		case 2:
			mStageType = csStageController.STAGETYPE.STAGETYPE_SNOWY;
			this.gameObject.SetActive( true );
			RefreshUI();
			break;
		case 3:
			mStageType = csStageController.STAGETYPE.STAGETYPE_FANTASY;
			this.gameObject.SetActive( true );
			RefreshUI();
			break;
		case 4:
			mStageType = csStageController.STAGETYPE.STAGETYPE_LAVA;
			this.gameObject.SetActive( true );
			RefreshUI();
			break;
		default:
			this.gameObject.SetActive( false );
			break;
		}
	}

	private void RefreshUI()
	{
		int userCount = 0;

		switch( mStageType )
		{
		case csStageController.STAGETYPE.STAGETYPE_GRASS:
			mFieldNameText.text = LO.String( "Key_0141" );
			mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty , "Ui_Icon_Worldmap" );
			// The count is read as a string and parsed, so int.Parse throws if the field is not an
			// integer string.
			userCount = int.Parse( mRankingPopupController.GetUserCountInfo().GetField( "Gress_League" ).str );
			break;
		case csStageController.STAGETYPE.STAGETYPE_DESERT:
			mFieldNameText.text = LO.String( "Key_0142" );
			mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty , "Ui_Icon_Worldmap2" );
			userCount = int.Parse( mRankingPopupController.GetUserCountInfo().GetField( "Desert_League" ).str );
			break;
		case csStageController.STAGETYPE.STAGETYPE_SNOWY:
			mFieldNameText.text = LO.String( "Key_0143" );
			mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty , "Ui_Icon_Worldmap4" );
			userCount = int.Parse( mRankingPopupController.GetUserCountInfo().GetField( "Snowy_League" ).str );
			break;
		case csStageController.STAGETYPE.STAGETYPE_FANTASY:
			mFieldNameText.text = LO.String( "Key_0145" );
			mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty , "Ui_Icon_Worldmap5" );
			userCount = int.Parse( mRankingPopupController.GetUserCountInfo().GetField( "Fantasy_League" ).str );
			break;
		case csStageController.STAGETYPE.STAGETYPE_LAVA:
			mFieldNameText.text = LO.String( "Key_0144" );
			mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty , "Ui_Icon_Worldmap6" );
			userCount = int.Parse( mRankingPopupController.GetUserCountInfo().GetField( "Lava_League" ).str );
			break;
		}

		// Thresholds are inclusive: 70 or fewer gets the first label, 71–150 the second, and 151
		// or more the third. A stage type matching no case leaves the count at 0, which gives the
		// first label.
		if( userCount <= 70 )
		{
			mNumberText.text = LO.String( "Key_1697" );
		}
		else if( userCount <= 150 )
		{
			mNumberText.text = LO.String( "Key_1698" );
		}
		else
		{
			mNumberText.text = LO.String( "Key_1699" );
		}
	}

	public void ButtonActionDetail()
	{

	}

	/// <summary>
	/// Sends the type set by the last matching Reload, or STAGETYPE_END if none matched.
	/// </summary>
	public void ButtonActionSelect()
	{
		mRankingPopupController.ShowRankingPopup( mStageType );
	}
}
