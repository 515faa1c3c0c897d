/*
 * Refreshes every sub-dungeon item on one path and totals their rewards; Awake dims the path's
 * line images and prepares the two reward slots.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupWorldmapField_Path : MonoBehaviour {
    
    public csPopupWorldmapField mWorldMapFieldPopupController = null;
    public List<csPopupWorldmapField_SubDungeonItem> mItemList = new List<csPopupWorldmapField_SubDungeonItem>();
    public List<Image> mLineList = new List<Image>();
    
    List<int> mRewardValueList = new List<int>();

    void Awake(){
        mRewardValueList.Add(0);
        mRewardValueList.Add(0);
        
        foreach(Image tempImage in mLineList){
            tempImage.color = new Color(1f,1f,1f,0.44f);
        }
    }
    
    public List<int> RefreshUI(int _fieldIndex){
        mRewardValueList[0] = 0;
        mRewardValueList[1] = 0;
        for(int i = 0; i < mItemList.Count; ++i){
            mItemList[i].SetUiInfo(mWorldMapFieldPopupController.GetStageType(), i, _fieldIndex, this);
        }
        // A second pass runs once every item has its index, because an item's refresh reads its
        // neighbours' GetIndex. Slot 0 sums honor and slot 1 sums gold, and the same list is
        // returned and overwritten on each call.
        for(int i = 0; i < mItemList.Count; ++i){
            mItemList[i].RefreshUI();
            mRewardValueList[0] = mRewardValueList[0] + mItemList[i].GetReward_Honor();
            mRewardValueList[1] = mRewardValueList[1] + mItemList[i].GetReward_Gold();
        }
        return mRewardValueList;
    }
    
}
