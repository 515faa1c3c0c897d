/*
 * Builds the list of avatar keys belonging to the popup's current hero and gives its length to the
 * infinite scroll view. The scroll view's cells then fetch their key by index through
 * GetAvatarKey.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;

public class csHeroInfo_Right_AvatarBase : MonoBehaviour
{
    public csPopupCharacterInfo mPopupController;
    public InfinityScrollView mScrollView;
    public GameObject mEmptyTextBase;

	List<string> mAvatarList = new List<string>();    

    public string GetAvatarKey(int _index)
    {
        // An index past the end returns an empty key, which a cell takes as the signal to hide
        // itself.
        return this.mAvatarList.Count <= _index ? string.Empty : this.mAvatarList[_index];
    }

    public void RefreshUI()
    {
        this.mAvatarList.Clear();

        Dictionary<string, Dictionary<string, string>> avatarAllData = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Avatar);
        foreach (var item in avatarAllData)
        {
            if (item.Value["Hero"] == mPopupController.GetCurrentHeroKey())
            {
                this.mAvatarList.Add(item.Key);
            }
        }

        // Shows the empty notice when no avatar row names this hero.
        this.mEmptyTextBase.gameObject.SetActive(this.mAvatarList.Count <= 0);

        this.mScrollView.Setup(this.mAvatarList.Count, 4);
        this.mScrollView.InternalReload();
    }
}
