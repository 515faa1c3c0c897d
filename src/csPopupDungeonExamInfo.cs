/*
 * Shows one exam dungeon of a given type and lets the player step through its stages, view rewards
 * and resistances, and enter, recharge or sweep a stage. ShowPopup picks the type, background and
 * starting stage. RefreshInfo then redraws every label from the Exam_Information table and from
 * the counters kept in csCashItemInfoManager; the arrow buttons change mCurrentStage and redraw.
 * The entry and ticket buttons read the same try and recharge counters, ask through mAskPopup
 * before spending gems or tickets, and refresh afterwards. GetRewardList and randomItem are static
 * and roll the repeat rewards from the table strings.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Valvivel;

public class csPopupDungeonExamInfo : csPopup
{
    public Text mTitleText;
    public Text mEnableTryCountText;
    public Image mBackgroundImage;

    public Image mArrowBtnLeft;
    public Image mArrowBtnRight;

    public Text mPhysicsRegistText;
    public Text mMagicRegistText;
    public Text mStageLevelText;
    public Text mStageMemberLimitText;

    public List<csPopupSiegeWaitingRoom_EquipSlot> mRewardContainer = new List<csPopupSiegeWaitingRoom_EquipSlot>();

    //-------------------------------------------------------------------------------//

    public GameObject mMonsterContainerBook;
    public GameObject mMonsterContainerMimic;
    public GameObject mMonsterContainerAnother;
    //-------------------------------------------------------------------------------//

    public GameObject mBtnEnterObject;
    public GameObject mBtnEnterObject_Sotang;

    public Text mEnableRechargeText;

    /// <summary>
    /// Dungeon type joined into every counter key and table row key, for example row "Book_4";
    /// ShowPopup overwrites it.
    /// </summary>
    public string mDungeonType = "Book";
    /// <summary>
    /// Stage currently shown, kept within 1..10 by ShowPopup and ButtonActionArrow. It may lie
    /// above the best cleared stage plus one, in which case entry is refused.
    /// </summary>
    int mCurrentStage = 1;

    public csPopupShopNew_AskPopup mAskPopup;

    public csPopupHouse_CheckPopup mPlayCheckPopup;

    [Header("튜토리얼 오브젝트")]
    public GameObject mTutorialObject1;
    public GameObject mTutorialObject2;
    public GameObject mTutorialObject3;
    public void ShowPopup(csPopupController _popupController, string _dungeonType)
    {
        base.ShowPopup(_popupController, null, string.Empty);

        mDungeonType = _dungeonType;

        mMonsterContainerBook.SetActive(mDungeonType == "Book");
        mMonsterContainerMimic.SetActive(mDungeonType == "Mimic");
        mMonsterContainerAnother.SetActive(mDungeonType == "Another");

        // The starting stage is the best cleared stage plus one, capped at 10: a best of 3 opens
        // on stage 4, and a best of 10 stays on 10.
        BigInteger currentStage = csCashItemInfoManager.GetInstance().GetItemCount("Current_Best_Stage_Eaxm_" + mDungeonType);
        BigInteger newCurrentStage = currentStage + 1;

        if (newCurrentStage > 10)
        {
            newCurrentStage = 10;
        }

        // The cap keeps the value within int range, so parsing its decimal string converts it.
        mCurrentStage = int.Parse(newCurrentStage.ToString());

        // An unknown type matches no case and keeps the previous background sprite.
        switch (_dungeonType)
        {
            case "Book":
                mBackgroundImage.sprite = Resources.Load<Sprite>("Images/BackGround/Bg_Gress_Ground");
                break;
            case "Mimic":
                mBackgroundImage.sprite = Resources.Load<Sprite>("Images/BackGround/Bg_Desert_Ground");
                break;
            case "Another":
                mBackgroundImage.sprite = Resources.Load<Sprite>("Images/BackGround/Bg_Fantasy_Ground");
                break;
        }

        RefreshInfo();

    }

    /// <summary>
    /// Redraws everything for mCurrentStage against the best cleared stage, which it reads fresh
    /// from the counters, so it can be called again after any spend or stage change.
    /// </summary>
    public void RefreshInfo()
    {
        BigInteger currentStage = csCashItemInfoManager.GetInstance().GetItemCount("Current_Best_Stage_Eaxm_" + mDungeonType);
        BigInteger newCurrentStage = currentStage + 1;
        if(newCurrentStage > 10)
        {
            newCurrentStage = 10;
        }


        // There is one free try per type. The label shows 1 minus the used tries, so 0 used gives
        // "1 / 1".
        BigInteger EnterCount = csCashItemInfoManager.GetInstance().GetItemCount("Current_Stage_TryCount_" + mDungeonType);
        mEnableTryCountText.text = string.Format("{0} / 1", (1 - EnterCount).ToString());

        Dictionary<string, Dictionary<string, string>> table = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Exam_Information);
        // The row key is the type plus the stage, for example "Book_4"; a missing row makes the
        // dictionary indexer throw.
        Dictionary<string, string> mStageInfo = table[mDungeonType + "_" + mCurrentStage];

        // Slot 0 shows the first-clear gem reward and slots 1 to 3 show the repeat rewards, so
        // mRewardContainer needs at least four entries.
        csPopupSiegeWaitingRoom_EquipSlot blueRewardSlot = mRewardContainer[0];

        blueRewardSlot.mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Diamond");
		blueRewardSlot.mItemCountText.text = mStageInfo["First_Gem"];
        if (blueRewardSlot.mBlackCover != null)
        {
            // The cover is shown when the shown stage is already cleared: with a best of 3, stages
            // 1 to 3 are covered and stage 4 is not.
            if (mCurrentStage <= currentStage)
            {
                blueRewardSlot.mBlackCover.SetActive(true);
            }
            else
            {
                blueRewardSlot.mBlackCover.SetActive(false);
            }
        }

        // Each repeat reward string holds entries split by '|', and each entry has three ':'
        // fields: key or grade, count, percent. The literal text "null" marks an empty slot, which
        // is hidden.
        for (int i = 1; i < 4; i++)
        {
            string repeatStr = mStageInfo["Repeat_Reward" + i];

            if (repeatStr == "null")
            {
                mRewardContainer[i].gameObject.SetActive(false);
            }
            else
            {
                mRewardContainer[i].gameObject.SetActive(true);

                string[] ItemStrArr = repeatStr.Split('|');
                // Several entries form a weighted pick, and the display here depends only on the
                // second entry's percent. Zero shows the Item49 icon with E frames, any other
                // value shows the Item155 icon with U frames, and no count is shown.
                if(ItemStrArr.Length > 1)
                {
                    mRewardContainer[i].gameObject.SetActive(true);

                    string[] ItemInfo = ItemStrArr[1].Split(':');
                    string fPercentStr = ItemInfo[2];

                    if (float.Parse(fPercentStr) == 0)
                    {
                        mRewardContainer[i].mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Item49");
                        mRewardContainer[i].mItemOutLineImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Itemoutline_E");
                        mRewardContainer[i].mItemBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Itembg_E");
                    }
                    else
                    {
                        mRewardContainer[i].mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Item155");
                        mRewardContainer[i].mItemOutLineImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Itemoutline_U");
                        mRewardContainer[i].mItemBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Itembg_U");
                    }

					mRewardContainer[i].mItemCountText.text = string.Empty;
                }
                else
                {
                    // A single entry names the item directly, so its icon comes from
                    // csResourceConvert. The count field is shown as written and may be a range
                    // such as "1~3".
                    string[] ItemInfo = ItemStrArr[0].Split(':');

                    mRewardContainer[i].mItemOutLineImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Itemoutline_C");
                    mRewardContainer[i].mItemBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Itembg_C");

                    mRewardContainer[i].mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csResourceConvert.GetItemIconInfo(ItemInfo[0])["FILENAME"]);
					mRewardContainer[i].mItemCountText.text = ItemInfo[1];
                }
		    }
        }

        mPhysicsRegistText.text = mStageInfo["Armo"];
        mMagicRegistText.text = mStageInfo["Magic"];
        mStageLevelText.text = "LV. " + mCurrentStage.ToString();

        // Enter_Hero holds values split by '/'; only the part before the first slash fills the
        // member limit format.
        mStageMemberLimitText.text = string.Format(LO.String("Key_2157"), mStageInfo["Enter_Hero"].Split('/')[0]);

        // Sweep entry is shown during the exam tutorial or for stages already cleared (shown stage
        // below best plus one). It is also shown when the best is 10 or more, because best plus
        // one is then capped at 10 and the stage test cannot pass.
        if (csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_Exam)
        {
            mBtnEnterObject_Sotang.SetActive(true);
        }
        else if (mCurrentStage < newCurrentStage || currentStage >= 10)
        {
            mBtnEnterObject_Sotang.SetActive(true);
        }
        else
        {
            mBtnEnterObject_Sotang.SetActive(false);
        }


        // Arrow sprites mark the ends of the 1..10 range: at stage 1 the left arrow gets
        // ui_Icon_arrow12, at 10 the right one does, and elsewhere both use Ui_Icon_Arrow11.
        if (mCurrentStage <= 1)
        {
            mArrowBtnLeft.sprite = csSpriteRESManager.GetInstance().GetSprite("ui_Icon_arrow12");
            mArrowBtnRight.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Arrow11");
        }
        else if (mCurrentStage >= 10)
        {
            mArrowBtnLeft.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Arrow11");
            mArrowBtnRight.sprite = csSpriteRESManager.GetInstance().GetSprite("ui_Icon_arrow12");
        }
        else
        {
            mArrowBtnLeft.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Arrow11");
            mArrowBtnRight.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Arrow11");
        }

        // Stages above best plus one are locked, and their CompeteButton child, looked up by name,
        // gets Ui_Button_02 instead of Ui_Button_01.
        if (newCurrentStage < mCurrentStage )
        {
            mBtnEnterObject.transform.Find("CompeteButton").GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_02");
        }
        else
        {
            mBtnEnterObject.transform.Find("CompeteButton").GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_01");
        }

        RefreshEnableTryCount();
    }

    /// <summary>
    /// _state 0 steps down and any other value steps up. The stage is clamped to 1..10 before
    /// redrawing, so pressing past an end leaves it unchanged.
    /// </summary>
    public void ButtonActionArrow(int _state)
    {
        if (_state == 0)
        {
            mCurrentStage--;

            if (mCurrentStage < 1)
            {
                mCurrentStage = 1;
            }
        }
        else
        {
            mCurrentStage++;

            if (mCurrentStage > 10)
            {
                mCurrentStage = 10;


            }
        }

        RefreshInfo();
    }

    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();

        // If the start confirmation is open, escape cancels it and leaves this popup shown; only a
        // later escape closes the popup.
        if(mPlayCheckPopup.gameObject.activeSelf)
        {
            mPlayCheckPopup.ButtonActionCancel();
            return;
        }

        CloseObject();
    }

    public void ButtonActionEnterDungeon()
    {
        // Best plus one is recomputed from the counters, so a stage beyond it shows the Key_2209
        // toast and stops.
        BigInteger currentStage = csCashItemInfoManager.GetInstance().GetItemCount("Current_Best_Stage_Eaxm_" + mDungeonType);
        BigInteger newCurrentStage = currentStage + 1;
        if (newCurrentStage > 10)
        {
            newCurrentStage = 10;
        }

        if (newCurrentStage < mCurrentStage)
        {
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_2209"), 1.5f);
            return;
        }



        BigInteger EnterCount = csCashItemInfoManager.GetInstance().GetItemCount("Current_Stage_TryCount_" + mDungeonType);
        BigInteger ChargeCount = csCashItemInfoManager.GetInstance().GetItemCount("Current_Stage_ChargeCount_" + mDungeonType);

        // Once the free try is used, entry becomes a recharge offer. There are at most two
        // recharges per type, each costing 50 plus 50 per earlier recharge, so 50 gems and then
        // 100.
        if (EnterCount >= 1)
        {
            if (ChargeCount >= 2)
            {
                mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_2158"), 1.5f);
            }
            else
            {
                string price = ((50) + (ChargeCount * 50)).ToString();
                BigInteger bPrice = new BigInteger(price, 10);

                mAskPopup.ShowAskPopup(LO.String("Key_0240"), string.Format(LO.String("Key_2159"), price),
                    price, (bool _toggle) =>
                    {
                        // Declining the ask popup does nothing.
                        if (!_toggle)
                        {
                            return;
                        }

                        BigInteger gemValue = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem);

                        // Gems are checked when the player confirms. On success the try counter is
                        // reset to 0 and the recharge counter goes up, which makes the next press
                        // start the dungeon.
                        if (gemValue >= bPrice)
                        {
                            csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, new BigInteger(price, 10));
                            csCashItemInfoManager.GetInstance().SetItemCount("Current_Stage_TryCount_" + mDungeonType, 0);
                            csCashItemInfoManager.GetInstance().AddItemCount("Current_Stage_ChargeCount_" + mDungeonType, 1);
                            RefreshInfo();
                            csWorldMapController.GetWorldMapController().RefreshExamDungeonText(mDungeonType);
                        }
                        else
                        {
                            mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0105"), 1.5f);
                        }
                    }, "Ui_Icon_Diamond");
            }
        }
        else
        {
            // With a try left, the start confirmation is shown; this method does not change the
            // try counter.
            StartDungeon(mDungeonType + "_" + mCurrentStage);
        }
    }

    /// <summary>
    /// Shares the recharge branch with ButtonActionEnterDungeon. With a try left, it instead spends
    /// clear tickets to grant the stage's repeat rewards at once.
    /// </summary>
    public void ButtonActionEnterDungeon_Ticket()
    {
        BigInteger EnterCount = csCashItemInfoManager.GetInstance().GetItemCount("Current_Stage_TryCount_" + mDungeonType);
        BigInteger ChargeCount = csCashItemInfoManager.GetInstance().GetItemCount("Current_Stage_ChargeCount_" + mDungeonType);

        if (EnterCount >= 1)
        {
            if (ChargeCount >= 2)
            {
                mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_2158"), 1.5f);
            }
            else
            {
                string price = ((50) + (ChargeCount * 50)).ToString();
                BigInteger bPrice = new BigInteger(price, 10);

                mAskPopup.ShowAskPopup(LO.String("Key_0240"), string.Format(LO.String("Key_2159"), price),
                    price, (bool _toggle) =>
                    {
                        if (!_toggle)
                        {
                            return;
                        }

                        BigInteger gemValue = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem);

                        if (gemValue >= bPrice)
                        {
                            csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, new BigInteger(price, 10));
                            csCashItemInfoManager.GetInstance().SetItemCount("Current_Stage_TryCount_" + mDungeonType, 0);
                            csCashItemInfoManager.GetInstance().AddItemCount("Current_Stage_ChargeCount_" + mDungeonType, 1);
                            csWorldMapController.GetWorldMapController().RefreshExamDungeonText(mDungeonType);
                            RefreshInfo();
                        }
                        else
                        {
                            mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0105"), 1.5f);
                        }
                    }, "Ui_Icon_Diamond");
            }
        }
        else
        {
            Dictionary<string, Dictionary<string, string>> table = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Exam_Information);
            Dictionary<string, string> mStageInfo = table[mDungeonType + "_" + mCurrentStage];

            // The ticket cost comes from the Ticket column of the shown stage's row and must parse
            // as a decimal number.
            string price = mStageInfo["Ticket"];
            BigInteger bPrice = new BigInteger(price, 10);
            mAskPopup.ShowAskPopup(LO.String("Key_0240"), string.Format(LO.String("Key_2160"), bPrice.ToString()),
                bPrice.ToString(), (bool _toggle) =>
                {
                    if (_toggle)
                    {
                        // The owned SubDungeonClearTicket count is checked after confirmation; too
                        // few shows the Key_1931 toast and spends nothing.
                        BigInteger currentSweepTicket = csCashItemInfoManager.GetInstance().GetItemCount("SubDungeonClearTicket");
                        if(currentSweepTicket < bPrice)
                        {
                            mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1931"), 1.5f);
                        }
                        else
                        {
                            // The sweep uses up the try, spends the tickets and updates the world
                            // map's ticket label, all before the rewards are granted.
                            csCashItemInfoManager.GetInstance().AddItemCount("Current_Stage_TryCount_" + mDungeonType, 1);
                            csCashItemInfoManager.GetInstance().SubItemCount("SubDungeonClearTicket", new BigInteger(bPrice));
                            csWorldMapController.GetWorldMapController().RefreshClearTicketText();



                            // Passing false leaves out the first-clear gem, so only the rolled
                            // repeat rewards are granted, each key through
                            // csMailController.TryGetRewardItem.
                            Dictionary<string, string> listItemReward = GetRewardList(mDungeonType + "_" + mCurrentStage, false);

                            foreach (string key in listItemReward.Keys)
                            {
                                csMailController.TryGetRewardItem(key, listItemReward[key], csWorldMapController.GetWorldMapController().mPopupController);
                            }

                            csWorldMapController.GetWorldMapController().RefreshExamDungeonText(mDungeonType);
                            RefreshInfo();
                        }
                    }
                }, "UI_Icon_Sweep");

        }
    }

    /// <summary>
    /// Asks through mPlayCheckPopup, passing the badge cash type and 0; nothing happens unless the
    /// result is true.
    /// </summary>
    void StartDungeon(string _dungeonKey)
    {
        Debug.Log("StartDungeon: " + _dungeonKey);

        mPlayCheckPopup.ShowCheckPopup(LO.String("Key_2197"), LO.String("Key_2196"), csCashItemInfoManager.CashType.CashType_Badge, 0, delegate (bool _result) {
            if(_result == true)
            {
                Dictionary<string, string> dungeonData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Exam_Information, _dungeonKey);

                if (dungeonData != null)
                {
                    // Field resistances are copied from the row's Armo and Magic columns, which
                    // must parse as int; a missing row sets both to 0.
                    csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AD", (int.Parse(dungeonData["Armo"])));
                    csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AP", (int.Parse(dungeonData["Magic"])));
                }
                else
                {
                    csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AD", 0);
                    csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AP", 0);
                }

                // The dungeon key is stored as PlayGameMode before hero selection opens with
                // STAGETYPE_END.
                csPlayerSecure.GetInstance().SetString("PlayGameMode", _dungeonKey);
                mPopupController.ShowPopupSelectHero(csStageController.STAGETYPE.STAGETYPE_END, false, null, string.Empty);
            }
        });
    }

	/// <summary>
	/// Rolls the rewards for one clear of the given row and returns a map from item key to count
	/// text, or null when the row is missing. _isFirstClear adds First_Gem under PLAYER_GEM.
	/// </summary>
	public static Dictionary<string, string> GetRewardList(string _dungeonKey, bool _isFirstClear)
	{
        // Results are keyed by item, so a key produced by two slots keeps only the count written
        // last.
        Dictionary<string, string> resultDic = new Dictionary<string, string>();

		Dictionary<string, string> dungeonData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Exam_Information, _dungeonKey);

	    if (dungeonData == null)
	    {
            return null;
	    }

        if (_isFirstClear)
        {
            resultDic["PLAYER_GEM"] = dungeonData["First_Gem"];
        }

		for (int i = 1; i < 4; i++)
		{
			string repeatStr = dungeonData["Repeat_Reward" + i];

			if (repeatStr != "null")
			{
				string[] ItemStrArr = repeatStr.Split('|');
				if(ItemStrArr.Length > 1)
				{
					// Weighted pick: one roll in [0, 100], where both ends are possible, is
					// compared with a running sum of the percents, and the first entry whose sum
					// reaches the roll wins. With percents 70 and 30, a roll of 50 picks the first
					// entry and 85 picks the second. If the percents sum to less than the roll,
					// nothing is added.
					float randCompare = Random.Range(0f, 100f);
					float totalPercent = 0;

					for(int j = 0; j < ItemStrArr.Length; j++)
					{
						string[] ItemInfo = ItemStrArr[j].Split(':');
						string itemGradeKey = ItemInfo[0];

						totalPercent += float.Parse(ItemInfo[2]);

						if(randCompare <= totalPercent)
						{
							// In a weighted entry the first field is a grade, which is turned into
							// a random equipment key.
							string itemKey = randomItem(itemGradeKey);

							string itemCountStr = ItemInfo[1];
							// Ranges include both ends: "1~3" becomes Random.Range(1, 4), whose
							// int form excludes the upper bound, giving 1, 2 or 3.
							if(itemCountStr.Contains("~"))
							{
								string[] tempArr = itemCountStr.Split('~');

								int startValue = int.Parse(tempArr[0]);
								int MaxValue = int.Parse(tempArr[1]) + 1;
								
								resultDic[itemKey] = Random.Range(startValue, MaxValue).ToString();
							}
							else
							{
								resultDic[itemKey] = itemCountStr;
							}

							break;
						}
					}
				}
				else
				{
					string[] ItemInfo = ItemStrArr[0].Split(':');
					string itemKey = ItemInfo[0];

					// A single entry is an independent drop: a chance of 25 adds it when the roll
					// is below 25, and a chance of 0 never adds it.
					float dropChance = float.Parse(ItemInfo[2]);

					if(Random.Range(0f, 100f) < dropChance)
					{
						string itemCountStr = ItemInfo[1];
						if(itemCountStr.Contains("~"))
						{
							string[] tempArr = itemCountStr.Split('~');

							int startValue = int.Parse(tempArr[0]);
							int MaxValue = int.Parse(tempArr[1]) + 1;

							resultDic[itemKey] = Random.Range(startValue, MaxValue).ToString();
						}
						else
						{
							resultDic[itemKey] = itemCountStr;
						}

					}
				}

			}
		}

        return resultDic;
	}

	/// <summary>
	/// Maps grade "Unique" to class "U" and every other grade to "E", collects the
	/// Initializing_Equip rows of that class, and returns the key of one at random. The int
	/// Random.Range excludes Count, so every collected row can be picked.
	/// </summary>
	static string randomItem(string _itemGrade)
	{
		string endKey = string.Empty;

		switch(_itemGrade)
		{
			case "Unique":  endKey = "U"; break;
			default : endKey = "E"; break;
		}

		Dictionary<string, Dictionary<string, string>> itemDic = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip);
		List<Dictionary<string, string>> resultList = new List<Dictionary<string, string>>();

		foreach (string key in itemDic.Keys)
		{
			Dictionary<string, string> data = itemDic [key];

			if (endKey == data ["Class"])
			{
				resultList.Add (data);
			}
		}

        return resultList[Random.Range(0, resultList.Count)]["key"];
	}

    /// <summary>
    /// Shows recharges left out of 2: a recharge counter of 1 gives "1 / 2".
    /// </summary>
    public void RefreshEnableTryCount()
    {
        BigInteger maxEnterCount = 2;
        BigInteger EnterCount = csCashItemInfoManager.GetInstance().GetItemCount("Current_Stage_ChargeCount_" + mDungeonType);

        string countStr = (maxEnterCount - EnterCount).ToString() + " / " + maxEnterCount.ToString();

        mEnableRechargeText.text = countStr;
    }

};
