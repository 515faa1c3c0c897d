/*
 * Lets the player choose heroes to place into empty house slots. ShowPopup builds mHeroList from
 * the item type (a grade ticket, a single fixed hero, or an item key before a colon), sorts it and
 * sizes the scroll view. AddButton collects the scroll cells into mHeroButtonList, and Listener
 * handles their Select events, keeping at most mMaxSelectCount selections and disabling the other
 * cells once the limit is reached. ButtonActionCompose gathers the empty slots from the stored
 * houseHeroList, applies the item's effect and writes the chosen hero key into those slots.
 */
using System; //delegate
using System.Collections.Generic;
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;

public class csPopupRegisterHouseSlot : csPopup
{
    #region Public Variable = { Inspector Class Field }

    public Image mButtonImage = null;

    public Text mSelectCountText = null;

    public GameObject mPopupBase = null;
    public GameObject mNoticePopup = null;
    public Text mText = null;
    public InfinityScrollView mInfinityScrollView = null;

    #endregion

    #region ■ ■ ■ ■ ■ protected[override] Memeber or Function(Public) ■ ■ ■ ■ ■

    /// <summary>
    /// The selection limit, set to 1 by every branch that ShowPopup recognises. For an unrecognised
    /// type it keeps its previous value, which is 0 on a fresh instance.
    /// </summary>
    private int mMaxSelectCount;
    /// <summary>
    /// Called with true after a ticket compose succeeds. ShowPopup replaces it only when it is
    /// given a non-null listener, so an earlier listener otherwise stays.
    /// </summary>
    private csEventHandler.EventHandler mCustomListener = null;
    private List<csPopupRegisterHouseSlot_Cell> mHeroButtonList = new List<csPopupRegisterHouseSlot_Cell>();
    private List<csPopupRegisterHouseSlot_Cell> mSelectItemList = new List<csPopupRegisterHouseSlot_Cell>(); //순서대로 들어갈꺼라서 dictionary로 할 필요 없음
    public List<Dictionary<string, string>> mInfoList = new List<Dictionary<string, string>>();
    private List<string> mHeroList = new List<string>();
    /// <summary>
    /// The type string passed to ShowPopup. For keyed items, the text before the first colon picks
    /// the branch, and the whole string is the timer key in ButtonActionCompose.
    /// </summary>
    private string mType = string.Empty;

    /// <summary>
    /// Returns the live list, not a copy, so callers see later rebuilds.
    /// </summary>
    public List<string> GetHeroList()
    {
        return mHeroList;
    }

    public void AddButton(csPopupRegisterHouseSlot_Cell _item)
    {
        mHeroButtonList.Add(_item);
    }

    /// <summary>
    /// Runs the base escape handling and then closes the popup.
    /// </summary>
    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();
        CloseObject();
    }

    public void ShowPopup(csPopupController _popupController, string _type, csEventHandler.EventHandler _listener)
    {
        ShowPopup(_popupController, null, string.Empty);
        if(_listener != null)
        {
            mCustomListener = _listener;
        }

        mType = _type;

        // Both grade tickets list the owned heroes of one grade that are not already in a house
        // slot. The tina ticket offers a single fixed hero key. Every other type is matched on the
        // text before its first colon.
        switch(mType)
        {
            case "unique_st_ticket":
                mMaxSelectCount = 1;
                mHeroList.Clear();

            {
                JSONObject _containerObject = csPlayerSecure.GetInstance().GetJsonObject("houseHeroList").GetField("HeroList");
                
                foreach(string heroKey in csHeroInfoManager.GetHeroList(false))
                {
                    if(csHeroInfoManager.GetCurrentHeroGrade(heroKey) == "U")
                    {
                        // A hero whose key is already in a house slot entry is skipped, so it
                        // can't be offered twice.
                        JSONObject findItem = _containerObject.list.Find(_item => { return _item.GetField("HeroKey").str == heroKey; });
                        if(findItem)
                        {
                            continue;
                        }
                        mHeroList.Add(heroKey);
                    }
                }
            }
            break;

            case "legend_st_ticket":
                mMaxSelectCount = 1;
                mHeroList.Clear();

            {
                JSONObject _containerObject = csPlayerSecure.GetInstance().GetJsonObject("houseHeroList").GetField("HeroList");
                
                foreach(string heroKey in csHeroInfoManager.GetHeroList(false))
                {
                    if(csHeroInfoManager.GetCurrentHeroGrade(heroKey) == "L")
                    {
                        JSONObject findItem = _containerObject.list.Find(_item => { return _item.GetField("HeroKey").str == heroKey; });
                        if(findItem)
                        {
                            continue;
                        }
                        mHeroList.Add(heroKey);
                    }
                }
            }
            break;

            case "tina_st_ticket":
                mMaxSelectCount = 1;
                mHeroList.Clear();

                {
                    mHeroList.Add("Hero_033"); // tina
                }
                break;

            default:
            {
                // For a type such as Item_35:abc, the first split part, Item_35, selects the case;
                // a type without a colon is used whole.
                string _identifierStringByCount = mType.Split(':')[0];
                switch(_identifierStringByCount)
                {
                    case "Item_35": 
                        mMaxSelectCount = 1;
                        mHeroList.Clear();
                        {
                            JSONObject _containerObject = csPlayerSecure.GetInstance().GetJsonObject("houseHeroList").GetField("HeroList");
                            
                            foreach(string heroKey in csHeroInfoManager.GetHeroList(true))
                            {
                                // Item_35 offers every hero except grades Ex and A that is not
                                // already housed.
                                if(csHeroInfoManager.GetCurrentHeroGrade(heroKey) == "Ex" || csHeroInfoManager.GetCurrentHeroGrade(heroKey) == "A")
                                {
                                    continue;
                                }

                                JSONObject findItem = _containerObject.list.Find(_item => { return _item.GetField("HeroKey").str == heroKey; });
                                if(findItem)
                                {
                                    continue;
                                }
                                mHeroList.Add(heroKey);
                            }
                        }
                        break;
                }
            }
            break;
        }

        // Sorted before the scroll view is sized, so the cells are laid out in sorted order.
        csStaticValue.SortHeroList(ref mHeroList, 0);

        mButtonImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Button_06");
        // Rich text with the current count in gold and the limit smaller, for example 0/1 right
        // after opening.
        mSelectCountText.text = string.Format("<color=#ffba00>{0}</color><size=45>/{1}</size>", mSelectItemList.Count, mMaxSelectCount);

        RefreshUI();
    }

    private void RefreshUI()
    {
        // Both lists are emptied so that cells and selections from an earlier showing are not
        // kept.
        mHeroButtonList.Clear();
        mSelectItemList.Clear();
        // Six heroes per row, with at least one row: 0 or 6 heroes give 1 row, and 7 heroes give
        // (6 / 6) + 1 = 2 rows.
        mInfinityScrollView.Setup(Mathf.Max(0, mHeroList.Count - 1) / 6 + 1, 4);
        mInfinityScrollView.InternalReload();
    }
    #endregion

    public override void Listener(string _tag, string _value)
    {
        base.Listener(_tag, _value);
        
        // A Select event toggles the hero with key _value. Tapping a selected hero deselects it,
        // and if the selection was full, the other cells are re-enabled and the button sprite goes
        // back to Ui_Button_06. Tapping an unselected hero adds it while under the limit; reaching
        // the limit sets the other cells to state 2 and switches the button to Ui_Button_01.
        if(_tag == "Select")
        {
            StopCoroutine("InvokeButtonActionChange");

            csPopupRegisterHouseSlot_Cell findEventTargetInSelectedList = mSelectItemList.Find(_item => { return _item.GetHeroKey() == _value; });
            if(findEventTargetInSelectedList)
            {
                //같은 것이 들어있는 것이 LIST 들어있으면 리스트에서 지워줌
                if(mSelectItemList.Count >= mMaxSelectCount)
                {
                    foreach(csPopupRegisterHouseSlot_Cell item in mHeroButtonList)
                    {
                        if(!mSelectItemList.Contains(item))
                        {
                            item.RefreshButtonState(0); //enable all
                        }
                    }

                    mButtonImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Button_06");
                }

                findEventTargetInSelectedList.RefreshButtonState(0);
                mSelectItemList.Remove(findEventTargetInSelectedList);
            }
            else if(mSelectItemList.Count < mMaxSelectCount) //아닌거인데 개수 이하면 넣어줌
            {
                csPopupRegisterHouseSlot_Cell eventTargetButtonWhichNotInList = mHeroButtonList.Find(_item => { return _item.GetHeroKey() == _value; });
                if(eventTargetButtonWhichNotInList)
                {
                    mSelectItemList.Add(eventTargetButtonWhichNotInList);
                    eventTargetButtonWhichNotInList.RefreshButtonState(1);

                    if(mSelectItemList.Count >= mMaxSelectCount)
                    {
                        foreach(csPopupRegisterHouseSlot_Cell item in mHeroButtonList)
                        {
                            if(!mSelectItemList.Contains(item))
                            {
                                item.RefreshButtonState(2); //false item
                            }
                        }
                        mButtonImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Button_01");
                    }
                }
            }

            mSelectCountText.text = string.Format("<color=#ffba00>{0}</color><size=45>/{1}</size>", mSelectItemList.Count, mMaxSelectCount);
        }
    }

    /// <summary>
    /// Does nothing until the selection is full. The usable slot count is the item slots plus the
    /// gem slots, and within that range only entries with an empty HeroKey are collected.
    /// </summary>
    public void ButtonActionCompose()
    {
        if(mSelectItemList.Count >= mMaxSelectCount)
        {
            int slotCountByItem = csCashItemInfoManager.GetInstance().GetItemCount("HouseSlotCount").IntValue();
            int slotCountByGem = csCashItemInfoManager.GetInstance().GetItemCount("HouseSlotCount_Gem").IntValue();
            JSONObject _tempObject = new JSONObject(JSONObject.Type.ARRAY);
            JSONObject _containerObject = csPlayerSecure.GetInstance().GetJsonObject("houseHeroList");
            for(int i = 0; i < slotCountByItem + slotCountByGem; i++)
            {
                // Slots beyond the stored list's length are skipped. For example, 3 item slots
                // plus 2 gem slots with 4 stored entries checks only the first 4.
                if(i < _containerObject.GetField("HeroList").list.Count)
                {
                    if(_containerObject.GetField("HeroList").list[i].GetField("HeroKey").str == string.Empty)
                    {
                        _tempObject.Add(_containerObject.GetField("HeroList").list[i]);
                    }
                }
            }

            // There must be at least as many empty slots as selected heroes; otherwise the
            // Key_0034 toast is shown and nothing changes.
            if(_tempObject.Count >= mSelectItemList.Count)
            {
                // The unique and legend tickets acquire the chosen hero and then notify the
                // listener. The tina ticket only notifies. Item_35 starts a cooldown keyed by the
                // full mType, lasting 60 times the table's Cooltime, so a Cooltime of 30 gives
                // 1800. Any other keyed type returns without writing slots or closing.
                switch(mType)
                {
                    case "unique_st_ticket":
                    {
                        string selectedItem = mSelectItemList[0].GetHeroKey();
                        csHeroInfoManager.AcquireHero(selectedItem, true, 1, true, "Ui_Bg_MainBlur");
                        if(mCustomListener != null)
                        {
                            mCustomListener(true);
                        }
                    }
                    break;

                    case "legend_st_ticket":
                    {
                        string selectedItem = mSelectItemList[0].GetHeroKey();
                        csHeroInfoManager.AcquireHero(selectedItem, true, 1, true, "Ui_Bg_MainBlur");
                        if(mCustomListener != null)
                        {
                            mCustomListener(true);
                        }
                    }
                    break;

                    case "tina_st_ticket":
                        if(mCustomListener != null)
                        {
                            mCustomListener(true);
                        }
                        break;

                    default:
                    {
                        string _identifierStringByCount = mType.Split(':')[0];
                        switch(_identifierStringByCount)
                        {
                            case "Item_35":
                            {
                                int cooltime = int.Parse(csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Consumption_Item, "Item_35")["Cooltime"]);
                                csSolrofenTimeSyncManager.GetInstance().AddTimeTableItem(mType, 60*cooltime);
                            }
                            break;

                            default:
                                return;
                        }
                    }
                    break;
                }

                // Fills as many of the collected empty slots as there are selections, then stores
                // houseHeroList again.
                for(int i = 0; i < mSelectItemList.Count; i++)
                {
                    _tempObject.list[i].SetField("HeroKey", mSelectItemList[0].GetHeroKey());
                }
                csPlayerSecure.GetInstance().SetJsonObject("houseHeroList", _containerObject);

                // Shows the Key_2086 toast for 1.5 seconds and closes the popup.
                mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_2086"), 1.5f);
                CloseObject();
            }
            else
            {
                mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0034"), 1.5f);
            }
        }
    }
}
