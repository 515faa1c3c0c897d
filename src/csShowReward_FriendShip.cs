/*
 * Shows the team heroes in a friendship reward popup, then shows the items queued by
 * AddFriendshipItem, one per background click. RefreshUI fills the hero slots.
 * ButtonActionClickBackground waits until every slot reports its loop is over, then shows the next
 * item or, once the queue is empty, closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csShowReward_FriendShip : MonoBehaviour {

    public csPopupShowReward mShowRewardPopupController;
    public List<csListItemFriendShip> mHeroContainer = new List<csListItemFriendShip>();
    public GameObject mShowItemPopup = null;
    public Image mItemIconImage = null;
    public Text mShowItemDesc = null;

    public List<string> mRewardItemList = new List<string>();

    public void RefreshUI()
    {
        mShowItemPopup.SetActive(false);
        List<string> heroKeyList = csHeroInfoManager.GetTeamHeroKeyList("Infinity");
        for(int i = 0; i < mHeroContainer.Count; ++i)
        {
            csListItemFriendShip heroContainer = mHeroContainer[i];
            // Slots beyond the Infinity team's size get the disabled look and an empty key.
            bool isEnableMode = (i < heroKeyList.Count);
            if(isEnableMode)
            {
                heroContainer.mActive.SetActive(true);
                heroContainer.mDisable.SetActive(false);
                heroContainer.SetInfo(heroKeyList[i]);
            }
            else
            {
                heroContainer.mActive.SetActive(false);
                heroContainer.mDisable.SetActive(true);
                heroContainer.SetInfo(string.Empty);
            }
        }
    }

    public void ButtonActionClickBackground()
    {
        int friendShipLoopOverCount = 0;
        foreach(csListItemFriendShip tempItem in mHeroContainer)
        {
            if(tempItem.CheckItemLoopOver())
            {
                ++friendShipLoopOverCount;
            }
        }

        // With no hero slots the check passes at once, since a count of zero reaches zero.
        if(friendShipLoopOverCount >= mHeroContainer.Count)
        {
            if(mRewardItemList.Count > 0)
            {
                ShowItem();
            }   else {
                mShowRewardPopupController.CloseObject();
            }
        }
    }

    public void AddFriendshipItem(string _itemKey)
    {
        mRewardItemList.Add(_itemKey);
    }

    public void ShowItem()
    {
        if(mRewardItemList.Count <= 0)
        {
            mShowItemPopup.SetActive(false);
            return;
        }

        mShowItemPopup.SetActive(true);
        // Items are shown first in, first out. An item is removed only after its table row is
        // found, so a key with no row stays at the front and each click retries it.
        Dictionary<string, string> tempItem = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, mRewardItemList[0]);
        if (tempItem != null)
        {
            mItemIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", tempItem["Icon"]);
            // The table's name passes through LO.String and is wrapped in a rich-text colour tag.
            mShowItemDesc.text = string.Format("<Color=#FFD200FF>{0}</color> 획득!", LO.String(tempItem["Name"]));
            mRewardItemList.Remove(mRewardItemList[0]);
        }
    }
}
