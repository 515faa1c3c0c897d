/*
 * Shows one reward card inside a selection popup and applies its reward when chosen.
 * SetRewardCardType stores the card kind and immediately calls RefreshUI, which loads the
 * background and icon sprites and the localized name for that kind. ButtonActionSelectCard reads
 * the same stored kind and acts through the shared csPlayGameController instance. Most kinds close
 * the owning popup first and then call the stage controller's BigWaveCheck, while some hand off to
 * a follow-up popup instead. ButtonActionShowDetail toggles a detail panel with text for the
 * current kind, and the HideDetail coroutine closes that panel after three real-time seconds.
 * mSelectPopupController must be assigned before a card is selected, because every selection path
 * uses it.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

using System.Collections.Generic;
using Valvivel.JSON;

public class csPopupSelectRewardCard_Item : MonoBehaviour
{
	/// <summary>
	/// Owning popup. Selection uses it to close the popup and, through its mPopupController, to
	/// open the follow-up hero, compose or spell card popups.
	/// </summary>
	public csPopupSelectRewardCard	mSelectPopupController = null;

	public Image	mCardImage = null;
	public Image	mIconImage = null;
	public Text		mCardNameText = null;

	/// <summary>
	/// Root of the detail panel. ButtonActionShowDetail shows and hides it, and HideDetail hides it
	/// once its timer ends.
	/// </summary>
	public GameObject	mDetailBase = null;
	public Text			mCardDetailText = null;

	/// <summary>
	/// Marker that RefreshUI turns on only for HERO_COMPOSE, ADD_CASTLE_HP, ADD_CASTLE_DEF,
	/// LEVEL_UP_ALL and LEVEL_UP_SPELLCARD_ALL, and turns off for every other handled kind.
	/// </summary>
	public GameObject	mBigWaveBase = null;

	/// <summary>
	/// Card kinds, numbered from 0 in declaration order. REWARD_CARD_TYPE_END is only a terminator
	/// and default value; no switch in this class has a case for it.
	/// </summary>
	public enum REWARD_CARD_TYPE
	{
		REWARD_CARD_TYPE_NEW_HERO = 0,
		REWARD_CARD_TYPE_HERO_LEVEL_UP,
		REWARD_CARD_TYPE_MANA_LEVEL_UP,
		REWARD_CARD_TYPE_ADD_TILE,
		REWARD_CARD_TYPE_HEAL,
		REWARD_CARD_TYPE_ADD_BUFF,
		REWARD_CARD_TYPE_NEW_SPELLCARD,
		REWARD_CARD_TYPE_WEALTH,
		REWARD_CARD_TYPE_HERO_COMPOSE,
		REWARD_CARD_TYPE_ADD_CASTLE_HP,
		REWARD_CARD_TYPE_ADD_CASTLE_DEF,
		REWARD_CARD_TYPE_LEVEL_UP_ALL,
		REWARD_CARD_TYPE_LEVEL_UP_SPELLCARD_ALL,
		REWARD_CARD_TYPE_END
	}

	/// <summary>
	/// Stays END until SetRewardCardType is called. With END, RefreshUI changes nothing and
	/// selecting the card does nothing.
	/// </summary>
	REWARD_CARD_TYPE		mRewardCardType = REWARD_CARD_TYPE.REWARD_CARD_TYPE_END;

	public REWARD_CARD_TYPE GetRewardCardType()
	{
		return mRewardCardType;
	}

	/// <summary>
	/// Setting the kind always redraws the card, so callers need no separate refresh step.
	/// </summary>
	public void SetRewardCardType( REWARD_CARD_TYPE _type )
	{
		mRewardCardType = _type;

		RefreshUI();
	}

	/// <summary>
	/// Every sprite is loaded by name from the "ingameui.assetBundle" bundle, and names come from
	/// LO.String keys. Kinds without a case leave the previous sprites and text in place.
	/// </summary>
	private void RefreshUI()
	{
		switch( mRewardCardType )
		{
		// Each case follows the same pattern: set the big-wave marker, the background, the icon
		// and the name. Several kinds share backgrounds or icons and differ only in their name
		// key.
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_NEW_HERO:
		{
			mBigWaveBase.SetActive( false );

			mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Bg_RewardCard");
			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Icon_RewardCard05");
			mCardNameText.text = LO.String("Key_1411");
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_HERO_COMPOSE:
		{
			mBigWaveBase.SetActive( true );

			mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Bg_RewardCard");
			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Icon_RewardCard06");
			mCardNameText.text = LO.String("Key_1412");
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_HERO_LEVEL_UP:
		{
			mBigWaveBase.SetActive( false );

			mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Bg_RewardCard01");
			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Icon_RewardCard01");
			mCardNameText.text = LO.String("Key_1413");
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_MANA_LEVEL_UP:
		{
			mBigWaveBase.SetActive( false );

			mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Bg_RewardCard02");
			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Icon_RewardCard02");
			mCardNameText.text = LO.String("Key_1414");
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_TILE:
		{
			mBigWaveBase.SetActive( false );

			mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Bg_RewardCard02");
			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Icon_RewardCard03");
			mCardNameText.text = LO.String("Key_1415");
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_HEAL:
		{
			mBigWaveBase.SetActive( false );

			mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Bg_RewardCard03");
			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Icon_RewardCard10");
			mCardNameText.text = LO.String("Key_1416");
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_BUFF:
		{
			mBigWaveBase.SetActive( false );

			mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Bg_RewardCard01");
			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Icon_RewardCard");
			mCardNameText.text = LO.String("Key_1417");
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_NEW_SPELLCARD:
		{
			mBigWaveBase.SetActive( false );

			mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Bg_RewardCard");
			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Icon_RewardCard04");
			mCardNameText.text = LO.String("Key_1561");
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_WEALTH:
		{
			mBigWaveBase.SetActive( false );

			//Item in the Drop Box of the Castle that has the closest wave is selected.
			int			tValue = 0;
			Dictionary< string, string > tData = null;

			// Field types not listed below leave the key at TABLEKEY_END.
			csGameInfoManager.TABLEKEY	tTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_END;
			switch( csPlayGameController.GetInstance().mStageController.GetFieldType() )
			{
			case csStageController.STAGETYPE.STAGETYPE_GRASS:
				tTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Castle_Box;
				break;
			case csStageController.STAGETYPE.STAGETYPE_DESERT:
				tTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Castle_Box;
				break;
			case csStageController.STAGETYPE.STAGETYPE_SNOWY:
				tTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Castle_Box;
				break;
			case csStageController.STAGETYPE.STAGETYPE_FANTASY:
				tTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Castle_Box;
				break;
			case csStageController.STAGETYPE.STAGETYPE_LAVA:
				tTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Castle_Box;
				break;
			}

			// The first row seeds the choice without any comparison. For each later row, a key at
			// or above the next wave (wave index + 1) replaces the choice only if it is smaller
			// than the current one, and a key below it replaces the choice only if it is larger.
			// Example: rows 10, 5, 15 in that order at wave index 6 (target 7). The choice is
			// seeded with 10. Row 5 is below 7 but not larger than 10, so it is skipped. Row 15 is
			// at or above 7 but not smaller than 10, so it is skipped. The choice stays 10.
			foreach( KeyValuePair< string, Dictionary< string, string > > tValueData in csSingleton< csGameInfoManager >.GetInstance().GetTableDataContainer( tTableKey ) )
			{
				if( tData == null )
				{
					// Row keys must parse as integers; int.Parse throws FormatException on any
					// other key.
					tValue = int.Parse( tValueData.Key );
					tData = tValueData.Value;
				}
				else
				{
					int		tNowValue = int.Parse( tValueData.Key );
					if( ( csPlayGameController.GetInstance().mStageController.GetWaveIndex() + 1 ) <= tNowValue )
					{
						if( tValue > tNowValue )
						{
							tValue = tNowValue;
							tData = tValueData.Value;
						}
					}
					else
					{
						if( tValue < tNowValue )
						{
							tValue = tNowValue;
							tData = tValueData.Value;
						}
					}
				}
			}


			mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Bg_RewardCard");
			// With an empty table the icon keeps whatever sprite it had. Otherwise the row's
			// "Icon" column names the sprite to load.
			if( tData != null )
				mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", tData["Icon"] );
			mCardNameText.text = LO.String("Key_1562");
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_CASTLE_HP:
		{
			mBigWaveBase.SetActive( true );

			// The HP and DEF cards use the same art and differ only in their name key.
			mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Bg_RewardCard02");
			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Icon_RewardCard11");
			mCardNameText.text = LO.String("Key_1609");
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_CASTLE_DEF:
		{
			mBigWaveBase.SetActive( true );

			mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Bg_RewardCard02");
			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Icon_RewardCard11");
			mCardNameText.text = LO.String("Key_1610");
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_LEVEL_UP_ALL:
		{
			mBigWaveBase.SetActive( true );

			// Reuses the hero level-up art; the spell-card-all case below reuses the new spell
			// card art.
			mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Bg_RewardCard01");
			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Icon_RewardCard01");
			mCardNameText.text = LO.String("Key_1611");
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_LEVEL_UP_SPELLCARD_ALL:
		{
			mBigWaveBase.SetActive( true );

			mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Bg_RewardCard");
			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen< Sprite >("ingameui.assetBundle", "Ui_Icon_RewardCard04");
			mCardNameText.text = LO.String("Key_1612");
		}
		break;
		}
	}

	/// <summary>
	/// Applies the reward for the stored kind. Except for HERO_COMPOSE, each kind closes the popup
	/// before changing game state. NEW_HERO, NEW_SPELLCARD and WEALTH do not call BigWaveCheck
	/// here, and HERO_LEVEL_UP calls it only when no level-up popup is shown.
	/// </summary>
	public void ButtonActionSelectCard()
	{
		switch( mRewardCardType )
		{
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_NEW_HERO:
		{
			// Sorts candidate heroes into four pools by grade C, R, E and U, then draws a grade by
			// weight and a hero uniformly from that grade's pool.
			mSelectPopupController.CloseObject();

			List< string >		tC = new List< string >();
			List< string >		tR = new List< string >();
			List< string >		tE = new List< string >();
			List< string >		tU = new List< string >();

			foreach( string tKey in csHeroInfoManager.GetHeroList( true ) )
			{
				// Heroes with a null grade, or a grade other than the four handled, never enter a
				// pool.
				string			tGrade = csHeroInfoManager.GetCurrentHeroGrade( tKey );
				if( tGrade != null )
				{
					bool		tIsHave = false;
					switch( tGrade )
					{
					case "C":
						{
							// A hero is left out of its pool when its key appears in the
							// registered hero list and it is not in the team key list for the
							// current game mode. The four grade cases are identical apart from the
							// pool they fill.
							JSONObject		tRegiseterHeroList = csPlayGameController.GetInstance().mCharacterSelectController.GetRegisterHeroList();
							// If this test on the registered list fails, no hero of this grade is
							// excluded.
							if( tRegiseterHeroList )
							{
								JSONObject		tHeroList = tRegiseterHeroList.GetField( "HeroList" );

								for( int i = 0; i < tHeroList.list.Count; i++ )
								{
									if( tHeroList.list[ i ].GetField( "HeroKey" ).str == tKey && false == csHeroInfoManager.GetTeamHeroKeyList( csPlayGameController.GetInstance().mStageController.GetGameMode() ).Contains( tKey ) )
									{
										tIsHave = true;
										break;
									}
								}
							}

							if( false == tIsHave )
								tC.Add( tKey );
						}
						break;
					case "R":
						{
							JSONObject		tRegiseterHeroList = csPlayGameController.GetInstance().mCharacterSelectController.GetRegisterHeroList();
							if( tRegiseterHeroList )
							{
								JSONObject		tHeroList = tRegiseterHeroList.GetField( "HeroList" );

								for( int i = 0; i < tHeroList.list.Count; i++ )
								{
									if( tHeroList.list[ i ].GetField( "HeroKey" ).str == tKey && false == csHeroInfoManager.GetTeamHeroKeyList( csPlayGameController.GetInstance().mStageController.GetGameMode() ).Contains( tKey ) )
									{
										tIsHave = true;
										break;
									}
								}
							}

							if( false == tIsHave )
								tR.Add( tKey );
						}
						break;
					case "E":
						{
							JSONObject		tRegiseterHeroList = csPlayGameController.GetInstance().mCharacterSelectController.GetRegisterHeroList();
							if( tRegiseterHeroList )
							{
								JSONObject		tHeroList = tRegiseterHeroList.GetField( "HeroList" );

								for( int i = 0; i < tHeroList.list.Count; i++ )
								{
									if( tHeroList.list[ i ].GetField( "HeroKey" ).str == tKey && false == csHeroInfoManager.GetTeamHeroKeyList( csPlayGameController.GetInstance().mStageController.GetGameMode() ).Contains( tKey ) )
									{
										tIsHave = true;
										break;
									}
								}
							}

							if( false == tIsHave )
								tE.Add( tKey );
						}
						break;
					case "U":
						{
							JSONObject		tRegiseterHeroList = csPlayGameController.GetInstance().mCharacterSelectController.GetRegisterHeroList();
							if( tRegiseterHeroList )
							{
								JSONObject		tHeroList = tRegiseterHeroList.GetField( "HeroList" );

								for( int i = 0; i < tHeroList.list.Count; i++ )
								{
									if( tHeroList.list[ i ].GetField( "HeroKey" ).str == tKey && false == csHeroInfoManager.GetTeamHeroKeyList( csPlayGameController.GetInstance().mStageController.GetGameMode() ).Contains( tKey ) )
									{
										tIsHave = true;
										break;
									}
								}
							}

							if( false == tIsHave )
								tU.Add( tKey );
						}
						break;
					}
				}
			}

			// Empty pools borrow from other grades so that every roll has somewhere to draw from.
			// An empty C takes the first non-empty of R, E and U, and then R, E and U each fall
			// back to the pool before them. Example: only E has heroes, so C, R and U all become
			// E's list. If all four pools are empty, they all stay empty and the draw below has no
			// element to pick.
			if( tC.Count <= 0 )
			{
				if( tR.Count > 0 )
				{
					tC = tR;
				}
				else if( tE.Count > 0 )
				{
					tC = tE;
				}
				else if( tU.Count > 0 )
				{
					tC = tU;
				}
			}

			if( tR.Count <= 0 )
			{
				tR = tC;
			}

			if( tE.Count <= 0 )
			{
				tE = tR;
			}

			if( tU.Count <= 0 )
			{
				tU = tE;
			}

			// The integer Random.Range excludes its upper bound, so the roll is 0 to 99. Rolls 0
			// to 45 give C (46%), 46 to 90 give R (45%), 91 to 97 give E (7%), and 98 to 99 give U
			// (2%).
			int		tPercent = Random.Range( 0, 100 );
			string	tHeroKey = string.Empty;

			if( tPercent <= 45 )
				tHeroKey = tC[ Random.Range( 0, tC.Count ) ];
			else if( tPercent <= 90 )
			   	tHeroKey = tR[ Random.Range( 0, tR.Count ) ];
			else if( tPercent <= 97 )
				tHeroKey = tE[ Random.Range( 0, tE.Count ) ];
			else
				tHeroKey = tU[ Random.Range( 0, tU.Count ) ];

			// AddHero returns -1 for the Change popup and 1 for the Add popup, and both of those
			// show the hero's stored level. Any other value is passed to the overlap level-up
			// popup as its number.
			int		tResult = csPlayGameController.GetInstance().mCharacterSelectController.AddHero( tHeroKey, 1 );
			if( tResult == -1 )
			{
				mSelectPopupController.mPopupController.ShowPopupHeroGain( tHeroKey, csPopupIngameGetHero.GetHeroPopupType.GetHeroPopupType_Change, csHeroInfoManager.GetHeroLevel( tHeroKey ).IntValue() );
			}
			else if( tResult == 1 )
			{
				mSelectPopupController.mPopupController.ShowPopupHeroGain( tHeroKey, csPopupIngameGetHero.GetHeroPopupType.GetHeroPopupType_Add, csHeroInfoManager.GetHeroLevel( tHeroKey ).IntValue() );
			}
			else
			{
				mSelectPopupController.mPopupController.ShowPopupHeroGain( tHeroKey, csPopupIngameGetHero.GetHeroPopupType.GetHeroPopupType_LevelUp_Overlap, tResult );
			}
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_HERO_COMPOSE:
		{
			// Does not close this popup. The in-game HeroList goes to the compose hero-selection
			// popup, which takes over from here.
			mSelectPopupController.mPopupController.ShowPopupHeroCompose_SelectHero( csPlayGameController.GetInstance().mCharacterSelectController.GetIngameInfoJsonObject().GetField( "HeroList" ) );
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_HERO_LEVEL_UP:
		{
			mSelectPopupController.CloseObject();

			JSONObject		tMain = csPlayGameController.GetInstance().mCharacterSelectController.GetIngameInfoJsonObject().GetField( "MainHero" );
			JSONObject		tHeros = csPlayGameController.GetInstance().mCharacterSelectController.GetIngameInfoJsonObject().GetField( "HeroList" );

			// The roll runs from 0 to the list count inclusive, and the value equal to the count
			// picks the main hero. Example: with 3 heroes in the list, rolls 0 to 2 pick those
			// heroes and 3 picks the main hero, so each has a 1 in 4 chance.
			int				tPercent = Random.Range( 0, ( tHeros.Count + 1 ) );
			string			tHeroKey = string.Empty;
			if( tPercent >= tHeros.Count )
			{
				tHeroKey = tMain.GetField( "HeroKey" ).str;
			}
			else
			{
				tHeroKey = tHeros[ tPercent ].GetField( "HeroKey" ).str;
			}

			// A positive result opens the level-up popup. Otherwise BigWaveCheck runs directly,
			// because no popup is shown.
			int		tResult = csPlayGameController.GetInstance().mCharacterSelectController.AddHero( tHeroKey, 2 );
			if( tResult > 0 )
			{
				mSelectPopupController.mPopupController.ShowPopupHeroGain( tHeroKey, csPopupIngameGetHero.GetHeroPopupType.GetHeroPopupType_LevelUp, tResult );
			}
			else
			{
				csPlayGameController.GetInstance().mStageController.BigWaveCheck();
			}
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_MANA_LEVEL_UP:
		{
			mSelectPopupController.CloseObject();

			csPlayGameController.GetInstance().mManaController.ManaLevelUp();
			csPlayGameController.GetInstance().mStageController.BigWaveCheck();
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_TILE:
		{
			mSelectPopupController.CloseObject();

			csPlayGameController.GetInstance().mTileController.AddNewEnableTile();
			csPlayGameController.GetInstance().mStageController.BigWaveCheck();
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_HEAL:
		{
			mSelectPopupController.CloseObject();

			// Every team character is healed by 100 percent.
			List< csCharacterBase >		tTeamList = csCharacterContainer.GetInstance().GetCharacterContainer( csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM );
			foreach( csCharacterBase tTeam in tTeamList )
			{
				tTeam.Heal_Percent( 100f );
			}
			csPlayGameController.GetInstance().mStageController.BigWaveCheck();
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_BUFF:
		{
			mSelectPopupController.CloseObject();

			// Weighted draw over the Buff_Card table. Rows with Max_Level above 0 are skipped once
			// the buff's current level reaches that cap, and rows with Max_Level of 0 or less are
			// never capped. The "Percent" values of the remaining rows are summed as weights.
			int		tMaxPercent = 0;
			List< Dictionary< string, string > >		tPercentDataList = new List<Dictionary<string, string>>();

			Dictionary< string, Dictionary< string, string > >		tAllCardBuffData = csSingleton< csGameInfoManager >.GetInstance().GetTableDataContainer( csGameInfoManager.TABLEKEY.TABLEKEY_Buff_Card );
			foreach( KeyValuePair< string, Dictionary< string, string > > tData in tAllCardBuffData )
			{
				int			tMaxLevel = int.Parse( tData.Value[ "Max_Level" ] );
				float		tBuffValue = float.Parse( tData.Value[ "Value" ] );

				if( tMaxLevel > 0 )
				{
					int		tNowLevel = csSingleton< csCardBuffManager >.GetInstance().GetCardBuffLevel( tData.Key );
					if( tNowLevel >= tMaxLevel )
						continue;
				}

				tMaxPercent += int.Parse( tData.Value[ "Percent" ] );
				tPercentDataList.Add( tData.Value );
			}

			// Subtracts weights in list order until the roll falls inside one. Example: weights
			// 30, 50 and 20 give a total of 100. A roll of 65 is not below 30, leaving 35, which
			// is below 50, so the second buff is added. If every row is capped, the list is empty,
			// no buff is added, and BigWaveCheck still runs.
			int		tPercent = Random.Range( 0, tMaxPercent );
			foreach( Dictionary< string, string > tBuffData in tPercentDataList )
			{
				int		tBuffPercent = int.Parse( tBuffData[ "Percent" ] );
				if( tPercent < tBuffPercent )
				{
					// The buff is applied using the row's "Key" column and its "Value" column
					// parsed as a float.
					csPlayGameController.GetInstance().AddCardBuff( tBuffData[ "Key" ], float.Parse( tBuffData[ "Value" ] ) );
					break;
				}
				else
				{
					tPercent = tPercent - tBuffPercent;
				}
			}

			csPlayGameController.GetInstance().mStageController.BigWaveCheck();
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_NEW_SPELLCARD:
		{
			mSelectPopupController.CloseObject();

			// Picks one key uniformly from the keys of the initializing spell card table.
			Dictionary< string, Dictionary< string, string > >		tData = csSingleton< csGameInfoManager >.GetInstance().GetTableDataContainer( csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card );
			string[]	tKeys = new string[ tData.Keys.Count ];
			tData.Keys.CopyTo( tKeys, 0 );
			string		tSpellCardKey = tKeys[ Random.Range( 0, tKeys.Length ) ];

			// AddSpellCard returns -1 for the Change popup, 0 for the Add popup, and any other
			// value for the LevelUp popup. The result is passed on to the popup in each case.
			int			tResult = csPlayGameController.GetInstance().mCharacterSelectController.AddSpellCard( tSpellCardKey );
			if( tResult == -1 )
			{
				mSelectPopupController.mPopupController.ShowPopupGetSpellCard( tSpellCardKey, csPopupIngameGetSpellCard.GetSpellCardPopupType.GetSpellCardPopupType_Change, tResult );
			}
			else if( tResult == 0 )
			{
				mSelectPopupController.mPopupController.ShowPopupGetSpellCard( tSpellCardKey, csPopupIngameGetSpellCard.GetSpellCardPopupType.GetSpellCardPopupType_Add, tResult );
			}
			else
			{
				mSelectPopupController.mPopupController.ShowPopupGetSpellCard( tSpellCardKey, csPopupIngameGetSpellCard.GetSpellCardPopupType.GetSpellCardPopupType_LevelUp, tResult );
			}
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_WEALTH:
		{
			mSelectPopupController.CloseObject();

			csPlayGameController.GetInstance().mStageController.AddWealth();
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_CASTLE_HP:
		{
			mSelectPopupController.CloseObject();

			// The castle level only rises in "Infinity" mode; in other modes this card only calls
			// BigWaveCheck. The siege key for each field type matches the row read from the castle
			// level table in the detail view.
			if( csPlayGameController.GetInstance().mStageController.GetGameMode() == "Infinity" )
			{
				switch( csPlayGameController.GetInstance().mStageController.GetFieldType() )
				{
				case csStageController.STAGETYPE.STAGETYPE_GRASS:
					csPlayGameController.GetInstance().mTopUIBase.mCastleHP.AddHpLevel( "Siege_Gress", 1 );
					break;
				case csStageController.STAGETYPE.STAGETYPE_DESERT:
					csPlayGameController.GetInstance().mTopUIBase.mCastleHP.AddHpLevel( "Siege_Desert", 1 );
					break;
				case csStageController.STAGETYPE.STAGETYPE_SNOWY:
					csPlayGameController.GetInstance().mTopUIBase.mCastleHP.AddHpLevel( "Siege_Snowy", 1 );
					break;
				case csStageController.STAGETYPE.STAGETYPE_FANTASY:
					csPlayGameController.GetInstance().mTopUIBase.mCastleHP.AddHpLevel( "Siege_Fantasy", 1 );
					break;
				case csStageController.STAGETYPE.STAGETYPE_LAVA:
					csPlayGameController.GetInstance().mTopUIBase.mCastleHP.AddHpLevel( "Siege_Lava", 1 );
					break;
				}
			}

			csPlayGameController.GetInstance().mStageController.BigWaveCheck();
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_CASTLE_DEF:
		{
			mSelectPopupController.CloseObject();

			if( csPlayGameController.GetInstance().mStageController.GetGameMode() == "Infinity" )
			{
				switch( csPlayGameController.GetInstance().mStageController.GetFieldType() )
				{
				case csStageController.STAGETYPE.STAGETYPE_GRASS:
					csPlayGameController.GetInstance().mTopUIBase.mCastleHP.AddDefLevel( "Siege_Gress", 1 );
					break;
				case csStageController.STAGETYPE.STAGETYPE_DESERT:
					csPlayGameController.GetInstance().mTopUIBase.mCastleHP.AddDefLevel( "Siege_Desert", 1 );
					break;
				case csStageController.STAGETYPE.STAGETYPE_SNOWY:
					csPlayGameController.GetInstance().mTopUIBase.mCastleHP.AddDefLevel( "Siege_Snowy", 1 );
					break;
				case csStageController.STAGETYPE.STAGETYPE_FANTASY:
					csPlayGameController.GetInstance().mTopUIBase.mCastleHP.AddDefLevel( "Siege_Fantasy", 1 );
					break;
				case csStageController.STAGETYPE.STAGETYPE_LAVA:
					csPlayGameController.GetInstance().mTopUIBase.mCastleHP.AddDefLevel( "Siege_Lava", 1 );
					break;
				}
			}

			csPlayGameController.GetInstance().mStageController.BigWaveCheck();
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_LEVEL_UP_ALL:
		{
			mSelectPopupController.CloseObject();

			// Raises the level of all heroes through AddAllHeroLevel with an argument of 2.
			csPlayGameController.GetInstance().mCharacterSelectController.AddAllHeroLevel( 2 );
			csPlayGameController.GetInstance().mStageController.BigWaveCheck();
		}
		break;
		case REWARD_CARD_TYPE.REWARD_CARD_TYPE_LEVEL_UP_SPELLCARD_ALL:
		{
			mSelectPopupController.CloseObject();

			// Passes each non-empty key in the in-game SpellCardList to AddSpellCard once. The
			// results are ignored and no popup is shown.
			JSONObject			tSpellCardList = csPlayGameController.GetInstance().mCharacterSelectController.GetIngameInfoJsonObject().GetField( "SpellCardList" );
			foreach( JSONObject tSpellCard in tSpellCardList.list )
			{
				string			tSpellCardKey = tSpellCard.GetField( "SpellCardKey" ).str;
				if( tSpellCardKey != string.Empty )
					csPlayGameController.GetInstance().mCharacterSelectController.AddSpellCard( tSpellCardKey );
			}

			csPlayGameController.GetInstance().mStageController.BigWaveCheck();
		}
		break;
		}
	}

	/// <summary>
	/// Toggles the detail panel. Hiding it by hand also stops the pending HideDetail coroutine, so
	/// an old timer cannot close a later opening of the panel early. The string-based StopCoroutine
	/// only matches coroutines started by the same name, which is why both calls use "HideDetail".
	/// </summary>
	public void ButtonActionShowDetail()
	{
		if( mDetailBase.active == true )
		{
			mDetailBase.SetActive( false );

			StopCoroutine( "HideDetail" );
		}
		else
		{
			mDetailBase.SetActive( true );

			switch( mRewardCardType )
			{
			case REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_BUFF:
			{
				mCardDetailText.text = LO.String("Key_1714");
			}
			break;
			case REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_CASTLE_DEF:
			{
				IDictionary< string, string >		tCastleLevelData = null;
				switch( csPlayGameController.GetInstance().mStageController.GetFieldType() )
				{
				case csStageController.STAGETYPE.STAGETYPE_GRASS:
					tCastleLevelData = csSingleton< csGameInfoManager >.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Gress" );
					break;
				case csStageController.STAGETYPE.STAGETYPE_DESERT:
					tCastleLevelData = csSingleton< csGameInfoManager >.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Desert" );
					break;
				case csStageController.STAGETYPE.STAGETYPE_SNOWY:
					tCastleLevelData = csSingleton< csGameInfoManager >.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Snowy" );
					break;
				case csStageController.STAGETYPE.STAGETYPE_FANTASY:
					tCastleLevelData = csSingleton< csGameInfoManager >.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Fantasy" );
					break;
				case csStageController.STAGETYPE.STAGETYPE_LAVA:
					tCastleLevelData = csSingleton< csGameInfoManager >.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Lava" );
					break;
				}

				// Current value is base + increment × (level − 1), and the value after the card is
				// base + increment × level. Example: Castle_Def 100, Castle_Def_Inc 20 and level 3
				// give 140 now and 160 after. At level 1 the current value equals the base.
				int		tNowLevel = csPlayGameController.GetInstance().mTopUIBase.mCastleHP.GetDefLevel();
				int		tNowValue = int.Parse( tCastleLevelData[ "Castle_Def" ] ) + ( int.Parse( tCastleLevelData[ "Castle_Def_Inc" ] ) * ( tNowLevel - 1 ) );
				int		tAfterValue = int.Parse( tCastleLevelData[ "Castle_Def" ] ) + ( int.Parse( tCastleLevelData[ "Castle_Def_Inc" ] ) * ( tNowLevel ) );
				mCardDetailText.text = string.Format( LO.String("Key_1722"), tNowValue, tAfterValue );
			}
			break;
			case REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_CASTLE_HP:
			{
				// Same lookup as the DEF case, keyed by the field type's siege name in the castle
				// level table.
				IDictionary< string, string >		tCastleLevelData = null;
				switch( csPlayGameController.GetInstance().mStageController.GetFieldType() )
				{
				case csStageController.STAGETYPE.STAGETYPE_GRASS:
					tCastleLevelData = csSingleton< csGameInfoManager >.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Gress" );
					break;
				case csStageController.STAGETYPE.STAGETYPE_DESERT:
					tCastleLevelData = csSingleton< csGameInfoManager >.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Desert" );
					break;
				case csStageController.STAGETYPE.STAGETYPE_SNOWY:
					tCastleLevelData = csSingleton< csGameInfoManager >.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Snowy" );
					break;
				case csStageController.STAGETYPE.STAGETYPE_FANTASY:
					tCastleLevelData = csSingleton< csGameInfoManager >.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Fantasy" );
					break;
				case csStageController.STAGETYPE.STAGETYPE_LAVA:
					tCastleLevelData = csSingleton< csGameInfoManager >.GetInstance().GetTableData( csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Lava" );
					break;
				}

				// Uses the same formula as DEF with the Castle_Hp columns. Example: Castle_Hp 500,
				// Castle_Hp_Inc 50 and level 2 give 550 now and 600 after.
				int		tNowLevel = csPlayGameController.GetInstance().mTopUIBase.mCastleHP.GetHpLevel();
				int		tNowValue = int.Parse( tCastleLevelData[ "Castle_Hp" ] ) + ( int.Parse( tCastleLevelData[ "Castle_Hp_Inc" ] ) * ( tNowLevel - 1 ) );
				int		tAfterValue = int.Parse( tCastleLevelData[ "Castle_Hp" ] ) + ( int.Parse( tCastleLevelData[ "Castle_Hp_Inc" ] ) * ( tNowLevel ) );
				mCardDetailText.text = string.Format( LO.String("Key_1721"), tNowValue, tAfterValue );
			}
			break;
			case REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_TILE:
			{
				mCardDetailText.text = LO.String("Key_1716");
			}
			break;
			case REWARD_CARD_TYPE.REWARD_CARD_TYPE_HEAL:
			{
				mCardDetailText.text = LO.String("Key_1715");
			}
			break;
			case REWARD_CARD_TYPE.REWARD_CARD_TYPE_HERO_COMPOSE:
			{
				mCardDetailText.text = LO.String("Key_1712");
			}
			break;
			case REWARD_CARD_TYPE.REWARD_CARD_TYPE_HERO_LEVEL_UP:
			{
				mCardDetailText.text = LO.String("Key_1717");
			}
			break;
			case REWARD_CARD_TYPE.REWARD_CARD_TYPE_LEVEL_UP_ALL:
			{
				mCardDetailText.text = LO.String("Key_1720");
			}
		break;
			case REWARD_CARD_TYPE.REWARD_CARD_TYPE_LEVEL_UP_SPELLCARD_ALL:
			{
				mCardDetailText.text = LO.String("Key_1719");
			}
			break;
			case REWARD_CARD_TYPE.REWARD_CARD_TYPE_MANA_LEVEL_UP:
			{
				mCardDetailText.text = LO.String("Key_1816");
			}
			break;
			case REWARD_CARD_TYPE.REWARD_CARD_TYPE_NEW_HERO:
			{
				mCardDetailText.text = LO.String("Key_1711");
			}
			break;
			case REWARD_CARD_TYPE.REWARD_CARD_TYPE_NEW_SPELLCARD:
			{
				mCardDetailText.text = LO.String("Key_1713");
			}
			break;
			case REWARD_CARD_TYPE.REWARD_CARD_TYPE_WEALTH:
			{
				mCardDetailText.text = LO.String("Key_1718");
			}
			break;
			}

			// Every opening starts a new timer, and a manual close stops it.
			StartCoroutine( "HideDetail" );
		}
	}

	private IEnumerator HideDetail()
	{
		// WaitForSecondsRealtime ignores Time.timeScale, so the panel still hides after three
		// seconds while the game is paused or slowed.
		yield return new WaitForSecondsRealtime( 3f );

		mDetailBase.SetActive( false );
	}
}
