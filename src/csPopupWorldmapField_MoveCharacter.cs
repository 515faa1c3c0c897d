/*
 * Walks a character model across a world-map field from one sub-dungeon item to another along a
 * computed route. SetItemList must run after Awake: it stores the items, grows the node pool to
 * their count and places the character on the item saved for the stage type. SetNewPath searches
 * the neighbour graph and fills mDestItemList with waypoints. Update then consumes those waypoints
 * one leg at a time; at the final item it saves the item's index and opens its waiting room.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class csPopupWorldmapField_MoveCharacter : MonoBehaviour {
    
    /// <summary>
    /// Search record for one item: cost is the summed straight-line distance from the start item
    /// along parentNode links, which lead back to the start node, whose parent is null.
    /// </summary>
    class Node{
        public float cost;
        public Node parentNode;
        public csPopupWorldmapField_SubDungeonItem currentItem;
    }
    
    csCharacterRenderer mCharacterRenderer = null;
    
    private List<csPopupWorldmapField_SubDungeonItem> mItemList = new List<csPopupWorldmapField_SubDungeonItem>();
    private List<csPopupWorldmapField_SubDungeonItem> mDestItemList = new List<csPopupWorldmapField_SubDungeonItem>();
    private List<Node> mCloseList = new List<Node>();
    private List<Node> mOpenList = new List<Node>();
    private List<Node> mNodePool = new List<Node>();
    private csPopupWorldmapField_SubDungeonItem mDestItem = null;
    private csPopupWorldmapField_SubDungeonItem mCurrentItem = null;
    private csStageController.STAGETYPE mStageType = csStageController.STAGETYPE.STAGETYPE_END;
    private int mPoolIndex = 0;
    private Transform mTransform = null;

    void OnEnable(){
        if(mCharacterRenderer){
            mCharacterRenderer.SetTrigger("Idle", 1f);
        }
    }
    
    /// <summary>
    /// Replaces any existing model with one for the saved character key, falling back to Hero_031
    /// when no key is saved.
    /// </summary>
    public void Init(){
        string characterKey = csPlayerSecure.GetInstance().GetString("PostCharacter");
        if(characterKey == string.Empty) { characterKey = "Hero_031"; }
        if(mCharacterRenderer){
            Destroy(mCharacterRenderer.gameObject);
        }
        mCharacterRenderer = csCharacterFactory.CreateCharacterRenderer(characterKey, gameObject, true);
        if(mCharacterRenderer){
            mCharacterRenderer.SetTrigger("Idle", 1f);
        }
    }
    
    public void SetItemList(List<csPopupWorldmapField_SubDungeonItem> _itemList, csStageController.STAGETYPE _stageType){
        mItemList = _itemList;
        mStageType = _stageType;
        int addCount = mItemList.Count - mNodePool.Count;
        for(int i = 0; i < addCount; ++i){
            mNodePool.Add(new Node());
        }
        // The saved index picks the starting item, so it must lie within the list's range.
        int savedIndex = csCashItemInfoManager.GetInstance().GetItemCount("LastWorldMapFieldIndex_" + mStageType.ToString()).IntValue();
        mCurrentItem = mItemList[savedIndex];
        mTransform.position = mCurrentItem.transform.position;
    }
    
    void Awake(){
        mTransform = transform;
    }
    
    // Update is called once per frame
    void Update() {
        if(mDestItem){
            
            // Direction before the step; the dot product with the direction after the step drops
            // to zero or below once the character reaches or overshoots the target.
            Vector3 oldDir = (mDestItem.transform.position - mTransform.position).normalized;
            mTransform.position += oldDir * csTimeManager.deltaTime * 10f;
            float cosAngle = Vector3.Dot(oldDir, (mDestItem.transform.position - mTransform.position).normalized);
            if(cosAngle <= 0f){
                if(mDestItemList.Count > 0){
                    // The overshoot is carried onto the next leg: passing the target by 0.2 units
                    // puts the character 0.2 units from it toward the next waypoint, so motion
                    // stays even across corners.
                    float moveToDistance = Vector3.Distance(mTransform.position, mDestItem.transform.position);
                    
                    mCurrentItem = mDestItem;
                    mDestItem = mDestItemList[0];
                    mDestItemList.Remove(mDestItem);
                    mTransform.position = mCurrentItem.transform.position + (mDestItem.transform.position - mCurrentItem.transform.position).normalized * moveToDistance;
                }   else {
                    // Last waypoint: snap onto it, open its waiting room and save its index so
                    // SetItemList restores this spot next time.
                    mTransform.position = mDestItem.transform.position;
                    mCurrentItem = mDestItem;
                    mDestItem = null;
                    csWorldMapController.GetWorldMapController().mPopupController.ShowPopupSubDungeonWaitingRoom(mStageType, mCurrentItem.GetIndex(), mCurrentItem.GetFieldIndex());
                    csCashItemInfoManager.GetInstance().SetItemCount("LastWorldMapFieldIndex_" + mStageType.ToString(), mCurrentItem.GetIndex());
                    if(mCharacterRenderer){
                        mCharacterRenderer.SetTrigger("Idle", 1f);
                    }
                }
            }
        }   else {
            if(mDestItemList.Count > 0){
                mDestItem = mDestItemList[0];
                mDestItemList.Remove(mDestItem);
                if(mCharacterRenderer){
                    mCharacterRenderer.SetTrigger("Walk", 1f);
                }
            }
        }
    }
    
    
    public bool SetNewPath(csPopupWorldmapField_SubDungeonItem _destItem){
        if(mCurrentItem == _destItem){
            csWorldMapController.GetWorldMapController().mPopupController.ShowPopupSubDungeonWaitingRoom(mStageType, mCurrentItem.GetIndex(), mCurrentItem.GetFieldIndex());
            return true;
        }   else {
            mPoolIndex = 0;
            mDestItemList.Clear();
            mOpenList.Add(CreateNode(mCurrentItem));
            // i is never advanced, so the loop runs until the open list is empty, always taking
            // the node at the front.
            int i = 0;
            while(i < mOpenList.Count){
                Node currentNode = mOpenList[0];
                for(int j = 0; j < currentNode.currentItem.mNearItemList.Count; ++j){
                    csPopupWorldmapField_SubDungeonItem nearItem = currentNode.currentItem.mNearItemList[j];
                    // A link is usable only when at least one of its two items is cleared, so a
                    // route can enter an uncleared item but cannot pass between two uncleared
                    // ones.
                    if(currentNode.currentItem.GetIsCleared() || nearItem.GetIsCleared()){
                        Node isInsideNode = mCloseList.Find((Node _node)=>
                                                            {
                                                                return _node.currentItem == nearItem;
                                                            });
                        // An item already closed or queued keeps its single node and only takes
                        // the new parent and cost when this route is shorter. Nodes are created
                        // only for items in neither list, so one search uses at most one node per
                        // item.
                        if(isInsideNode != null){
                            float distance = Vector3.Distance(nearItem.transform.position, currentNode.currentItem.transform.position);
                            if(currentNode.cost + distance < isInsideNode.cost){
                                isInsideNode.parentNode = currentNode;
                                isInsideNode.cost = currentNode.cost + distance;
                            }
                        }   else {
                            isInsideNode = mOpenList.Find((Node _node)=>
                                                          {
                                                              return _node.currentItem == nearItem;
                                                          });
                            
                            if(isInsideNode != null){
                                float distance = Vector3.Distance(nearItem.transform.position, currentNode.currentItem.transform.position);
                                if(currentNode.cost + distance < isInsideNode.cost){
                                    isInsideNode.parentNode = currentNode;
                                    isInsideNode.cost = currentNode.cost + distance;
                                }
                            }   else {
                                float distance = Vector3.Distance(nearItem.transform.position, currentNode.currentItem.transform.position);
                                Node newNode = CreateNode(nearItem, currentNode.cost + distance, currentNode);
                                mOpenList.Add(newNode);
                            }
                        }
                    }
                }
                mCloseList.Add(currentNode);
                mOpenList.Remove(currentNode);
            }
            
            Node destNode =  mCloseList.Find((Node _node)=>
                                  {   
                                      return _node.currentItem == _destItem;
                                  });
            
            // No node for the destination means no usable route, so false is returned with the
            // waypoint list left empty.
            if(destNode != null){
                // The list is built backwards and then reversed: for a route A to B to C it holds
                // C, C, B, A and becomes A, B, C, C. The leading A and the extra C are zero-length
                // legs: their direction normalizes to zero, so the dot test reads 0 and Update
                // passes each of them in one frame.
                mDestItemList.Add(_destItem);
                Node TempNode = destNode;
                while(true){
                    mDestItemList.Add(TempNode.currentItem);
                    if(TempNode.parentNode != null){
                        TempNode = TempNode.parentNode;
                    }   else {
                        break;
                    }
                }
                mCloseList.Clear();
                mOpenList.Clear();
                mDestItemList.Reverse();
                return true;
            }   else {
                mCloseList.Clear();
                mOpenList.Clear();
                return false;
            }
        }
    }
    
    /// <summary>
    /// Takes the next pooled node and overwrites all its fields; the pool must hold more nodes than
    /// this search has already taken.
    /// </summary>
    Node CreateNode(csPopupWorldmapField_SubDungeonItem _item, float _cost = 0f, Node _parentNode = null){
        Node newNode = mNodePool[mPoolIndex++];
        newNode.currentItem= _item;
        newNode.cost = _cost;
        newNode.parentNode = _parentNode;
        return newNode;
    }
}
