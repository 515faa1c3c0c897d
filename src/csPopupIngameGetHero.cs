/*
 * Shows a popup during play when a hero reward arrives. Its four variants are: new hero, level up,
 * overlapping level up, and change, which swaps the reward in for a hero in the current in-game
 * lineup. While shown it stops game time and turns off hero summoning and moving. When disabled
 * with the controller's object container empty, it resumes both. Animator events arrive through
 * Listener: "End" either allows the close button or, in auto-select mode, closes after 3 s, and
 * "Disappear" closes. In change mode the player toggles a bottom button and ButtonActionChange
 * swaps the heroes; in auto-select mode a coroutine picks the swap target after 3 s. CloseObject
 * clears the reward and runs the stage controller's big wave check.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Valvivel;
using Valvivel.JSON;

public class csPopupIngameGetHero : csPopup
{
    public enum GetHeroPopupType
    {
        GetHeroPopupType_Add,
        GetHeroPopupType_LevelUp,
        GetHeroPopupType_LevelUp_Overlap,
        GetHeroPopupType_Change,
        GetHeroPopupType_END,
    }

    public Animator mAnimator = null;

    public Image mHeroBgImage = null;
    public Image mHeroIconImage = null;
    public Image mHeroOutLineImage = null;
    public Image mHeroGradeImage = null;

    public GameObject mNewHeroBase = null;
    public GameObject mLevelUpBase = null;

    public Text mLevelUpTitleText = null;

    public Text mHeroNameText_New = null;
    public Text mHeroNameText_LevelUp = null;

    public GameObject mContent = null;
    public GameObject mBottomBase = null;
    public List<csPopupIngameHeroButton> mBottomItemList = new List<csPopupIngameHeroButton>();

    public GameObject mSwapButtonBase = null;


    /// <summary>
    /// An empty key means no reward is pending. OnEnable skips the animation triggers then, and
    /// every close path clears it.
    /// </summary>
    private string mRewardHeroKey = string.Empty;
    /// <summary>
    /// The lineup hero chosen for replacement in change mode; empty means nothing is selected.
    /// </summary>
    private string mSelectHeroKey = string.Empty;
    /// <summary>
    /// Gates ButtonActionClose; set only by the "End" event outside auto-select mode.
    /// </summary>
    private bool mIsAnimationEnd  = false;

    private GetHeroPopupType mPopupType = GetHeroPopupType.GetHeroPopupType_Add;

    void OnEnable()
    {
        // Game time is stopped and touch input turned off on every enable, even when no reward is
        // pending.
        csTimeManager.StopTime();

        csPlayGameController.GetInstance().mTouchController.SetHeroSummonState(false);
        csPlayGameController.GetInstance().mTouchController.SetHeroMoveState(false);

        if (this.mRewardHeroKey != string.Empty)
        {
            switch (this.mPopupType)
            {
                // Replays the variant's trigger when the object is re-enabled while a reward is
                // still pending.
                case GetHeroPopupType.GetHeroPopupType_Add:           this.mAnimator.SetTrigger("NewHero");  break;
                case GetHeroPopupType.GetHeroPopupType_LevelUp:       this.mAnimator.SetTrigger("LevelUp");  break;
                case GetHeroPopupType.GetHeroPopupType_LevelUp_Overlap:this.mAnimator.SetTrigger("LevelUp");  break;
                case GetHeroPopupType.GetHeroPopupType_Change:
                {
                    this.mAnimator.SetTrigger("Select"); 

                    if (csPlayGameController.GetInstance().GetIsAutoSelectRewardMode())
                    {
                        // Stops the countdown before starting it, so only one auto-swap countdown
                        // runs per enable.
                        this.StopCoroutine("InvokeButtonActionChange"); 
                        this.StartCoroutine("InvokeButtonActionChange"); 
                    }

                    break;
                }
            }
        }
    }

    void OnDisable()
    {
        // Time and touch are restored only when the controller's object container is empty.
        if (this.mPopupController && this.mPopupController.mObjectContainer.Count <= 0)
        {
            csTimeManager.ContinueTime();

            csPlayGameController playGameCom = csPlayGameController.GetInstance();

            if (playGameCom)
            {
                playGameCom.mTouchController.SetHeroSummonState(true);
                playGameCom.mTouchController.SetHeroMoveState(true);
            }
        }
    }
    
    public void ShowPopup(csPopupController _popupController, string _heroKey, GetHeroPopupType _popupType, int _level, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);

        // The swap button stays hidden until a hero is selected in Listener.
        this.mSwapButtonBase.SetActive(false);

        AudioController.Play("Basic_Congratulation1");

        this.mRewardHeroKey = _heroKey;
        this.mSelectHeroKey = string.Empty;
        this.mIsAnimationEnd = false;

        this.mPopupType = _popupType;

        // State 0 is the neutral look for each bottom button; Listener uses 1 for the selected
        // hero and 2 for the rest.
        foreach (csPopupIngameHeroButton itemCom in this.mBottomItemList)
        {
            itemCom.RefreshButtonState(0);
        }

        Dictionary<string, string> tableInfo = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _heroKey);

        switch (this.mPopupType)
        {
            case GetHeroPopupType.GetHeroPopupType_Add:           
                this.mAnimator.SetTrigger("NewHero");  
                this.mNewHeroBase.SetActive(true);
                this.mLevelUpBase.SetActive(false);
                this.mHeroNameText_New.text = string.Format("<color=#ffba00>LV {0}</color> {1}", _level, LO.String(tableInfo["Name"])); 
                break;

            case GetHeroPopupType.GetHeroPopupType_LevelUp:       
                this.mAnimator.SetTrigger("LevelUp");  
                this.mNewHeroBase.SetActive(false);
                this.mLevelUpBase.SetActive(true);

                // The level cap is the base maximum plus the hero's break-limit item count. With a
                // base of 30 and 2 break limits the cap is 32: level 31 shows title Key_1480 and
                // level 32 shows Key_1890.
                int maxLimitLevel = csHeroInfoManager.GetMaxLevel(_heroKey) + csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_BreakLimit", _heroKey)).IntValue();

                this.mLevelUpTitleText.text = _level < maxLimitLevel ? LO.String("Key_1480") : LO.String("Key_1890");
                this.mHeroNameText_LevelUp.text = string.Format("<color=#ffba00>LV {0}</color> {1}", _level, LO.String(tableInfo["Name"])); 
                break;

            case GetHeroPopupType.GetHeroPopupType_LevelUp_Overlap:
                this.mAnimator.SetTrigger("LevelUp");  
                this.mNewHeroBase.SetActive(false);
                this.mLevelUpBase.SetActive(true);
                this.mLevelUpTitleText.text = LO.String("Key_1955");
                this.mHeroNameText_LevelUp.text = string.Format("<color=#ffba00>LV {0}</color> {1}", _level, LO.String(tableInfo["Name"])); 
                break;

            case GetHeroPopupType.GetHeroPopupType_Change:        
            {
                this.mAnimator.SetTrigger("Select"); 
                this.mNewHeroBase.SetActive(true);
                this.mLevelUpBase.SetActive(false);
                this.mHeroNameText_New.text = string.Format("<color=#ffba00>LV {0}</color> {1}", _level, LO.String(tableInfo["Name"])); 
                // Only the change variant fills the bottom list of lineup heroes.
                this.RefreshBottomItemList();

                // In auto-select mode the swap runs by itself 3 s after the popup opens.
                if (csPlayGameController.GetInstance().GetIsAutoSelectRewardMode())
                {
                    this.StartCoroutine("InvokeButtonActionChange"); 
                }

                break;
            }
        }

        this.mHeroIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", tableInfo["Img_Key"]);
        string heroGrade = csHeroInfoManager.GetCurrentHeroGrade(_heroKey);
        this.mHeroGradeImage.sprite = csUIResourcesUtill.Get_Hero_Grade_Icon_Sprite(heroGrade);

        // A null or unlisted grade leaves the background and outline sprites from the previous
        // show.
        if (heroGrade != null)
        {
            switch (heroGrade)
            {
                case "C":
                    this.mHeroBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_common");
                    this.mHeroOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_common");
                    break;

                case "R":
                    this.mHeroBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_rare");
                    this.mHeroOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_rare");
                    break;

                case "E":
                    this.mHeroBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_epic");
                    this.mHeroOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_epic");
                    break;

                case "U":
                    this.mHeroBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_unique");
                    this.mHeroOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_unique");
                    break;

                case "L":
                    this.mHeroBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_legend");
                    this.mHeroOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_legend");
                    break;

                case "Ex":
                    this.mHeroBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_EX");
                    this.mHeroOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_EX");
                    break;
            }
        }
    }

    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();

        // When the bottom list is visible, escape closes at once. Otherwise it goes through
        // ButtonActionClose, which does nothing until the show animation has ended.
        if (this.mBottomBase.gameObject.active)
        {
            this.CloseObject();
        }
        else
        {
            this.ButtonActionClose();
        }
    }

    public override void Listener(string _tag, string _value)
    {
        base.Listener(_tag, _value);

        if (_tag == "Select")
        {
            // Any manual tap cancels the pending auto swap.
            this.StopCoroutine("InvokeButtonActionChange");

            // Tapping the selected hero again clears the selection. For example, tapping A gives A
            // state 1 and the others state 2; tapping A again returns all to 0 and hides the swap
            // button.
            if (this.mSelectHeroKey == _value)
            {
                this.mSelectHeroKey = string.Empty;
            }
            else
            {
                this.mSelectHeroKey = _value;
            }

            if (this.mSelectHeroKey == string.Empty)
            {
                this.mSwapButtonBase.SetActive(false);

                foreach (csPopupIngameHeroButton itemCom in this.mBottomItemList)
                {
                    itemCom.RefreshButtonState(0);
                }
            }
            else
            {
                this.mSwapButtonBase.SetActive(true);

                foreach (csPopupIngameHeroButton itemCom in this.mBottomItemList)
                {
                    string itemHeroKey = itemCom.GetHeroKey();
                    itemCom.RefreshButtonState(itemHeroKey == this.mSelectHeroKey ? 1 : 2);
                }
            }
        }
    }

    public override void Listener(string _tag = "", Dictionary<string, string> _info = null)
    {
        base.Listener(_tag, _info);

        if (_tag == "End")
        {
            // In auto-select mode the end of the animation closes the popup after 3 unscaled
            // seconds instead of waiting for a tap.
            if (csPlayGameController.GetInstance().GetIsAutoSelectRewardMode())
            {
                this.StartCoroutine("InvokeCloseObject");
            }
            else
            {
                this.mIsAnimationEnd = true;
            }
        }
        else if (_tag == "Disappear")
        {
            // This is the final step of ButtonActionClose, whose Disappear trigger leads here.
            this.CloseObject();    
        }
    }

    public void ButtonActionClose()
    {
        // A tap before "End" arrives is ignored.
        if (this.mIsAnimationEnd)
        {
            this.mRewardHeroKey = string.Empty;
            this.mIsAnimationEnd = false;
            this.mAnimator.SetTrigger("Disappear");
        }
    }

    public override void CloseObject()
    {
        // The key is cleared before the base close so a later OnEnable does not replay a trigger
        // for an old reward.
        this.mRewardHeroKey = string.Empty;

        base.CloseObject();

        // Runs the big wave check only after this popup has closed.
        csPlayGameController.GetInstance().mStageController.BigWaveCheck();
    }

    private IEnumerator InvokeButtonActionChange()
    {
        // Waits 3 unscaled seconds, which elapse regardless of Time.timeScale.
        yield return new WaitForSecondsRealtime(3f);

        JSONObject lockedHeroListJO = csPlayerSecure.GetInstance().GetJsonObject("LockedHeroList");

        // A missing LockedHeroList is treated as an empty array, so no hero counts as locked.
        if (!lockedHeroListJO)
        {
            lockedHeroListJO = new JSONObject(JSONObject.Type.ARRAY);
        }

        JSONObject heroListJO = csPlayGameController.GetInstance().mCharacterSelectController.GetIngameInfoJsonObject().GetField("HeroList");
        int getHeroGradeNumber = csHeroInfoManager.GetCurrentHeroGradeNumber(this.mRewardHeroKey);
        int selectHeroGradeNumber = int.MaxValue;

        // Walks the lineup from last to first and keeps the lowest grade strictly below the
        // reward's grade. Because the comparison is strict, the first match met wins a tie, which
        // is the one nearest the end. For example, with reward grade 3 and lineup [A:1, B:2, C:1],
        // C is chosen.
        for (int i = 0; i < heroListJO.Count; ++i)
        {
            int index     = heroListJO.Count - 1 - i;
            string heroKey = heroListJO[index].GetField("HeroKey").str;

            if (heroKey == string.Empty)
            {
                continue;
            }

            // Find's result is used as a bool; a hero whose key is in LockedHeroList is skipped
            // and never replaced.
            bool isLockedHero = lockedHeroListJO.list.Find((_jo)=>
            {
                return _jo.str == heroListJO[index].GetField("HeroKey").str;
            } );

            if (isLockedHero)
            {
                continue;
            }

            int curHeroGradeNumber = csHeroInfoManager.GetCurrentHeroGradeNumber(heroKey);

            if (curHeroGradeNumber < getHeroGradeNumber)
            {
                if (selectHeroGradeNumber > curHeroGradeNumber)
                {
                    this.mSelectHeroKey     = heroListJO[index].GetField("HeroKey").str;
                    selectHeroGradeNumber   = curHeroGradeNumber;
                }
            }
        }

        // If no hero qualified, mSelectHeroKey stays empty and ButtonActionChange only closes the
        // popup.
        this.ButtonActionChange();
    }

    private IEnumerator InvokeCloseObject()
    {
        yield return new WaitForSecondsRealtime(3f);

        this.CloseObject();
    }

    public void ButtonActionChange()
    {
        // Stops the countdown so a manual press is not followed by a second, automatic swap.
        this.StopCoroutine("InvokeButtonActionChange");

        if (this.mSelectHeroKey != string.Empty)
        {
            // Removes the selected hero first, then adds the reward at level 1. With no selection
            // no swap happens and the popup simply closes.
            csPlayGameController.GetInstance().mCharacterSelectController.RemoveHero(this.mSelectHeroKey);
            csPlayGameController.GetInstance().mCharacterSelectController.AddHero(this.mRewardHeroKey, 1);
        }  

        this.CloseObject();
    }

    private void RefreshBottomItemList()
    {
        JSONObject lockedHeroListJO = csPlayerSecure.GetInstance().GetJsonObject("LockedHeroList");

        if (!lockedHeroListJO)
        {
            lockedHeroListJO = new JSONObject(JSONObject.Type.ARRAY);
        }

        JSONObject heroListJO = csPlayGameController.GetInstance().mCharacterSelectController.GetIngameInfoJsonObject().GetField("HeroList");

        List<JSONObject> availableHeroJOs = new List<JSONObject>();

        // Keeps only unlocked heroes, in lineup order, for the bottom buttons.
        foreach (JSONObject jo in heroListJO.list)
        {
            bool isLockedHero = lockedHeroListJO.list.Find((_jo)=>
            {
                return _jo.str == jo.GetField("HeroKey").str;
            } );

            if (!isLockedHero)
            {
                availableHeroJOs.Add(jo);
            }
        }
        
        for (int i = 0; i < this.mBottomItemList.Count; ++i)
        {
            // Extra buttons are hidden: with 5 buttons and 3 unlocked heroes, buttons 3 and 4 are
            // off.
            if (i >= availableHeroJOs.Count)
            {
                this.mBottomItemList[i].gameObject.SetActive(false);
            }
            else
            {
                this.mBottomItemList[i].gameObject.SetActive(true);
                this.mBottomItemList[i].SetItemInfo(availableHeroJOs[i], this);
            }
        }

        // The content width counts all heroes, locked ones included: 134.7 per hero plus 30, so 4
        // heroes give 568.8.
        this.mContent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 134.7f * heroListJO.Count + 30f);
    }
}
