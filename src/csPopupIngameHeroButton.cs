/*
 * Fills one hero button in a selection grid and forwards clicks on it. SetItemInfo reads the hero
 * key and level from a JSON node. It then loads the portrait and role icon from the hero table,
 * picks a background and outline by the hero's current grade, and shows stars from the hero's
 * reinforce count. A null node hides the button. ButtonActionClick sends the key to the listener
 * stored by SetItemInfo, and RefreshButtonState switches the arrow and the cover.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Valvivel.JSON;

public class csPopupIngameHeroButton : MonoBehaviour
{
    public List<Image> mStarContainer = new List<Image>();

    public Image mCharacterBG = null;

    public Image mCharacterOutLine = null;

    public Image mCharacterImage = null;

    public Image mCharacterTypeImage = null;

    public Text mLevelText = null;

    public GameObject mDisableCoverBase = null;

    public GameObject mSelectArrow = null;

    string mHeroKey = string.Empty;

    JSONObject mInfoJsonObject = new JSONObject();

    int mCount = 0;

    csEventReceiver mListener = null;


    /// <summary>
    /// Returns the key read in SetItemInfo, or an empty string before that call.
    /// </summary>
    public string GetHeroKey()
    {
        return mHeroKey;
    }

    public void SetItemInfo(JSONObject _info, csEventReceiver _listener)
    {
        mListener = _listener;

        mInfoJsonObject = _info;

        if (mInfoJsonObject != null)
        {
            mHeroKey = mInfoJsonObject.GetField("HeroKey").str;
            // The level is the JSON number field, formatted as it is stored.
            mLevelText.text = string.Format("LV {0}", mInfoJsonObject.GetField("Level").n);

            // The Img_Key and Role lookups below throw if the hero table has no row for this key.
            Dictionary<string, string> _heroInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey);

            mCharacterImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", _heroInfo["Img_Key"]);

            // The role icon is optional per prefab and is set only when the image is assigned.
            if (mCharacterTypeImage)            
                mCharacterTypeImage.sprite = csUIResourcesUtill.Get_Hero_Type_Icon_Sprite(_heroInfo["Role"]);

            string _grade = csHeroInfoManager.GetCurrentHeroGrade(mHeroKey);
            // Each known grade code selects a matching background and outline pair from
            // iconcharacter.assetBundle. Any other code leaves the sprites from the previous fill
            // unchanged.
            switch (_grade)
            {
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
                    mCharacterOutLine.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_EX");
                    break;
            }

            mCount = csHeroInfoManager.GetMaxLife(mHeroKey);

            // The star count is the inventory count of the item "{heroKey}_Reinforce".
            int _star = csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_Reinforce", mHeroKey)).IntValue();
            // Stars wrap in groups the size of mStarContainer, and each full group moves to the
            // next star sprite. With 5 slots and a count of 7, _starIndex is 6 % 5 + 1 = 2 and
            // _starImageType is 6 / 5 = 1, so two stars show with Ui_Icon_Star_1. A count of 5
            // shows five stars with Ui_Icon_Star_0. A count of 0 gives (-1) % 5 + 1 = 0, so no
            // stars show.
            int _starIndex = (_star - 1) % mStarContainer.Count + 1;
            int _starImageType = Mathf.Max(0, (_star - 1) / mStarContainer.Count);

            Sprite _starSprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", string.Format("Ui_Icon_Star_{0}", _starImageType));

            // Every slot gets the same sprite, and only the first _starIndex slots stay visible.
            for (int i = 0; i < mStarContainer.Count; ++i)
            {
                mStarContainer[i].sprite = _starSprite;
                mStarContainer[i].gameObject.SetActive(i < _starIndex);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    
    public void ButtonActionClick()
    {
        // Sends "Select" with the hero key to the listener from SetItemInfo, which must have been
        // called first.
        mListener.Listener("Select", mHeroKey);
    }

    public void RefreshButtonState(int _state)
    {
        // Values other than 0, 1 and 2 leave the arrow and the cover as they were.
        switch (_state)
        {
            //아무것도 아닐때
            case 0:
                mSelectArrow.SetActive(false);
                mDisableCoverBase.SetActive(false);
                break;

            //선택한 카드
            case 1:
                mSelectArrow.SetActive(true);
                mDisableCoverBase.SetActive(false);
                break;

            //등록되어 선택 못하게 하기
            case 2:
                mSelectArrow.SetActive(false);
                mDisableCoverBase.SetActive(true);
                break;
        }
    }
}
