/*
 * Shows one sub-dungeon item on a world-map path and decides whether it can be entered. SetUiInfo
 * receives the stage type, the item's position on the path, the field index and the owning path.
 * RefreshUI then reads that position's wave row from the field's table and the player's clear
 * flags to choose the cleared, unlocked or locked look and the rewards. ButtonActionJoinSubDungeon
 * applies the same unlock rule before handing the item to the field's movement controller.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupWorldmapField_SubDungeonItem : MonoBehaviour {
    public csPopupWorldmapField mFieldController = null;
    private csPopupWorldmapField_Path mPathController = null;
    
    public List<Image> mLineList = new List<Image>();
    public GameObject mRewardTypeBase = null;
    public GameObject mRewardTypeImage_Gold = null;
    public GameObject mRewardTypeImage_Honor = null;
    public GameObject mLockImage = null;
    public GameObject mClearTextBase = null;
    public Image mFlagImage = null;
    
    /// <summary>
    /// Directly linked items; both the unlock rule and the route search use these links.
    /// </summary>
    public List<csPopupWorldmapField_SubDungeonItem> mNearItemList = new List<csPopupWorldmapField_SubDungeonItem>();
    Dictionary<csPopupWorldmapField_SubDungeonItem, List<csPopupWorldmapField_SubDungeonItem>> mPathContainer = new Dictionary<csPopupWorldmapField_SubDungeonItem, List<csPopupWorldmapField_SubDungeonItem>>();
    private csStageController.STAGETYPE mStageType = csStageController.STAGETYPE.STAGETYPE_END;
    
    /// <summary>
    /// Honor at 0 and gold at 1, returned by SetUiInfo; only a cleared refresh writes it.
    /// </summary>
    List<int> mRewardList = new List<int>();
    
    private int mIndex = 0;
    private int mFieldIndex = 0;
    private int mReward_Gold = 0;
    private int mReward_Honor = 0;
    private bool mIsCleared = false;
    
    public int mCost = 100;
    
    public int GetReward_Gold(){ return mReward_Gold; }
    public int GetReward_Honor(){ return mReward_Honor; }
    public bool GetIsCleared(){ return mIsCleared; }
    public int GetIndex(){ return mIndex; }
    public int GetFieldIndex(){ return mFieldIndex; }

    /// <summary>
    /// Creates the two reward slots before SetUiInfo can return the list.
    /// </summary>
    void Awake(){
        mRewardList.Add(0);
        mRewardList.Add(0);
    }
    
    public List<int> SetUiInfo(csStageController.STAGETYPE _stageType, int _index, int _fieldIndex, csPopupWorldmapField_Path _pathController){
        mStageType = _stageType;
        mIndex = _index;
        mFieldIndex = _fieldIndex;
        mPathController = _pathController; 
        RefreshUI();
        return mRewardList;
    }
    
    public void RefreshUI(){
        
        csGameInfoManager.TABLEKEY rewardField = csGameInfoManager.TABLEKEY.TABLEKEY_END;
        // Field indexes 0 to 13 each pick their own table; any other value leaves TABLEKEY_END.
        switch(mFieldIndex){
            case 0:
                rewardField = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information;     
                break;
            case 1:
                rewardField = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information1;     
                break;
            case 2:
                rewardField = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information;     
                break;
            case 3:
                rewardField = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information1;     
                break;
            case 4:
                rewardField = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information2;     
                break;
            case 5:
                rewardField = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information3;     
                break;
            case 6:
                rewardField = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information;     
                break;
            case 7:
                rewardField = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information1;     
                break;
            case 8:
                rewardField = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information2;     
                break;
            case 9:
                rewardField = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information;     
                break;
            case 10:
                rewardField = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information1;     
                break;
            case 11:
                rewardField = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information;     
                break;
            case 12:
                rewardField = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information1;     
                break;
            case 13:
                rewardField = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information2;     
                break;
        }
        
        // Rows are keyed by the one-based position padded to two digits, so mIndex 4 reads
        // Wave_05.
        Dictionary<string, string> rewardData = 
        csSingleton<csGameInfoManager>.GetInstance().GetTableData(rewardField, 
                                                                  string.Format("Wave_{0:00}", mIndex + 1));
        // A missing row leaves the item unchanged, and so does being the last item on the path,
        // which keeps its earlier state and rewards. mPathController must already be set by
        // SetUiInfo.
        if(rewardData != null){
            // 다음 스테이지는 보여주지 않도록
            if(mPathController.mItemList.Count != mIndex + 1){
                
                // Clear flags are keyed by position then field, for example IsClearSubDungeon_2_5
                // for the third item of field 5; only the exact text Y counts as cleared.
                if(csPlayerSecure.GetInstance().GetString(string.Format("IsClearSubDungeon_{0}_{1}", mIndex, mFieldIndex)) == "Y"){
                    mIsCleared = true;
                    foreach(Image tempImage in mLineList){
                        tempImage.color = Color.white;
                    }
                    mRewardTypeBase.gameObject.SetActive(false);
                    mFlagImage.gameObject.SetActive(true);
                    mLockImage.SetActive(false);
                    mClearTextBase.SetActive(true);
                    
                    // The table holds the text null for a missing reward, which counts as 0; any
                    // other text must parse as an integer.
                    if(rewardData["Honor"] != "null"){
                        mReward_Honor = int.Parse(rewardData["Honor"]);
                    }   else {
                        mReward_Honor = 0;
                    }
                    mRewardList[0] = mReward_Honor;
                    if(rewardData["Gold"] != "null"){
                        mReward_Gold = int.Parse(rewardData["Gold"]);
                    }   else {
                        mReward_Gold = 0;
                    }
                    mRewardList[1] = mReward_Gold;
                    
                }   else {
                    
                    // The first item is always open; any other item opens once one of its linked
                    // items is cleared.
                    bool showReward = false;
                    if(mIndex == 0){
                        showReward = true;
                    }   else {
                        foreach(csPopupWorldmapField_SubDungeonItem subDungeon in mNearItemList){
                            if(csPlayerSecure.GetInstance().GetString(string.Format("IsClearSubDungeon_{0}_{1}", subDungeon.GetIndex(), mFieldIndex)) == "Y"){
                                showReward = true;
                                break;
                            }
                        }
                    }
                    
                    if(showReward){
                        mRewardTypeBase.gameObject.SetActive(true);
                        mLockImage.SetActive(false);
                        
                        // Each reward icon is shown only when the table has a value for that
                        // reward.
                        mRewardTypeImage_Gold.SetActive(rewardData["Gold"] != "null");
                        mRewardTypeImage_Honor.SetActive(rewardData["Honor"] != "null");
                    }   else {
                        mRewardTypeBase.SetActive(false);
                        mLockImage.SetActive(true);
                    }
                    mIsCleared = false;
                    mFlagImage.gameObject.SetActive(false);
                    // Uncleared items report zero rewards, so the path's totals count cleared
                    // items only.
                    mReward_Gold = 0;
                    mReward_Honor = 0;
                    mClearTextBase.SetActive(false);
                }
            }
        }
    }

    public void RefreshLockState(){
        
    }

    /// <summary>
    /// This uses the same unlock rule as the display. If the item is open, the field's renderer
    /// base plans a walk to it; otherwise a 1.5-second toast is shown.
    /// </summary>
    public void ButtonActionJoinSubDungeon(){
        bool isEnableMode = false;
        if(mIndex == 0){
            isEnableMode = true;
        }   else {
            foreach(csPopupWorldmapField_SubDungeonItem subDungeon in mNearItemList){
                if(csPlayerSecure.GetInstance().GetString(string.Format("IsClearSubDungeon_{0}_{1}", subDungeon.GetIndex(), mFieldIndex)) == "Y"){
                    isEnableMode = true;
                    break;
                }
            }
        }
        
        if(isEnableMode){
            mPathController.mWorldMapFieldPopupController.mRendererBase.SetNewPath(this);
        }   else {
            csWorldMapController.GetWorldMapController().mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1858"), 1.5f);
        }
    }
}
