/*
 * Runs a house screen where heroes and spell cards are placed into a fixed number of slots. It has
 * an idle view and a reward view, and the reward view is used when saved siege data marks a
 * finished game so that leftover heroes and cards from that run can be moved into or out of the
 * house. Awake loads both slot lists from csPlayerSecure, padding or creating empty slots, then
 * builds the bottom pick lists from the saved data, which also decides reward mode. The Select and
 * Release methods move JSON entries between the slot lists and the bottom lists, then the tabs and
 * infinity scroll views are redrawn. The confirm buttons write the edited slot lists back to
 * storage, and slot or tab purchases go through a price check popup that spends cash held by
 * csCashItemInfoManager.
 */
using System;
using System.Collections.Generic;
using Valvivel;
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Extends csPopup, overriding ShowPopup, escape handling, the cash display and the cash change
/// handler. Hero tabs are always refreshed with HOUSE_HERO_SLOT_COUNT_MAX_HONOR plus
/// HOUSE_HERO_SLOT_COUNT_MAX_GEM slots and spell card tabs with 4, the same sizes the two lists are
/// built with.
/// </summary>
public class csPopupHouse : csPopup
{
    public Text mPopupNameText;
    public Text mGoldText;
    public Text mBadgeText;
    public Text mGemText;
    public GameObject mBG_Default;
    public GameObject mBG_Reward;
    public GameObject mPopupBase;
    public GameObject mIdleBase;
    public GameObject mRewardBase;
    public csPopupHouse_Tab mTab_Idle;
    public csPopupHouse_Tab mTab_Idle_SpellCard;
    public csPopupHouse_Tab mTab_Reward;
    public csPopupHouse_Tab mTab_Reward_SpellCard;
    /// <summary>
    /// The check popups share one call shape: a title, a message, a cash type, a price and a
    /// callback that receives the player's yes or no. The price check is used for purchases, and
    /// mCheckPopup is used for the two confirm steps with a price of 0.
    /// </summary>
    public csPopupHouse_CheckPopup mPriceCheckPopup;
    public csPopupHouse_CheckPopup mCheckPopup;
    public csPopupHouse_CheckPopup mWarningPopup;
    public csPopupHouse_FriendshipReward mFriendshipRewardPopup;
    public csPopupRelic_InfoItem mSpellCardDetailPopup;

    // For tab
    public Toggle mHeroToggle;
    /// <summary>
    /// Both receivers call ToggleAction, which switches only the idle tabs; the reward view picks
    /// its tab from stored data instead.
    /// </summary>
    public csToggleEventReceiver mToggleEventReceiver_HeroTab;
    public csToggleEventReceiver mToggleEventReceiver_SpellCardTab;
    /// <summary>
    /// Last index received by ToggleAction and returned by GetCurrentTabIndex; 0 means the hero tab
    /// and any other value means the spell card tab.
    /// </summary>
    private int mCurrentTabIndex;

    // hero list
    private JSONObject mHeroList = new JSONObject();

    // bottom data
    private JSONObject mBottomHeroList = new JSONObject();
    /// <summary>
    /// Holds a "SpellCardList" array of objects with a "SpellCardKey" field, where an empty key
    /// marks a free slot. The bottom lists hold entries of the same shape, and entries are moved
    /// between the lists as the same objects.
    /// </summary>
    private JSONObject mSpellCardList = new JSONObject();
    private JSONObject mBottomSpellCardList = new JSONObject();
    /// <summary>
    /// Filled by callers of AddBottomItem and AddBottomSpellCardItem.
    /// </summary>
    private List<csPopupHouse_BottomItem> mBottomItemList = new List<csPopupHouse_BottomItem>();
    private List<csPopupHouse_BottomSpellCardItem> mBottomSpellCardItemList = new List<csPopupHouse_BottomSpellCardItem>();

    // mode
    private bool mIsRewardMode = false;

    // scroll view
    public OneP.InfinityScrollView.InfinityScrollView mScrollView;
    /// <summary>
    /// Scroll view for the bottom spell card list; each scroll view is sized from its list count in
    /// RefreshBottomHeroList or RefreshBottomSpellCardList.
    /// </summary>
    public OneP.InfinityScrollView.InfinityScrollView mScrollView_SpellCard;

    // tutorial
    [Header("튜토리얼 오브젝트")]
    public GameObject mTutorialObject1;
    public GameObject mTutorialObject2;

    public void AddBottomItem(csPopupHouse_BottomItem _item)
    {
        this.mBottomItemList.Add(_item);
    }

    public void AddBottomSpellCardItem(csPopupHouse_BottomSpellCardItem _item)
    {
        this.mBottomSpellCardItemList.Add(_item);
    }

    /// <summary>
    /// The getters hand out the popup's own JSON objects, so readers see every later change made by
    /// the Select and Release methods, and any edit a reader makes changes this popup's state.
    /// </summary>
    public JSONObject GetBottomHeroList()
    {
        return this.mBottomHeroList;
    }

    public JSONObject GetHeroList()
    {
        return this.mHeroList;
    }

    public JSONObject GetBottomSpellCardList()
    {
        return mBottomSpellCardList;
    }

    public JSONObject GetSpellCardList()
    {
        return mSpellCardList;
    }

    public int GetCurrentTabIndex()
    {
        return this.mCurrentTabIndex;
    }

    public bool IsRewardMode()
    {
        return this.mIsRewardMode;
    }

    /// <summary>
    /// Order matters: RefreshBottomItem checks saved spell cards against mSpellCardList, so the
    /// house lists must be loaded first. RefreshBottomItem also sets mIsRewardMode, which RefreshUI
    /// reads from OnEnable and ShowPopup.
    /// </summary>
    void Awake()
    {
        this.RefreshHeroList();
        this.RefreshSpellCardList();
        this.RefreshBottomItem();

        this.mToggleEventReceiver_HeroTab.SetMethod(this.ToggleAction);
        this.mToggleEventReceiver_SpellCardTab.SetMethod(this.ToggleAction);
    }

    /// <summary>
    /// Index 0 shows the idle hero tab and any other index shows the idle spell card tab; the
    /// reward tabs are left as they are.
    /// </summary>
    void ToggleAction(int _index)
    {
        this.mCurrentTabIndex = _index;
        if (_index == 0)
        {
            this.mTab_Idle.gameObject.SetActive(true);
            this.mTab_Idle_SpellCard.gameObject.SetActive(false);
        }
        else
        {
            this.mTab_Idle.gameObject.SetActive(false);
            this.mTab_Idle_SpellCard.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reward mode is entered only when stored "SiegeSavedData" exists and its "IsGameOver" flag is
    /// true. In every other case the mode is off and the bottom hero list is emptied, while the
    /// bottom spell card list keeps its initial empty object.
    /// </summary>
    void RefreshBottomItem()
    {
        var sivedData = csPlayerSecure.GetInstance().GetJsonObject("SiegeSavedData");
        if (sivedData)
        {
            if (sivedData.GetField("IsGameOver").b)
            {
                this.mIsRewardMode = true;

                // Actor
                this.mBottomHeroList = sivedData.GetField("HeroList");

                if (this.mBottomHeroList.list == null)
                {
                    // 공백
                    this.mBottomHeroList.list = new List<JSONObject>();
                }
                else
                {
                    // Heroes already placed in any team are dropped. After each removal i is
                    // decremented so that the element shifted into slot i is checked next: with
                    // [A, B] and A removed, i goes from 0 to -1 and back to 0, where B now sits.
                    for (int i = 0; i < this.mBottomHeroList.Count; ++i)
                    {
                        if (csHeroInfoManager.IsHeroInAnyTeam(this.mBottomHeroList[i].GetField("HeroKey").str, string.Empty))
                        {
                            this.mBottomHeroList.list.Remove(this.mBottomHeroList[i]);
                            --i;
                        }
                    }
                }

                // SpellCard
                this.mBottomSpellCardList = sivedData.GetField("SpellCardList") ?? new JSONObject(JSONObject.Type.ARRAY);
                if (this.mBottomSpellCardList.list == null)
                {
                    this.mBottomSpellCardList.list = new List<JSONObject>();
                }

                for (int i = 0; i < this.mBottomSpellCardList.list.Count; ++i)
                {
                    var spellCardJo = this.mBottomSpellCardList.list[i];

                    var spellCardKey = spellCardJo.GetField("SpellCardKey").str;
                    // Cards with an empty key, or whose key already fills a house slot, are
                    // removed so the same card is not offered in both places; the same decrement
                    // keeps the index on the shifted element.
                    if (spellCardKey == string.Empty || (this.mSpellCardList != null && this.mSpellCardList.GetField("SpellCardList").list.Find((JSONObject _jo) => { return _jo.GetField("SpellCardKey").str == spellCardKey; })))
                    {
                        this.mBottomSpellCardList.list.Remove(this.mBottomSpellCardList.list[i]);
                        --i;
                    }
                }
            }
            else
            {
                this.mIsRewardMode = false;
                this.mBottomHeroList.Clear();
            }
        }
        else
        {
            this.mIsRewardMode = false;
            this.mBottomHeroList.Clear();
        }
    }

    /// <summary>
    /// Ignored outside reward mode and for empty keys; the slots and bottom list are redrawn only
    /// when registration actually moved the hero.
    /// </summary>
    public void SelectBottomHero(string _heroKey, int _index)
    {
        if (mIsRewardMode == true)
        {
            if (_heroKey != string.Empty)
            {
                if (this.ResistrationHero(_heroKey) == true)
                {
                    this.mTab_Reward.RefreshSlot(csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_HONOR + csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_GEM);
                    this.RefreshBottomHeroList();
                }
            }
        }
    }

    /// <summary>
    /// Comparator order: registered heroes before unregistered ones, then the csStaticValue grade,
    /// level, type, mana and name comparisons in turn, and the first nonzero result decides. Mana
    /// is called with its arguments swapped, which reverses its order relative to the others. If A
    /// is registered and B is not, false.CompareTo(true) gives -1 and A sorts first. An entry with
    /// an empty or missing HeroKey compares equal to anything.
    /// </summary>
    void SortingBottomHeroList()
    {
        if (this.mBottomHeroList && this.mBottomHeroList.Count > 0)
        {
            this.mBottomHeroList.list.Sort(delegate (JSONObject _a, JSONObject _b)
            {
                var ahk = _a && _a.GetField("HeroKey") != null ? _a.GetField("HeroKey").str : string.Empty;
                if (ahk == string.Empty)
                    return 0;
                var bhk = _b && _b.GetField("HeroKey") != null ? _b.GetField("HeroKey").str : string.Empty;
                if (bhk == string.Empty)
                    return 0;

                var value = this.IsResistration(bhk).CompareTo(this.IsResistration(ahk));
                if (value != 0)
                    return value;

                value = csStaticValue.SortHero_Grade(ahk, bhk);
                if (value != 0)
                    return value;

                value = csStaticValue.SortHero_Level(ahk, bhk);
                if (value != 0)
                    return value;

                value = csStaticValue.SortHero_Type(ahk, bhk);
                if (value != 0)
                    return value;

                value = csStaticValue.SortHero_Mana(bhk, ahk);
                if (value != 0)
                    return value;

                return csStaticValue.SortHero_Name(ahk, bhk);
            });
        }
    }

    /// <summary>
    /// Counts the filled house slots and allows one more only while that count is below
    /// HouseSlotCount plus HouseSlotCount_Gem. With 2 filled, 2 badge slots and 1 gem slot bought,
    /// 2 &lt; 3 passes. The hero is then moved from the bottom list into the first empty slot.
    /// Nothing changes and false is returned when there is no capacity, no empty slot, or the key
    /// is not in the bottom list. The change stays in memory until ButtonActionConfirm saves
    /// houseHeroList.
    /// </summary>
    public bool ResistrationHero(string _heroKey)
    {
        var maxRegisterSlotCount = 0;
        foreach (var jo in this.mHeroList.GetField("HeroList").list)
        {
            var key = jo.GetField("HeroKey").str;
            if (key != string.Empty)
            {
                maxRegisterSlotCount++;
            }
        }

        var purchaseSlotCount = csCashItemInfoManager.GetInstance().GetItemCount("HouseSlotCount").IntValue();
        var purchaseGemSlotCount = csCashItemInfoManager.GetInstance().GetItemCount("HouseSlotCount_Gem").IntValue();
        if (maxRegisterSlotCount < purchaseSlotCount + purchaseGemSlotCount)
        {
            var slot = this.mHeroList.GetField("HeroList").list.Find((JSONObject _item) => { return _item.GetField("HeroKey").str == string.Empty; });
            if (slot)
            {
                var bottomItem = this.mBottomHeroList.list.Find((JSONObject _item) => { return _item.GetField("HeroKey").str == _heroKey; });
                if (bottomItem != null)
                {
                    this.mBottomHeroList.list.Remove(bottomItem);

                    slot.SetField("HeroKey", _heroKey);
                    return true;
                }
            }
        }
        return false;
    }

    public void SelectBottomSpellCard(string _spellCardKey, int _index)
    {
        if (mIsRewardMode == true)
        {
            if (_spellCardKey != string.Empty)
            {
                if (this.ResistrationSpellCard(_spellCardKey) == true)
                {
                    this.mTab_Reward_SpellCard.RefreshSlot(4);
                    this.RefreshBottomSpellCardList();
                }
            }
        }
    }

    /// <summary>
    /// Same flow as ResistrationHero for spell cards, except that the limit is the single
    /// HouseSpellCardSlotCount item compared as a BigInteger; saving happens in
    /// ButtonActionConfirmSpellCard.
    /// </summary>
    public bool ResistrationSpellCard(string _spellCardKey)
    {
        var maxRegisterSlotCount = 0;
        foreach (var jo in this.mSpellCardList.GetField("SpellCardList").list)
        {
            var key = jo.GetField("SpellCardKey").str;
            if (key != string.Empty)
            {
                maxRegisterSlotCount++;
            }
        }

        var maxSlot = csCashItemInfoManager.GetInstance().GetItemCount("HouseSpellCardSlotCount");
        if ((BigInteger)maxRegisterSlotCount < maxSlot)
        {
            var slot = this.mSpellCardList.GetField("SpellCardList").list.Find((JSONObject _item) => { return _item.GetField("SpellCardKey").str == string.Empty; });
            if (slot)
            {
                var bottomItem = this.mBottomSpellCardList.list.Find((JSONObject _item) => { return _item.GetField("SpellCardKey").str == _spellCardKey; });
                if (bottomItem != null)
                {
                    this.mBottomSpellCardList.list.Remove(bottomItem);

                    slot.SetField("SpellCardKey", _spellCardKey);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Acts only when the key is in a house slot. The hero is removed from the six named teams, its
    /// entry is taken out and a blank entry is appended. The list therefore keeps its length while
    /// filled slots close up toward the front: releasing A from [A, B, blank] gives [B, blank,
    /// blank]. In reward mode the entry goes back to the bottom list.
    /// </summary>
    public void ReleaseResistrationHero(string _heroKey)
    {
        var hof = this.mHeroList.GetField("HeroList").list.Find((JSONObject _item)=> { return _item.GetField("HeroKey").str == _heroKey; });
        if (hof != null)
        {
            // remove team
            csHeroInfoManager.RemoveTeamHero("Infinity", _heroKey);
            csHeroInfoManager.RemoveTeamHero("SubDungeon", _heroKey);
            csHeroInfoManager.RemoveTeamHero("Ranking", _heroKey);
            csHeroInfoManager.RemoveTeamHero("Mimic_1", _heroKey);
            csHeroInfoManager.RemoveTeamHero("Book_1", _heroKey);
            csHeroInfoManager.RemoveTeamHero("Another_1", _heroKey);

            this.mHeroList.GetField("HeroList").list.Remove(hof);

            var combineHero = new JSONObject();
            combineHero.AddField("HeroKey", string.Empty);
            this.mHeroList.GetField("HeroList").Add(combineHero);

            if (mIsRewardMode == true)
            {
                this.mBottomHeroList.Add(hof);
            }

            // remove lock
            var jsonArray = csPlayerSecure.GetInstance().GetJsonObject("LockedHeroList");
            if (jsonArray == null)
            {
                jsonArray = new JSONObject(JSONObject.Type.ARRAY);
            }

            var item = jsonArray.list.Find(delegate(JSONObject _jo)
            {
                return _jo.str == _heroKey;
            });
            if (item)
            {
                jsonArray.list.Remove(item);
                csPlayerSecure.GetInstance().SetJsonObject("LockedHeroList", jsonArray);
            }
        }
    }

    /// <summary>
    /// Mirrors ReleaseResistrationHero for spell cards but has no team or lock handling, and it
    /// returns the card to the bottom list whatever the mode.
    /// </summary>
    public void ReleaseResistrationSpellCard(string _spellCardKey)
    {
        var jo = this.mSpellCardList.GetField("SpellCardList").list.Find((JSONObject _item)=> { return _item.GetField("SpellCardKey").str == _spellCardKey; });
        if (jo != null)
        {
            this.mSpellCardList.GetField("SpellCardList").list.Remove(jo);

            var releaseJo = new JSONObject();
            releaseJo.AddField("SpellCardKey", string.Empty);
            this.mSpellCardList.GetField("SpellCardList").Add(releaseJo);

            this.mBottomSpellCardList.Add(jo);
        }
    }

    /// <summary>
    /// In reward mode, tapping a filled spell card slot takes the card back out and redraws the
    /// slots and bottom list; outside reward mode nothing happens.
    /// </summary>
    public void SelectSpellCardSlot(string _spellCardKey, int _slotIndex)
    {
        if (mIsRewardMode == true)
        {
            ReleaseResistrationSpellCard(_spellCardKey);
            this.mTab_Reward_SpellCard.RefreshSlot(4);

            RefreshBottomSpellCardList();
        }
    }

    /// <summary>
    /// Hero counterpart of SelectSpellCardSlot, redrawing the reward hero tab with the full hero
    /// slot count.
    /// </summary>
    public void SelectHeroSlot(string _heroKey, int _slotIndex)
    {
        if (mIsRewardMode == true)
        {
            ReleaseResistrationHero(_heroKey);
            this.mTab_Reward.RefreshSlot(csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_HONOR + csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_GEM);

            RefreshBottomHeroList();
        }
    }

    /// <summary>
    /// True when the key matches any house slot entry; an empty string matches a free slot, so it
    /// is true whenever one is free.
    /// </summary>
    public bool IsResistration(string _heroKey)
    {
        var key = this.mHeroList.GetField("HeroList").list.Find((JSONObject o) => { return o.GetField("HeroKey").str == _heroKey; });
        if (key == null)
            return false;

        return true;
    }

    /// <summary>
    /// Subscribes to cash change events so the counters follow later changes, then draws the
    /// counters and the layout. Unity calls this after Awake on first activation, so mIsRewardMode
    /// is already set.
    /// </summary>
    void OnEnable()
    {
        csCashItemInfoManager.GetInstance().OnCashChangeEventDelegate += OnCashChangeEventDelegate;
        this.RefreshCashState();

        this.RefreshUI();
    }

    /// <summary>
    /// Sets the localized title and redraws the counters and layout after the base popup is shown.
    /// </summary>
    public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);
        this.RefreshCashState();

        this.mPopupNameText.text = LO.String("Key_1488");

        this.RefreshUI();
    }

    /// <summary>
    /// Chooses among three layouts. In reward mode the stored "IsShowHousePopup" value picks the
    /// stage: "Y" shows the hero reward tab and refreshes both bottom lists, and any other value
    /// shows only the spell card reward tab. Outside reward mode the idle base and idle hero tab
    /// are shown, and the hero toggle is forced on.
    /// </summary>
    private void RefreshUI()
    {
        if (mIsRewardMode == true)
        {
            var show = csPlayerSecure.GetInstance().GetString("IsShowHousePopup");
            if (show == "Y")
            {
                this.mIdleBase.SetActive(false);
                this.mRewardBase.SetActive(true);

                this.mBG_Default.SetActive(false);
                this.mBG_Reward.SetActive(true);

                this.mTab_Reward.gameObject.SetActive(true);
                this.mTab_Reward_SpellCard.gameObject.SetActive(false);

                mTab_Reward.RefreshUI(csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_HONOR + csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_GEM);
                mTab_Reward_SpellCard.RefreshUI(4);

                this.RefreshBottomHeroList();
                this.RefreshBottomSpellCardList();
            }
            else
            {
                this.mIdleBase.SetActive(false);
                this.mRewardBase.SetActive(true);

                this.mBG_Default.SetActive(false);
                this.mBG_Reward.SetActive(true);

                this.mTab_Reward.gameObject.SetActive(false);
                this.mTab_Reward_SpellCard.gameObject.SetActive(true);

                mTab_Reward_SpellCard.RefreshUI(4);

                this.RefreshBottomSpellCardList();
            }
        }
        else
        {
            this.mIdleBase.SetActive(true);
            this.mRewardBase.SetActive(false);

            this.mBG_Default.SetActive(true);
            this.mBG_Reward.SetActive(false);

            this.mTab_Idle_SpellCard.gameObject.SetActive(false);
            this.mTab_Idle.gameObject.SetActive(true);

            this.mTab_Idle.RefreshUI(csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_HONOR + csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_GEM);
            this.mTab_Idle_SpellCard.RefreshUI(4);

            if (this.mHeroToggle.isOn == false)
            {
                this.mHeroToggle.isOn = true;
            }
        }
    }

    /// <summary>
    /// Loads "houseHeroList" and tops up its "HeroList" array with blank entries until it holds
    /// HOUSE_HERO_SLOT_COUNT_MAX_HONOR plus HOUSE_HERO_SLOT_COUNT_MAX_GEM. With a total of 6 and 4
    /// stored entries, 2 blanks are added and the list is saved. A list already at or above the
    /// total is neither changed nor saved. With nothing stored, a full blank list is built and
    /// saved.
    /// </summary>
    public void RefreshHeroList()
    {
        this.mHeroList = csPlayerSecure.GetInstance().GetJsonObject("houseHeroList");
        if (this.mHeroList)
        {
            var count = csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_HONOR + csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_GEM - this.mHeroList.GetField("HeroList").Count;
            if (count > 0)
            {
                var array = this.mHeroList.GetField("HeroList");
                for (int i = 0; i < count; ++i)
                {
                    var jo = new JSONObject();
                    jo.AddField("HeroKey", string.Empty);
                    array.Add(jo);
                }
                csPlayerSecure.GetInstance().SetJsonObject("houseHeroList", this.mHeroList);
            }
        }
        else
        {
            this.mHeroList = new JSONObject();
            var array = new JSONObject(JSONObject.Type.ARRAY);
            for (int i = 0; i < csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_HONOR + csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_GEM; ++i)
            {
                var jo = new JSONObject();
                jo.AddField("HeroKey", string.Empty);
                array.Add(jo);
            }

            this.mHeroList.AddField("HeroList", array);
            csPlayerSecure.GetInstance().SetJsonObject("houseHeroList", this.mHeroList);
        }
    }

    /// <summary>
    /// A stored spell card list is used as it is, with no padding; only when none is stored are 4
    /// blank slots created and saved.
    /// </summary>
    private void RefreshSpellCardList()
    {
        this.mSpellCardList = csPlayerSecure.GetInstance().GetJsonObject("houseSpellCardList");
        if (this.mSpellCardList)
        {
        }
        else
        {
            this.mSpellCardList = new JSONObject();
            var array = new JSONObject(JSONObject.Type.ARRAY);
            for (int i = 0; i < 4; ++i)
            {
                var jo = new JSONObject();
                jo.AddField("SpellCardKey", string.Empty);
                array.Add(jo);
            }

            this.mSpellCardList.AddField("SpellCardList", array);
            csPlayerSecure.GetInstance().SetJsonObject("houseSpellCardList", this.mSpellCardList);
        }
    }

    /// <summary>
    /// Hides the main popup while the price check is open and shows it again in the callback
    /// whatever the answer. The balance is checked again at confirm time before spending. A badge
    /// purchase adds to HouseSlotCount and a gem purchase adds to HouseSlotCount_Gem, the two
    /// counts that ResistrationHero adds up, and then the visible hero tab redraws its slots.
    /// </summary>
    public void ShowBuyHeroSlotCheckPopup(csCashItemInfoManager.CashType _cashType, int _price)
    {
        this.mPopupBase.SetActive(false);
        this.mPriceCheckPopup.ShowCheckPopup(LO.String("Key_0981"), _cashType != csCashItemInfoManager.CashType.CashType_Gem ? LO.String("Key_0982") : LO.String("Key_2026"), _cashType, _price, delegate (bool _result)
        {
            this.mPopupBase.SetActive(true);

            if (_result == true)
            {
                if (csCashItemInfoManager.GetInstance().GetItemCount_Cash(_cashType) >= _price)
                {
                    csCashItemInfoManager.GetInstance().SubItemCount_Cash(_cashType, _price);

                    if (_cashType == csCashItemInfoManager.CashType.CashType_Badge)
                        csCashItemInfoManager.GetInstance().AddItemCount("HouseSlotCount", 1);
                    else if (_cashType == csCashItemInfoManager.CashType.CashType_Gem)
                        csCashItemInfoManager.GetInstance().AddItemCount("HouseSlotCount_Gem", 1);

                    if (mIsRewardMode == true)
                    {
                        this.mTab_Reward.RefreshSlot(csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_GEM + csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_HONOR);
                    }
                    else
                    {
                        this.mTab_Idle.RefreshSlot(csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_GEM + csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_HONOR);
                    }
                }
                else
                {
                    // A toast is shown only for badge or gem shortfalls.
                    if (_cashType == csCashItemInfoManager.CashType.CashType_Badge)
                        this.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0153"), 1.5f);
                    else if (_cashType == csCashItemInfoManager.CashType.CashType_Gem)
                        this.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0105"), 1.5f);
                }
            }
        });
    }

    /// <summary>
    /// The price grows by 500 for each slot already bought: with 2 bought, the cost is 1000 + 2 *
    /// 500 = 2000 badges. The price is fixed before the popup opens, so the callback checks and
    /// spends the amount that was shown.
    /// </summary>
    public void ShowBuySpellCardSlotCheckPopup()
    {
        var purchaseSlotCount = csCashItemInfoManager.GetInstance().GetItemCount("HouseSpellCardSlotCount").IntValue();
        var price = 1000 + purchaseSlotCount * 500;

        this.mPopupBase.SetActive(false);
        this.mPriceCheckPopup.ShowCheckPopup(LO.String("Key_0981"), LO.String("Key_0982"), csCashItemInfoManager.CashType.CashType_Badge, price, delegate (bool _result)
        {
            this.mPopupBase.SetActive(true);

            if (_result == true)
            {
                if (csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge) >= price)
                {
                    csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge, price);

                    csCashItemInfoManager.GetInstance().AddItemCount("HouseSpellCardSlotCount", 1);

                    if (mIsRewardMode == true)
                    {
                        this.mTab_Reward_SpellCard.RefreshSlot(4);
                    }
                    else
                    {
                        this.mTab_Idle_SpellCard.RefreshSlot(4);
                    }
                }
                else
                {
                    this.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0153"), 1.5f);
                }
            }
        });
    }

    /// <summary>
    /// Offers a tab purchase only while fewer than 2 have been bought. The first costs 8000 badges
    /// and the second 12000, and the message is formatted with nowTab + 2, which gives 2 for the
    /// first purchase and 3 for the second. No tab is redrawn after a purchase here.
    /// </summary>
    public void ShowBuyTabCheckPopup()
    {
        var nowTab = csCashItemInfoManager.GetInstance().GetItemCount("HouseTabCount").IntValue();
        if (nowTab < 2)
        {
            var price = 8000;

            var purchaseTabCount = csCashItemInfoManager.GetInstance().GetItemCount("HouseTabCount").IntValue();
            switch (purchaseTabCount)
            {
                case 0:
                    price = 8000;
                    break;
                default:
                    price = 12000;
                    break;
            }

            this.mPopupBase.SetActive(false);
            this.mPriceCheckPopup.ShowCheckPopup(LO.String("Key_1470"), string.Format(LO.String("Key_1471"), (nowTab + 2)), csCashItemInfoManager.CashType.CashType_Badge, price, delegate (bool _result)
            {
                this.mPopupBase.SetActive(true);

                if (_result == true)
                {
                    if (csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge) >= price)
                    {
                        csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge, price);
                        csCashItemInfoManager.GetInstance().AddItemCount("HouseTabCount", 1);
                    }
                    else
                    {
                        this.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0153"), 1.5f);
                    }
                }
            });
        }
    }

    /// <summary>
    /// Sorts first so the list is already in order when the scroll view is set up with its count
    /// and reloaded; the spell card version below does no sorting.
    /// </summary>
    public void RefreshBottomHeroList()
    {
        this.SortingBottomHeroList();
        this.mScrollView.Setup(this.mBottomHeroList.Count, 8);
        this.mScrollView.InternalReload();
    }

    private void RefreshBottomSpellCardList()
    {
        this.mScrollView_SpellCard.Setup(this.mBottomSpellCardList.Count, 7);
        this.mScrollView_SpellCard.InternalReload();
    }

    /// <summary>
    /// Escape closes the first open child popup in this order: check, price check, warning,
    /// friendship reward. With none open, reward mode goes to the confirm step for the current
    /// stage ("Y" means the hero stage), and idle mode closes the popup.
    /// </summary>
    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();
        if (mCheckPopup.gameObject.activeSelf == true)
        {
            this.mCheckPopup.ButtonActionCancel();
        }
        else if (this.mPriceCheckPopup.gameObject.activeSelf == true)
        {
            this.mPriceCheckPopup.ButtonActionCancel();
        }
        else if (this.mWarningPopup.gameObject.activeSelf == true)
        {
            this.mWarningPopup.ButtonActionCancel();
        }
        else if (this.mFriendshipRewardPopup.gameObject.activeSelf == true)
        {
            this.mFriendshipRewardPopup.ClosePopup();
        }
        else
        {
            if (this.mIsRewardMode == true)
            {
                var show = csPlayerSecure.GetInstance().GetString("IsShowHousePopup");
                if (show == "Y")
                {
                    this.ButtonActionConfirm();
                }
                else
                {
                    this.ButtonActionConfirmSpellCard();
                }
            }
            else
            {
                this.CloseObject();
            }
        }
    }

    /// <summary>
    /// Ends the hero stage. On yes it clears "IsShowHousePopup", saves houseHeroList and switches
    /// to the spell card reward tab, so the next escape leads to ButtonActionConfirmSpellCard. On
    /// no nothing is saved and the edits stay in memory.
    /// </summary>
    public void ButtonActionConfirm()
    {
        this.mPopupBase.SetActive(false);
        this.mCheckPopup.ShowCheckPopup(LO.String("Key_1484"), LO.String("Key_1485"), csCashItemInfoManager.CashType.CashType_Badge, 0, delegate (bool _result)
        {
            this.mPopupBase.SetActive(true);

            if (_result == true)
            {
                csPlayerSecure.GetInstance().SetString("IsShowHousePopup", string.Empty);
                csPlayerSecure.GetInstance().SetJsonObject("houseHeroList", this.mHeroList);

                this.mTab_Reward.gameObject.SetActive(false);
                this.mTab_Reward_SpellCard.gameObject.SetActive(true);
            }
        });
    }

    /// <summary>
    /// Ends the reward flow. On yes it clears the stored siege data and the spell card popup flag,
    /// saves houseSpellCardList and closes the popup.
    /// </summary>
    public void ButtonActionConfirmSpellCard()
    {
        this.mPopupBase.SetActive(false);
        this.mCheckPopup.ShowCheckPopup(LO.String("Key_1484"), LO.String("Key_1537"), csCashItemInfoManager.CashType.CashType_Badge, 0, delegate (bool _result)
        {
            this.mPopupBase.SetActive(true);

            if (_result == true)
            {
                csPlayerSecure.GetInstance().SetString("SiegeSavedData", string.Empty);
                csPlayerSecure.GetInstance().SetString("IsShowSpellCardPopup", string.Empty);
                csPlayerSecure.GetInstance().SetJsonObject("houseSpellCardList", this.mSpellCardList);

                this.CloseObject();
            }
        });
    }

    /// <summary>
    /// Formats the new amount and updates only the counter for that cash type; other types change
    /// no text.
    /// </summary>
    protected override void OnCashChangeEventDelegate(csCashItemInfoManager.CashType _type, BigInteger _current)
    {
        base.OnCashChangeEventDelegate(_type, _current);
        var cash = csStringNumberConverter.CreateDigitString(_current);
        switch (_type)
        {
            case csCashItemInfoManager.CashType.CashType_Gold:
                this.mGoldText.text = cash;
                break;
            case csCashItemInfoManager.CashType.CashType_Badge:
                this.mBadgeText.text = cash;
                break;
            case csCashItemInfoManager.CashType.CashType_Gem:
                this.mGemText.text = cash;
                break;
        }
    }

    /// <summary>
    /// Reads all three balances at once, on enable and on show, while later changes arrive through
    /// OnCashChangeEventDelegate.
    /// </summary>
    public override void RefreshCashState()
    {
        this.mGoldText.text = csStringNumberConverter.CreateDigitString(csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold));
        this.mBadgeText.text = csStringNumberConverter.CreateDigitString(csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge));
        this.mGemText.text = csStringNumberConverter.CreateDigitString(csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem));
    }

    /// <summary>
    /// Opens the shared info popup for the given card key and passes mPopupBase along with it.
    /// </summary>
    public void ShowSpellCardDetail(string _spellCardKey)
    {
        this.mSpellCardDetailPopup.ShowPopupRelicInfo(_spellCardKey, true, mPopupBase);
    }
}
