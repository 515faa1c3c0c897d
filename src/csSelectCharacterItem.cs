/*
 * A scroll-list card for one hero during play. Reload binds the card to the hero JSON for a list
 * index, and SetItemInfo fills in the portrait, grade frame, level and heart count, then registers
 * the card with the select controller. The heart count in mCount gates summoning:
 * RefreshUIState_Count clamps it and sets mSummonCondition_Count, and RefreshButtonState reads
 * that flag to show or hide the disable cover. SetCardSide switches between an uncovered,
 * available card and a covered card whose hero is on the field, attaching that hero's live
 * controller when one is found. Pointer down hands the hero key to the touch controller, and
 * pointer click spends mana to add a heart.
 */
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;
using System.Collections.Generic;
using Valvivel.JSON;

public class csSelectCharacterItem : InfinityBaseItem {
    public csCharacterSelectController mCharacterSelectController;
    public Image mCharacterBG;
    public Image mCharacterOutLine;
    public Image mCharacterImage;
    public Text mLevelText;

    public GameObject mHeroCardBase;
    public GameObject mLockStateObject;

    /// <summary>
    /// Hearts left for this hero. AddCount keeps it at or below the hero's max life, and
    /// RefreshUIState_Count raises anything below zero back to 0.
    /// </summary>
    int mCount = 0;
    /// <summary>
    /// Cached "mCount &gt; 0". Only RefreshUIState_Count sets it, so it goes stale if mCount
    /// changes without that call.
    /// </summary>
    bool mSummonCondition_Count = false;

    public GameObject mCoverBase;
    public GameObject mDisableCoverBase;

    public csManaController mManaController;

    public Animator mAnimator;

    public GameObject mChargeBase;
    public Text mManaText;

    /// <summary>
    /// Controller of this hero's live unit on the field, or null when none is known. It decides
    /// whether the mana charge badge shows and whether a click may recharge.
    /// </summary>
    csTeamPatternControl_Default mHeroController;

    /// <summary>
    /// An empty key means the card is not bound to a hero. Reload and the touch and click handlers
    /// test for it.
    /// </summary>
    string mHeroKey = string.Empty;

    /// <summary>
    /// False while the card is covered, meaning its hero is summoned. SetCardSide is the only code
    /// that changes it.
    /// </summary>
    public bool mIsEnable = true;

    public string GetHeroKey() {
        return mHeroKey;
    }

    public void SetHeroKey(string _heroKey) {
        mHeroKey = _heroKey;
    }

    /// <summary>
    /// The mana controller is taken from the play controller only when one exists. Otherwise the
    /// inspector value stays.
    /// </summary>
    void Awake() {
        if(csPlayGameController.GetInstance()) {
            mManaController = csPlayGameController.GetInstance().mManaController;
        }
    }

    public override void Reload(InfinityScrollView infinity, int _index) {
        base.Reload(infinity, _index);
        // A recycled card that still holds a key is removed from the controller's dictionary
        // before it is rebound, so the old key no longer maps to this reused card.
        if(mHeroKey != string.Empty) {
            mCharacterSelectController.RemoveDictionaryItem(this);
            mHeroKey = string.Empty;
        }

        JSONObject infoJsonObject = mCharacterSelectController.GetHeroJsonInfo(_index);
        // An index with no hero info hides the card instead of binding it.
        if(infoJsonObject) {
            gameObject.SetActive(true);
            mCharacterSelectController.SetItem(this);
            SetItemInfo(mCharacterSelectController.GetHeroJsonInfo(_index));
        }
        else {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The tags come from the base item's pointer events. Other tags are ignored after the base
    /// handles them.
    /// </summary>
    public override void Listener(string _tag = "", Dictionary<string, string> _info = null) {
        base.Listener(_tag, _info);
        switch(_tag) {
            case "OnPointerDown":
                SendMessageToTouchContoller();
                break;

            case "OnPointerClick":
                // A click only recharges a bound card that has no hearts and no hero on the field.
                // For example, with a Mana cost of 3 and 5 current mana, 3 is subtracted, the unit
                // count is added and the list is refreshed. With 2 mana, a toast is shown instead.
                if(mHeroKey != string.Empty && mCount <= 0 && !mHeroController) {
                    // int.Parse throws if the hero table's Mana cell is not an integer.
                    int manaUse = int.Parse(csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey)["Mana"]);
                    if(csPlayGameController.GetInstance().mManaController.GetMana() >= manaUse) {
                        csPlayGameController.GetInstance().mManaController.SubMana(manaUse);
                        csPlayGameController.GetInstance().mCharacterSelectController.AddUnitCount(mHeroKey);
                        csPlayGameController.GetInstance().mCharacterSelectController.RefreshHeroItemList();
                    }
                    else {
                        csPlayGameController.GetInstance().mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0039"), 1.5f);
                    }
                }
                break;
        }
    }

    public void SetHeroController(csTeamPatternControl_Default _controller) {
        mHeroController = _controller;
        // This uses the same condition as the click recharge, so the cost badge is visible exactly
        // when a click can buy a heart.
        if(mCount <= 0 && !mHeroController)        {
            mChargeBase.gameObject.SetActive(true);
            int manaUse = int.Parse(csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey)["Mana"]);
            mManaText.text = manaUse.ToString();
        }
        else {
            mChargeBase.gameObject.SetActive(false);
        }
    }

    public csTeamPatternControl_Default GetHeroController() {
        return mHeroController;
    }

    /// <summary>
    /// Records the newly summoned unit, which hides the charge badge.
    /// </summary>
    public void NotifyHeroSummon(csTeamPatternControl_Default _heroController) {
        mHeroController = _heroController;
        SetHeroController(mHeroController);
    }

    /// <summary>
    /// Setting SummonState to false makes a later SetItemInfo on this JSON show the card uncovered.
    /// The controller's summon count is lowered to match.
    /// </summary>
    public void NotifyHeroDie() {
        SetHeroController(null);
        mInfoJsonObject.SetField("SummonState", false);
        mCharacterSelectController.SubSummonHeroCount();
    }

    public void RefreshHeroLevel(int _level) {
        mLevelText.text = string.Format("LV {0}", _level);
    }

    public void SetCardSide(bool _isEnable, bool _isCheckActiveEffect = false) {
        // The alarm and Active animation play only when the check is requested and a covered card
        // with hearts left becomes enabled.
        if(_isCheckActiveEffect == true && mCount > 0 && mIsEnable == false) {
            if(_isEnable == true) {
                AudioController.Play("Basic_Alarm1");

                mAnimator.SetTrigger("Active");
            }
        }

        mIsEnable = _isEnable;

        mCoverBase.SetActive(!mIsEnable);

        // An enabled card has no live unit, so the controller is cleared. That shows the charge
        // badge if the hearts have run out.
        if(mIsEnable) {
            RefreshUIState_Count();
            RefreshButtonState();

            SetHeroController(null);
        }
        else {
            // A covered card looks for the first team character with the same key and links it
            // back to the select controller, so the unit can report summon and death events to
            // this card.
            List<csCharacterBase> heroList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM);
            csCharacterBase foundCharacter = heroList.Find((csCharacterBase _item)=> {
                return _item.mCharacterKey == mHeroKey;
            });
            if(foundCharacter) {
                csTeamPatternControl_Default heroController = foundCharacter.GetComponent<csTeamPatternControl_Default>();
                if(heroController) {
                    heroController.SetHeroSelectController(mCharacterSelectController);
                    SetHeroController(heroController);
                    return;
                }
            }
            // If no matching unit or controller is found, the card is left without a controller.
            SetHeroController(null);
        }
    }

    public void SendMessageToTouchContoller() {
        // Touch is forwarded only for a bound card that is both enabled and holding at least one
        // heart.
        if(mHeroKey == string.Empty || !IsAbleSummon()) {
            return;
        }

        csPlayGameController.GetInstance().mTouchController.SetHeroButtonTouch(mHeroKey);
    }

    public void NotifyHeroHit() {
        mAnimator.SetTrigger("Hit");
    }


    public int GetCount() {
        return mCount;
    }

    /// <summary>
    /// Sets the count directly, with no max-life cap. Negative values are raised to 0 by
    /// RefreshUIState_Count.
    /// </summary>
    public void SetCount(int _value) {
        mCount = _value;
        RefreshUIState_Count();
        RefreshButtonState();
    }

    public void AddCount() {
        // The effect plays only on the step from zero hearts to one while the card is enabled.
        if(mCount <= 0 && mIsEnable == true) {
            AudioController.Play("Basic_Alarm1");

            mAnimator.SetTrigger("Active");
        }
        mCount++;

        int iMaxLife = csHeroInfoManager.GetMaxLife(mHeroKey);
        // Example: max life 3 and count 3 gives 4 after the increment, which is capped back to 3.
        if(mCount > iMaxLife) {
            mCount = iMaxLife;
        }

        RefreshUIState_Count();
        RefreshButtonState();
    }

    public void SubCount() {
        if(mCount > 0) {
            mCount--;
            if(mCount < 0) {
                mCount = 0;
            }
            // The new count is written into the JSON, so rebinding this hero restores the lowered
            // heart count.
            mInfoJsonObject.SetField("Heart", mCount);
            RefreshUIState_Count();
        }
    }

    public bool IsAbleSummon() {
        return mIsEnable && mSummonCondition_Count;
    }

    /// <summary>
    /// "mana" refreshes only the button state. "count" and "all" also recompute the count flag.
    /// Unknown tags still refresh the button.
    /// </summary>
    public void RefreshUIState(string _refreshTag = "all") {
        switch(_refreshTag) {
            case "mana":
                break;

            case "count":
                RefreshUIState_Count();
                break;

            case "all":
                RefreshUIState_Count();
                break;
        }
        RefreshButtonState();
    }

    public void Refresh_Mana(int _mana) {

    }

    /// <summary>
    /// Starts as an empty object and is replaced by SetItemInfo. Later SetField calls modify
    /// whatever object was passed in.
    /// </summary>
    JSONObject mInfoJsonObject = new JSONObject();

    public JSONObject GetItemInfo() {
        return mInfoJsonObject;
    }

    public void SetItemInfo(JSONObject _info) {
        mInfoJsonObject = _info;

        mCoverBase.SetActive(false);
        // A null info shows the locked slot instead of a hero card.
        if(mInfoJsonObject != null) {
            mHeroCardBase.SetActive(true);
            mLockStateObject.gameObject.SetActive(false);

            mHeroKey = mInfoJsonObject.GetField("HeroKey").str;

            // Level is stored as a JSON number and shown as-is after "LV".
            mLevelText.text = string.Format("LV {0}", mInfoJsonObject.GetField("Level").n);

            mCharacterImage.gameObject.SetActive(true);
            Dictionary<string, string> heroInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey);
            mCharacterImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", heroInfo["Img_Key"]);

            // The grade letter picks the background and outline sprites. An unmatched grade leaves
            // the sprites a recycled card already had.
            switch(csHeroInfoManager.GetCurrentHeroGrade(mHeroKey)) {
                case "C":
                    mCharacterBG.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_common");
                    mCharacterOutLine.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_common");
                    break;

                case "R":
                    mCharacterBG.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_rare");
                    mCharacterOutLine.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_rare");
                    break;

                case "E":
                    mCharacterBG.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_epic");
                    mCharacterOutLine.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_epic");
                    break;

                case "U":
                    mCharacterBG.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_unique");
                    mCharacterOutLine.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_unique");
                    break;

                case "L":
                    mCharacterBG.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_legend");
                    mCharacterOutLine.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_legend");
                    break;

                case "Ex":
                    mCharacterBG.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_EX");
                    mCharacterOutLine.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroIngameCard_outline_EX");
                    break;
            }


            SetCount((int)mInfoJsonObject.GetField("Heart").n);
            RefreshUIState_Count();
            RefreshButtonState();
            // SummonState true means the hero is already on the field, so the card is covered
            // through SetCardSide(false).
            bool isSummonState = mInfoJsonObject.GetField("SummonState").b;

            mCharacterSelectController.SetItemToDictionary(this);
            SetCardSide(!isSummonState, false);
        }
        else {
            mHeroCardBase.SetActive(false);
            mLockStateObject.gameObject.SetActive(true);
        }

    }

    public void RefreshUIState_Count() {        
        // Keeps the count from going negative and derives the summon flag from it.
        if(mCount <= 0) {
            mCount = 0;
            mSummonCondition_Count = false;
        }
        else {
            mSummonCondition_Count = true;
        }
    }

    void RefreshButtonState() {
        if(mSummonCondition_Count == true) {
            // The cover is toggled only when its state must change.
            if(mDisableCoverBase.active) {
                mDisableCoverBase.SetActive(false);
            }
        }
        else {
            if(!mDisableCoverBase.active) {
                mDisableCoverBase.SetActive(true);
            }
        }
    }

    public void ItemButtonAction() {

    }

    public void ButtonActionShowHeroDetail() {
        // While the hero is on the field, its live character is passed so the popup can show it.
        if(mHeroController) {
            csPlayGameController.GetInstance().mPopupController.ShowPopupIngameHeroInfo(mHeroKey, (int)mInfoJsonObject.GetField("Level").n, mHeroController.mCharacter);
        }
        else {
            csPlayGameController.GetInstance().mPopupController.ShowPopupIngameHeroInfo(mHeroKey, (int)mInfoJsonObject.GetField("Level").n);
        }
    }
}
