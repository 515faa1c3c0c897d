/*
 * Shows an in-game popup for a currency, key, equipment or consumable reward, pausing time and
 * hero input while open. ShowPopup plays a congratulation sound, writes the count and picks
 * background, icon, outline and grade sprites from the item key. Five fixed keys use common-bundle
 * sprites with the grade hidden; any other key is routed by its text before the first underscore
 * to the equipment or consumable table. The popup closes either straight from the "End" tag in
 * auto-select reward mode or through ButtonActionClose's "Disappear" trigger. CloseObject then
 * asks the stage controller for a big-wave check.
 */
using UnityEngine;
using System.Collections.Generic;
using Valvivel.JSON;
using UnityEngine.UI;

public class csPopupIngameGetWealth : csPopup
{
	public Animator mAnimator = null;
	public Image mBaseImage = null;
	public Image mItemImage = null;
	public Image mOutlineImage = null;
	public Image mGradeImage = null;
	public Text mItemCountText = null;

	/// <summary>
	/// Gates ButtonActionClose. Clearing it after the first trigger stops repeated presses from
	/// re-firing "Disappear".
	/// </summary>
	private bool mIsAnimationEnd = false;


	//-------------------------------

	void OnEnable()
	{
		// 시간 정지
		csTimeManager.StopTime();

		csPlayGameController playGameController = csPlayGameController.GetInstance();
		playGameController.mTouchController.SetHeroSummonState( false );
		playGameController.mTouchController.SetHeroMoveState( false );
	}

	void OnDisable()
	{
		// Time and input come back only when no other popup remains in the controller, so stacked
		// popups keep the game paused.
		if (mPopupController != null && mPopupController.mObjectContainer.Count <= 0)
		{
			// 시간 ON
			csTimeManager.ContinueTime();

			csPlayGameController playGameController = csPlayGameController.GetInstance();
			if (playGameController != null)
			{
				playGameController.mTouchController.SetHeroSummonState( true );
				playGameController.mTouchController.SetHeroMoveState( true );
			}
		}
	}

	public void ShowPopup(csPopupController _popupController, string _itemKey, int _itemCount, csEventReceiver _listener = null, string _tag = "") 
	{
		base.ShowPopup(_popupController, _listener, _tag);

		AudioController.Play("Basic_Congratulation1");

		// The flag is set at show time, so the close button works at once instead of waiting for
		// the "End" tag.
		mIsAnimationEnd = true;

		// A count of 5 is shown as "X5".
		mItemCountText.text = string.Format("X{0}", _itemCount);

		switch (_itemKey)
		{
			// The five fixed keys share the same background and outline sprites and differ only in
			// the icon.
			case "PLAYER_BADGE":
				mGradeImage.gameObject.SetActive(false);
				mBaseImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_C");
				mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Honor");
				mOutlineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itemoutline");
				break;

			case "PLAYER_GOLD":
				mGradeImage.gameObject.SetActive(false);
				mBaseImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_C");
				mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Coin");
				mOutlineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itemoutline");
				break;
			case "PLAYER_GEM":
				mGradeImage.gameObject.SetActive(false);
				mBaseImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_C");
				mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Diamond");
				mOutlineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itemoutline");
				break;
			
			case "PLAYER_KEY_GOLD":
				mGradeImage.gameObject.SetActive(false);
				mBaseImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_C");
				mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_GoldKey");
				mOutlineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itemoutline");
				break;
			
			case "PLAYER_KEY_SILVER":
				mGradeImage.gameObject.SetActive(false);
				mBaseImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_C");
				mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Key");
				mOutlineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itemoutline");
				break;
			default:
				// The text before the first underscore selects the table: "Eq_..." goes to
				// equipment and "Item_..." goes to consumables. Any other prefix leaves every
				// sprite as it was from the previous show.
				switch (_itemKey.Split('_')[0])
				{
					case "Eq":
						{
							mGradeImage.gameObject.SetActive(true);
							
							Dictionary<string, string> equipData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, _itemKey);
							// When no table row exists, the grade image is still switched on but
							// none of the sprites are updated.
							if (equipData != null)
							{
								// The equipment grade comes from csEquipInfoManager rather than
								// the table row. It is appended to the sprite names, so a grade
								// "<g>" loads "Ui_Icon_Itembg_<g>" and "Ui_Icon_Itemoutline_<g>".
								string grade = csEquipInfoManager.GetCurrentEquipGrade(_itemKey);
								mBaseImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_" + grade);
								mOutlineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itemoutline_" + grade);
								mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", equipData["Icon"]);
								mGradeImage.sprite = csUIResourcesUtill.Get_Hero_Grade_Icon_Sprite(grade);
							}
						}
						break;
						
						case "Item":
						{
							mGradeImage.gameObject.SetActive(true);
							
							Dictionary<string, string> itemData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Consumption_Item, _itemKey);
							if (itemData != null)
							{
								// The consumable grade comes from the row's "Class" column. It is
								// used for the same sprite-name suffixes and for the grade icon.
								string grade = itemData["Class"];
								mOutlineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itemoutline_" + grade);
								mBaseImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_" + grade);
								mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", itemData["Icon"]);
								
								mGradeImage.sprite = csUIResourcesUtill.Get_Hero_Grade_Icon_Sprite(grade);
							}
						}
						break;
				}
				break;
		}
	}

	public override void Listener(string _tag = "", Dictionary<string, string> _info = null)
	{
		base.Listener(_tag, _info);

		if (_tag == "End")
		{
			// In auto mode this popup closes as soon as "End" arrives, with no delay.
			if (csPlayGameController.GetInstance().GetIsAutoSelectRewardMode())
			{
				CloseObject();
			}
			else
			{
				mIsAnimationEnd = true;
			}
		}
		else if (_tag == "Disappear")
		{
			CloseObject();
		}
	}

	public void ButtonActionClose()
	{
		if (mIsAnimationEnd == true)
		{
			mAnimator.SetTrigger("Disappear");
			mIsAnimationEnd = false;
		}
	}

	public override void ButtonActionEscape()
	{
		base.ButtonActionEscape();
		// Escape takes the same guarded close path as the close button.
		ButtonActionClose();
	}

	public override void CloseObject()
	{
		base.CloseObject();
		// The big-wave check runs after the base close, in both the auto and the manual close
		// path.
		csPlayGameController.GetInstance().mStageController.BigWaveCheck();
	}
}
