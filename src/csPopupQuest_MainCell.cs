/*
 * Draws one main-quest row in a scrolling list. Reload maps the row index to a quest pid.
 * RefreshItem compares that quest's number with the currently played main quest to draw the row as
 * in progress, cleared, or not yet reached. It then fills the reward icons and counts from the
 * quest's reward string.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using OneP;
using OneP.InfinityScrollView;
using System;

public class csPopupQuest_MainCell : InfinityBaseItem
{
    public csPopupQuest mPopupQuest;
    public InfinityScrollView mInfinityScrollView;

    [Header("▶ UI _ UnLock Slot")]
    //퀘스트 상태, 퀘스트 설명
    public Text mStatusText;
    public Text mDescText;

    public Image mQuestProgressImage;
    public Text mQuestProgressText;

    public List<GameObject> mRewardInfoContainer = new List<GameObject>();

    [Header("▶ UI Values")]
    public int mSlotIndex = -1;
    /// <summary>
    /// Pid of the quest drawn here, in the form QM_ plus a number.
    /// </summary>
    public string mQuestPid = string.Empty;

    override public void Reload(InfinityScrollView infinity, int _index)
    {
        mInfinityScrollView = infinity;
        mSlotIndex = _index;
        this.gameObject.SetActive(true);

        // Row index 0 maps to QM_1, and index 4 to QM_5.
        RefreshItem("QM_" + ( _index + 1).ToString() );
    }

    public void RefreshItem(string _questPid = "")
    {
        // An empty pid, including the default argument, leaves the row unchanged.
        if (_questPid == string.Empty)
            return;

        //내 진행도를 보고 판단

        mQuestPid = _questPid;
        Dictionary<string, string> questInfo = csQuestManager.GetInstance().GetQuestInfo(mQuestPid);

        mDescText.text = LO.String(questInfo["Desc"]);

        string currentPlayMainQuestPid = csQuestManager.GetInstance().GetCurrentPlayMainQST_PID();
        // The numbers after QM_ are compared. A pid whose remainder is not an integer makes
        // int.Parse throw.
        int currentIndex = int.Parse(currentPlayMainQuestPid.Replace("QM_", string.Empty));
        int thisIndex = int.Parse(mQuestPid.Replace("QM_", string.Empty));

        // Only the first two reward containers get check and cover marks, so at least two must
        // exist.
        Image firstCheckImage = mRewardInfoContainer[0].transform.Find("CheckImage").GetComponent<Image>();
        Image secondCheckImage = mRewardInfoContainer[1].transform.Find("CheckImage").GetComponent<Image>();
        Image firstBlackCover = mRewardInfoContainer[0].transform.Find("BlackCover").GetComponent<Image>();
        Image secondBlackCover = mRewardInfoContainer[1].transform.Find("BlackCover").GetComponent<Image>();

        // Current quest: shows live progress against DValue4, so 3 of "10" fills 0.3, with no
        // checks or covers.
        if(thisIndex == currentIndex)
        {
            mStatusText.text = LO.String("Key_0215");
            mStatusText.color = new Color(1f, 1f, 1f, 1f);

            int value = csQuestManager.GetInstance().GetMainQuestProgressValue();
            mQuestProgressText.text = value.ToString() + "/" + questInfo["DValue4"];
            float fillValue = value / float.Parse(questInfo["DValue4"]);
            mQuestProgressImage.fillAmount = fillValue;            

            firstCheckImage.gameObject.SetActive(false);
            secondCheckImage.gameObject.SetActive(false);
            firstBlackCover.gameObject.SetActive(false);
            secondBlackCover.gameObject.SetActive(false);
        }
        else if(thisIndex < currentIndex)
        {
            // Earlier quest: shown as Clear with a full bar and dimmed status, and both rewards
            // are checked and covered.
            mStatusText.text = "Clear";
            mQuestProgressText.text = "Clear";
            mStatusText.color = new Color(1f, 1f, 1f, 0.4f);

            mQuestProgressImage.fillAmount = 1.0f;

            firstCheckImage.gameObject.SetActive(true);
            secondCheckImage.gameObject.SetActive(true);
            firstBlackCover.gameObject.SetActive(true);
            secondBlackCover.gameObject.SetActive(true);
        }
        else
        {
            // Later quest: shown as "-" with zero progress, and the rewards are covered but not
            // checked.
            mStatusText.text = "-";
            mStatusText.color = new Color(1f, 1f, 1f, 0.4f);

            mQuestProgressText.text = "0/" + questInfo["DValue4"];
            mQuestProgressImage.fillAmount = 0f;

            firstCheckImage.gameObject.SetActive(false);
            secondCheckImage.gameObject.SetActive(false);
            firstBlackCover.gameObject.SetActive(true);
            secondBlackCover.gameObject.SetActive(true);
        }

        Dictionary<string, string> QuestInfo = csQuestManager.GetInstance().GetQuestInfo(mQuestPid);

        // The reward string is split into "id,count" entries, so "Gem,500|Box_1,1" gives 2.
        int size = (QuestInfo["Reward1"].Split('|').Length > 0) ? QuestInfo["Reward1"].Split('|').Length : 1;

        for (int i = 0; i < mRewardInfoContainer.Count; i++)
        {
            GameObject container = mRewardInfoContainer[i];

            // Containers beyond the entry count are left as they were, not hidden.
            if (i < size)
            {
                string itemInfo = QuestInfo["Reward1"].Split('|')[i];
                string itemID = itemInfo.Split(',')[0];
                string countValue = itemInfo.Split(',')[1];
               
                Image itemImage = mRewardInfoContainer[i].transform.Find("ItemImage").GetComponent<Image>();
                Text bottomCountText = mRewardInfoContainer[i].transform.Find("Text").GetComponent<Text>();

                bottomCountText.text = countValue;
                itemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", csQuestManager.GetItemIconString(itemID));
            }
        }
    }
}
