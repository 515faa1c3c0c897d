/*
 * A reusable hero card in the team-selection popup's infinite scroll list. Reload binds the card
 * to one row of the controller's hero list and hides it when that row has no hero. RefreshUI then
 * rebuilds the card from game tables, item counts and saved player data. The lock toggle adds or
 * removes the hero key in the saved "LockedHeroList" array. A click adds the hero to, or removes
 * it from, the team for the game mode stored under "PlayGameMode", then asks the controller to
 * recount.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Valvivel.JSON;
using OneP.InfinityScrollView;

public class csPopupSelectTeam_Item : InfinityBaseItem
{
    // 팀 영웅 카드 스크립트 //
    public csPopupSelectTeam mPopupController = null;
    public Image mHeroGradeImage = null;
    public Text mLevelText = null;
    public Image mHeroTypeImage = null;
    public Image mLockImage = null;
    public GameObject mRenderBase = null;
    public Slider mSlider = null;
    private csCharacterRenderer mCharacterRenderer = null;
    public List<Image> mStarContainer = new List<Image>();
    public GameObject mSelectArrowBase = null;
    public Toggle mLockToggle = null;

    private string mHeroKey = string.Empty;
    private int mSlotIndex = 0;
    private bool mIsSlotHeroLocked = false;

    /// <summary>
    /// The scroll view recycles cards, so every call rebinds the card to a new row index and either
    /// hides it or fully redraws it.
    /// </summary>
    public override void Reload(InfinityScrollView infinity, int _index)
    {
        base.Reload(infinity, _index);

        var list = mPopupController.GetHeroList();

        mSlotIndex = _index;
        // Checks both for a missing list and for an index past the end of HeroList, so a card
        // scrolled beyond the last hero is hidden instead of indexing out of range.
        if (list && _index < list.GetField("HeroList").Count)
        {
            mHeroKey = list.GetField("HeroList").list[_index].GetField("HeroKey").str;
            // Rows whose HeroKey is empty are treated as empty slots and hidden.
            if (mHeroKey == string.Empty)
            {
                gameObject.SetActive(false);
            }
            else 
            {
                gameObject.SetActive(true);
                RefreshUI();
            }
        }
        else 
        {
            gameObject.SetActive(false);
        }
    }

    private void RefreshUI()
    {
        mHeroTypeImage.sprite = csUIResourcesUtill.Get_Hero_Type_Icon_Sprite(csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey)["Role"]);

        // The model built for the previous row is destroyed first; otherwise a recycled card would
        // pile up character models under mRenderBase.
        if (mCharacterRenderer)
        {
            Destroy(mCharacterRenderer.gameObject);
        }
        mCharacterRenderer = csCharacterFactory.CreateCharacterRenderer(mHeroKey, mRenderBase, true);
        if (mCharacterRenderer)
        {
            mCharacterRenderer.SetTrigger("Idle", 1.0f);
        }

        mHeroGradeImage.sprite = csUIResourcesUtill.Get_Hero_Grade_Icon_Sprite(csHeroInfoManager.GetCurrentHeroGrade(mHeroKey));

        // 재료 아이템 수량 Star UI 에 반영
        int reinforceCnt = csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_Reinforce", mHeroKey)).IntValue();

        // Reinforce items fill the stars one container at a time, then move to the next star
        // sprite tier. With 5 star images: 7 items gives (6 % 5) + 1 = 2 stars and tier 6 / 5 = 1,
        // and 5 items gives 5 stars at tier 0. 0 items gives (-1 % 5) + 1 = 0 stars, because C#
        // keeps the dividend's sign, while the Max keeps the tier at 0.
        int starCountPerLevel = ((reinforceCnt - 1) % mStarContainer.Count) + 1;
        int starLevel = Mathf.Max(0, (reinforceCnt - 1) / mStarContainer.Count);

        Sprite starSprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", string.Format("Ui_Icon_Star_{0}", starLevel));

        for (int i = 0; i < mStarContainer.Count; i++)
        {
            mStarContainer[i].sprite = starSprite;
            mStarContainer[i].gameObject.SetActive( i < starCountPerLevel );
        }

        // A missing saved list is replaced by an empty array, so the Find below simply finds
        // nothing.
        JSONObject jsonObject = csPlayerSecure.GetInstance().GetJsonObject("LockedHeroList");
        if (!jsonObject)
        {
            jsonObject = new JSONObject(JSONObject.Type.ARRAY);
        }
        // Find returns the matching JSONObject or null, and the conversion to bool turns that into
        // true only when this hero's key is in the saved list.
        mIsSlotHeroLocked = jsonObject.list.Find((_jo) =>
        {
            return _jo.str == mHeroKey;
        });
        mLockToggle.isOn = mIsSlotHeroLocked;

        if (mIsSlotHeroLocked == true)
        {
            mLockImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                "commonuinew.assetBundle",
                "Ui_Icon_Lock");
        }
        else
        {
            mLockImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                "commonuinew.assetBundle",
                "Ui_Icon_UnLock");
        }

        // The level cap is the hero's base max level plus its BreakLimit item count; for example,
        // base 30 with 2 such items shows "LV. 12/32" for a level-12 hero.
        int maxLv = csHeroInfoManager.GetMaxLevel(mHeroKey) + csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_BreakLimit", mHeroKey)).IntValue();
        mLevelText.text = string.Format("LV. {0}/{1}", csHeroInfoManager.GetHeroLevel(mHeroKey), maxLv);
        // Grade A heroes need 200 friendship to fill the bar and all other grades need 100. For
        // example, 150 friendship gives 0.75 for grade A, and for other grades 1.5, which is
        // clamped to 1.0.
        int maxExp = csHeroInfoManager.GetCurrentHeroGrade(mHeroKey) == "A" ? 200 : 100;

        int curExp = csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_Friendship", mHeroKey)).IntValue();

        mSlider.value = Mathf.Min(1.0f, (float)curExp / (float)maxExp);

        string gameModeKey = csPlayerSecure.GetInstance().GetString("PlayGameMode");
        // The arrow marks a hero that already belongs to any team of the current game mode.
        mSelectArrowBase.SetActive(csHeroInfoManager.IsHeroInAnyTeam(mHeroKey, gameModeKey));
    }

    /// <summary>
    /// Locking appends the key only if it is absent, while unlocking removes every copy of it; both
    /// branches write the whole array back to player storage.
    /// </summary>
    public void ToggleActionLockSlot(bool _bool)
    {
        mIsSlotHeroLocked = _bool;
        if (mIsSlotHeroLocked == true)
        {
            mLockImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                "commonuinew.assetBundle",
                "Ui_Icon_Lock");

            JSONObject jsonObject = csPlayerSecure.GetInstance().GetJsonObject("LockedHeroList");
            if (!jsonObject)
            {
                jsonObject = new JSONObject(JSONObject.Type.ARRAY);
            }

            var findObject = jsonObject.list.Find((_jo)=>
            {
                return _jo.str == mHeroKey;
            });

            if (!findObject)
            {
                jsonObject.Add(mHeroKey);
            }

            csPlayerSecure.GetInstance().SetJsonObject("LockedHeroList",jsonObject);
        }
        else
        {
            mLockImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                "commonuinew.assetBundle",
                "Ui_Icon_UnLock");

            JSONObject jsonObject = csPlayerSecure.GetInstance().GetJsonObject("LockedHeroList");
            if (!jsonObject)
            {
                jsonObject = new JSONObject(JSONObject.Type.ARRAY);
            }

            // Matches are gathered with FindAll first and removed afterwards, because removing
            // from jsonObject.list while enumerating that same list would throw.
            List<JSONObject> findObjectList = jsonObject.list.FindAll((_jo)=>
            {
                return _jo.str == mHeroKey;
            });

            if (findObjectList != null)
            {
                foreach(var findObject in findObjectList)
                {
                    jsonObject.list.Remove(findObject);
                }
            }

            csPlayerSecure.GetInstance().SetJsonObject("LockedHeroList",jsonObject);
        }
    }

    public void ButtonActionClick()
    {
        // Clicks are ignored while the bottom panel is hidden or the card has no hero.
        if (!mPopupController.mBottomBase.active || mHeroKey == string.Empty)
        {
            return;
        }

        string gameModeKey = csPlayerSecure.GetInstance().GetString("PlayGameMode");
        // Every case in which IsEnableAddTeamHero returns false takes the removal branch, so the
        // arrow and team count always follow whichever branch ran.
        if (csHeroInfoManager.IsEnableAddTeamHero(gameModeKey, mHeroKey))
        {
            csHeroInfoManager.AddTeamHero(gameModeKey, mHeroKey);
            mSelectArrowBase.SetActive(true);
            mPopupController.RefreshTeamHeroCount();

        }
        else
        {
            csHeroInfoManager.RemoveTeamHero(gameModeKey, mHeroKey);
            mSelectArrowBase.SetActive(false);
            mPopupController.RefreshTeamHeroCount();
        }
    }
}
