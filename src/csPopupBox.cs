/*
 * Box inventory popup: lists the player's boxes in an infinite scroll view, shows key and box
 * counts, and keeps the currency labels current. The box list is a snapshot taken from the box
 * controller. Each change, such as starting a timer, opening or discarding, is written to the
 * controller by the box's "PID", after which the snapshot is reloaded and every list item redraws.
 * Cells read their data by index through GetBoxData, and the detail popup opens through
 * ShowBoxDetailPopup.
 */
using System.Collections.Generic;
using OneP.InfinityScrollView;
using Valvivel;
using UnityEngine;
using UnityEngine.UI;

public class csPopupBox : csPopup
{
    public Text mCurrentGoldText    = null;
    public Text mBadgeText          = null;
    public Text mGemText            = null;
    public Text mNormalKeyText      = null;
    public Text mGoldKeyText        = null;
    public Text mBoxCountText       = null;

    public InfinityScrollView mInfinityScrollView = null;
    public GameObject mContentContainerObject     = null;

    public csPopupBox_BoxOpenPopup mBoxOpenPopup  = null;

    public List<csListItemBox> mBoxListItemList = new List<csListItemBox>();

    /// <summary>
    /// Snapshot of the controller's box data, one map per box. Indexes passed in by cells refer to
    /// this list and shift when a box is removed.
    /// </summary>
    private List<Dictionary<string, string>> mBoxInfoContainer = new List<Dictionary<string, string>>();

    public csPopupBox()
    {

    }

    public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);

        this.mBoxOpenPopup.gameObject.SetActive(false);

        // Sizes the scroll view from the maximum slot count, not from the number of boxes held.
        this.RefreshScrollRow(csStaticGameSetting.Box_Slot_Max_Count);

        this.RefreshBoxList();
        this.RefreshUI();
        this.RefreshBottomUI();
        this.RefreshCashState();
    }

    public void RefreshBoxList()
    {
        this.mBoxInfoContainer.Clear();

        // Replaces the list with the controller's current data, so the snapshot always reflects
        // what the controller holds.
        this.mBoxInfoContainer = csSingleton<csBoxController>.GetInstance().GetBoxInfoALL();
        foreach(var boxItem in mBoxListItemList)
        {
            boxItem.RefreshSubItems();
        }
    }

    public void TestLoad(List<Dictionary<string, string>> _info)
    { 
        for(int boxIndex=0; boxIndex<_info.Count; ++boxIndex)
        {
            Dictionary<string, string> boxInfo = _info[boxIndex];
            
            string finishTime   = boxInfo["FINISH_TIME"];
            int restTimeChecker = csSolrofenTimeUtill.GetInstance().GetRemainTimeChecker(int.Parse(finishTime));
        }
    }

    public void RefreshScrollRow(int _count)
    {
        // Four slots per row with integer division; for example, 10 slots give 2 rows and the
        // remainder is dropped.
        int row = _count / 4;

        this.mInfinityScrollView.Setup(row, -1);
        this.mInfinityScrollView.InternalReload();
    }

    public void RefreshBottomUI()
    {
        // Shows the number of held boxes in green over the slot count, for example "3/8".
        this.mBoxCountText.text = string.Format("<color=#70E500FF>{0}</color>/{1}", csSingleton<csBoxController>.GetInstance().GetBoxPidList().Count, csSingleton<csBoxController>.GetInstance().GetBoxSlotCount());
        this.mNormalKeyText.text = csCashItemInfoManager.GetInstance().GetItemCount("PLAYER_KEY_SILVER").ToString();
        this.mGoldKeyText.text = csCashItemInfoManager.GetInstance().GetItemCount("PLAYER_KEY_GOLD").ToString();
    }

    public void RefreshUI()
    {
        // Redraws every child of the content container; each child must carry a csListItemBox.
        for (int a = 0; a < this.mContentContainerObject.transform.childCount; ++a)
        {
            Transform container = this.mContentContainerObject.transform.GetChild(a);
            container.GetComponent<csListItemBox>().RefreshSubItems();
        }
    }

    public Dictionary<string, string> GetBoxData(int _index)
    {
        // An index past the end returns null, which cells treat as an empty slot; a negative index
        // throws.
        if (_index >= this.mBoxInfoContainer.Count)
        {
            return null;
        }

        return this.mBoxInfoContainer[_index];
    }

    public void TryToBoxTimeStart(int _index, Dictionary<string, string> _boxInfo)
    {
        // An out-of-range index is ignored.
        if (this.mBoxInfoContainer.Count > _index)
        {
            this.mBoxInfoContainer[_index] = _boxInfo;

            string insertKey = _boxInfo["PID"];
            // Writes through to the controller under the box's PID, then reloads so the snapshot
            // matches the controller.
            csSingleton<csBoxController>.GetInstance().ChangeBoxInfo(insertKey, _boxInfo);
            this.RefreshBoxList();
        }
    }

    public Dictionary<string, int> OpenBox(int _index)
    {
        if (this.mBoxInfoContainer.Count > _index)
        {
            string insertKey = this.mBoxInfoContainer[_index]["PID"];
            string boxGrade = csSingleton<csBoxController>.GetInstance().GetBoxInfo(insertKey)["BOX_GRADE"];

            // The reward is fetched by PID and shown in the open-box popup, and then the box is
            // removed from the controller.
            var rewardInfo = csSingleton<csBoxController>.GetInstance().GetBoxRewardFromPid(insertKey);
            
            this.mPopupController.ShowPopupOpenBox(rewardInfo, csPopupBoxOpen.BoxType.BoxType_Equip_Oracle, null);

            csSingleton<csBoxController>.GetInstance().RemoveBoxInfo(insertKey);
            this.RefreshBoxList();

            return rewardInfo;
        }

        // Returns null when the index has no box, so callers must check before using the reward.
        return null;
    }

    public void DiscardBox(int _index)
    {
        if (this.mBoxInfoContainer.Count > _index)
        {
            string insertKey = this.mBoxInfoContainer[_index]["PID"];
            csSingleton<csBoxController>.GetInstance().RemoveBoxInfo(insertKey);
            this.RefreshBoxList();
        }
    }

    public void BoxStateChangeCompleteByCash(int _index, Dictionary<string, string> _boxInfo)
    {
        // Sets the finish time to one less than the player's command time so the box counts as
        // finished, then saves it through the same path as a timer start.
        _boxInfo["FINISH_TIME"] = (csSolrofenTimeUtill.GetInstance().GetPlayerCommandTime() - 1).ToString();
        this.TryToBoxTimeStart(_index, _boxInfo);
    }

    protected override void OnCashChangeEventDelegate(csCashItemInfoManager.CashType _type, BigInteger _current)
    {
        // Only gold, badge and gem have labels; other cash types are ignored.
        string textString = csStringNumberConverter.CreateDigitString(_current);

        switch (_type)
        {
            case csCashItemInfoManager.CashType.CashType_Gold:  { this.mCurrentGoldText.text = textString;  break; }
            case csCashItemInfoManager.CashType.CashType_Badge: { this.mBadgeText.text = textString;        break; }
            case csCashItemInfoManager.CashType.CashType_Gem:   { this.mGemText.text = textString;          break; }
        }
    }

    public override void RefreshCashState()
    {
        // Reads all three balances when the popup is shown; later changes arrive through
        // OnCashChangeEventDelegate.
        BigInteger gold  = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold);
        BigInteger badge = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge);
        BigInteger gem   = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem);

        this.mCurrentGoldText.text = csStringNumberConverter.CreateDigitString(gold);
        this.mBadgeText.text       = csStringNumberConverter.CreateDigitString(badge);
        this.mGemText.text         = csStringNumberConverter.CreateDigitString(gem);
    }

    public void ButtonActionSetting()
    {
        this.mPopupController.ShowPopupSetting();
    }

    public void ButtonActionShop()
    {
        this.mPopupController.ShowPopupShop(2, string.Empty);
    }

    public void ShowBoxDetailPopup(int _boxIdx, csListItemBox_Cell _boxItem)
    {
        this.mBoxOpenPopup.ShowPopup(_boxIdx, _boxItem);
    }

    public void StartBoxOpen(int _index)
    { }
}
