/*
 * Shows the reward treasure boxes at the end of a stage, pausing time and touch input like the
 * other in-game popups. ShowPopup copies every reward entry whose BoxType is not "Box_3" into
 * mBoxInfoJsonObject and sizes the scroll view in rows of five, while mItemList is filled through
 * AddItem. A touch or escape works in steps: the first starts every item's open animation and
 * marks the boxes opened after 0.7 seconds; a touch during that delay opens them at once; after
 * that a touch moves to SceneMain.
 */
using System.Collections.Generic;
using OneP.InfinityScrollView;
using UnityEngine;
using Valvivel.JSON;
public class csPopupIngameOpenBox : csPopup
{
    public InfinityScrollView mInfinityScrollView;
    /// <summary>
    /// Decides what a touch does: false runs OpenBox, true leaves for SceneMain.
    /// </summary>
    private bool mIsBoxOpened;

    private List<csPopupIngameOpenBox_Item> mItemList = new List<csPopupIngameOpenBox_Item>();
    public JSONObject mBoxInfoJsonObject = new JSONObject(JSONObject.Type.ARRAY);

    public void AddItem(csPopupIngameOpenBox_Item _item)
    {
        mItemList.Add(_item);
    }

    void OnEnable()
    {
        csTimeManager.StopTime();

        csPlayGameController playgameController = csPlayGameController.GetInstance();
        playgameController.mTouchController.SetHeroSummonState(false);
        playgameController.mTouchController.SetHeroMoveState(false);
    }

    void OnDisable()
    {
        if (null != mPopupController && mPopupController.mObjectContainer.Count <= 0)
        {
            csTimeManager.ContinueTime();

            csPlayGameController playgameController = csPlayGameController.GetInstance();

            if (null != playgameController)
            {
                playgameController.mTouchController.SetHeroSummonState(true);
                playgameController.mTouchController.SetHeroMoveState(true);    
            }
        }
    }

    public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);

        mIsBoxOpened = false;
        mBoxInfoJsonObject.Clear();

        JSONObject jsonObject = csPlayGameController.GetInstance().mStageController.GetRewardJsonObject();

        // 버닝 박스를 제외한 보물 상자만 쌓아두자
        foreach (JSONObject item in jsonObject.list)
        {
            if (item["BoxType"].str != "Box_3")
            {
                mBoxInfoJsonObject.Add(item);
            }
        }

        // With no boxes the scene change is requested, but RefreshUI below still runs.
        if (mBoxInfoJsonObject.Count <= 0)
        {
            csPlayGameController.GetInstance().MoveScene("SceneMain");
        }
            
        RefreshUI();
    }

    private void RefreshUI()
    {
        // Cleared before the reload so items added during it start a fresh list.
        mItemList.Clear();
        // 보물 상자를 새로고침 해버리자.
        mInfinityScrollView.Setup((mBoxInfoJsonObject.Count - 1) / 5 + 1, -1);
        mInfinityScrollView.InternalReload();
    }
 
    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();

        ButtonActionTouch();
    }

    public void ButtonActionTouch()
    {
        if (mIsBoxOpened)
        {
            csPlayGameController.GetInstance().MoveScene("SceneMain");
        }
        else
        {
            OpenBox();
        }
    }

    private void OpenBox()
    {
        // 오픈 애니메이션 연출이 진행 중이라면 ..
        if (IsInvoking("NotifyBoxOpened"))
        {
            foreach (csPopupIngameOpenBox_Item item in mItemList)
            {
                item.OpenBox();
            }

            mIsBoxOpened = true;
        }
        else
        {
            csPopupIngameOpenBox_Item item = mItemList.Find((csPopupIngameOpenBox_Item _item) =>
            {
                return (_item.GetBoxKey() != "Box_3");  
            });

            // With no item other than "Box_3" there is nothing to animate, so the scene changes at
            // once.
            if (item == null)
            {
                csPlayGameController.GetInstance().MoveScene("SceneMain");
            }
            else
            {
                foreach (csPopupIngameOpenBox_Item openItem in mItemList)
                {
                    openItem.StartOpenBoxAnimation();
                }

                Invoke("NotifyBoxOpened", 0.7f);
            }
        }
    }

    private void NotifyBoxOpened()
    {
        mIsBoxOpened = true;
    }
}
