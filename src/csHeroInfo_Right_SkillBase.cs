/*
 * Holds a hero key for the skill tab and lays out its cells. Each cell gets the key and its index,
 * and the scroll content is then resized to fit the cells left active.
 */
using System.Collections.Generic;
using UnityEngine;

public class csHeroInfo_Right_SkillBase : MonoBehaviour
{
    [Header("▶ Default Variable")]
    public string mHeroKey = string.Empty;
    public List<csHeroInfo_Right_SkillBase_Cell> mSkillListContainer = new List<csHeroInfo_Right_SkillBase_Cell>();

    public GameObject mScrollViewContent;



    public void SettingData(string _heroKey)
    {
        this.mHeroKey = _heroKey;
        this.RefreshState();
    }

    public void RefreshState()
    {
        // Does nothing until a hero key has been set, through SettingData or the field.
        if (mHeroKey == string.Empty)
        {
            return;
        }

        int count = 0;
        for (int i = 0; i < this.mSkillListContainer.Count; i++)
        {
            csHeroInfo_Right_SkillBase_Cell cell = this.mSkillListContainer[i];
            cell.SettingHeroKey(this.mHeroKey, i);
            // isActiveAndEnabled is false for every cell while a parent is inactive, so a refresh
            // made with the tab hidden sets the height to 0.
            if (cell.isActiveAndEnabled)
            {
                count++;
            }
        }
        // The content is as tall as the shown cells, so the scroll view reaches the last one.
        RectTransform content = this.mScrollViewContent.GetComponent<RectTransform>();
        // Takes every cell's height from the first cell: 3 active cells of height 120 give 360.
        content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, count > 0 ? count * this.mSkillListContainer[0].GetComponent<RectTransform>().sizeDelta.y : 0);
    }
}
