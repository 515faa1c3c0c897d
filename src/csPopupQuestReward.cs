/*
 * Shows the reward screen for a finished quest and then opens its reward boxes one at a time.
 * ShowReward fills the title and progress, splits the reward string into entries, fills the center
 * and bottom containers, and collects the box ids into mBoxTypeList. ButtonActionNext then hands
 * that list to ShowBoxReward, which consumes it and finally calls the quest popup's
 * CheckHaveDoneQuest.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupQuestReward : MonoBehaviour
{
    public csPopupQuest mQuestPopup;
    public Text mProgressText;
    public Image mProgressImage;

    public Text mTitleText;
    public Image mGradeBadgeImage;

    public List<GameObject> mCenterRewardContainer = new List<GameObject>();
    public List<GameObject> mBottomRewardContainer = new List<GameObject>();

    /// <summary>
    /// Box item ids of the shown reward, in order. ShowReward refills the list, and ShowBoxReward
    /// empties it as each box opens.
    /// </summary>
    public List<string> mBoxTypeList = new List<string>();


    void Start()
    {

    }

    public void ShowReward(string _pid)
    {
        mBoxTypeList.Clear();
        string strReward = string.Empty;

        // TODAY is the daily reward: progress is out of a fixed 10, and the reward string is
        // fixed.
        if (_pid == "TODAY")
        {
            mTitleText.text = LO.String("Key_0214");
            int value = csQuestManager.GetInstance().GetMissionQuestCountDAY();
            mProgressText.text = value.ToString() + "/10";
            mProgressImage.fillAmount = value / 10f;

            mGradeBadgeImage.gameObject.SetActive(false);

            strReward = "Box_3,1|Gem,500";
        }
        else
        {
            Dictionary<string, string> info = csQuestManager.GetInstance().GetQuestInfo(_pid);
            mTitleText.text = LO.String(info["Desc"]);
            mGradeBadgeImage.gameObject.SetActive(true);

            // Pids containing M are treated as main quests and drawn as complete at their max
            // progress.
            if(_pid.Contains("M"))
            {
                int maxValue = csQuestManager.GetInstance().GetMainQuestMaxProgress(_pid);
                mProgressText.text = maxValue.ToString() + "/" + maxValue.ToString();
                mProgressImage.fillAmount = 1.0f;
            }
            else
            {
                int value = csQuestManager.GetInstance().GetQuestProcess(_pid);
                int maxValue = csQuestManager.GetInstance().GetQuestMaxProgress(_pid);
                mProgressText.text = value.ToString() + "/" + maxValue.ToString();
                mProgressImage.fillAmount = (float)value / (float)maxValue;
            }

            strReward = info["Reward1"];
        }

        // Entry count comes from the reward format "id,count|id,count", so "Box_3,1|Gem,500" gives
        // 2 entries.
        int size = (strReward.Split('|').Length > 0) ? strReward.Split('|').Length : 1;

        // Replaces the progress text and fill set above, so the screen always shows Clear with a
        // full bar.
        mProgressText.text = "Clear";
        mProgressImage.fillAmount = 1.0f;



        for (int i = 0; i < mCenterRewardContainer.Count; i++)
        {
            GameObject container = mCenterRewardContainer[i];

            // Entry i fills center and bottom container i together, so the bottom list needs at
            // least as many items as the center list. Containers past the entry count are hidden.
            // Each entry must contain a comma, or reading its count throws.
            if (i < size)
            {
                mCenterRewardContainer[i].SetActive(true);
                mBottomRewardContainer[i].SetActive(true);

                string itemInfo = strReward.Split('|')[i];
                string itemID = itemInfo.Split(',')[0];

                if (itemID.Contains("Box_"))
                {
                    mBoxTypeList.Add(itemID);
                }

                string countValue = itemInfo.Split(',')[1];

                Image box = mCenterRewardContainer[i].transform.Find("BoxImage").GetComponent<Image>();
                Text count = mCenterRewardContainer[i].transform.Find("CountText").GetComponent<Text>();

                Image itemImage = mBottomRewardContainer[i].transform.Find("ItemImage").GetComponent<Image>();
                Text bottomCountText = mBottomRewardContainer[i].transform.Find("Text").GetComponent<Text>();

                box.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", csQuestManager.GetItemIconString(itemID));
                itemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", csQuestManager.GetItemIconString(itemID));
                count.text = countValue;

                bottomCountText.text = countValue;

            }
            else
            {
                mCenterRewardContainer[i].SetActive(false);
                mBottomRewardContainer[i].SetActive(false);
            }
        }
    }

    public void ButtonActionNext()
    {
        ShowBoxReward(mBoxTypeList);
    }



    public void ShowBoxReward(List<string> _boxList)
    {
        // An empty list skips straight to the quest popup's done-check.
        if(_boxList.Count == 0)
        {
            mQuestPopup.CheckHaveDoneQuest();
            return;
        }

        string itemReward = _boxList[0];
        // The first box is removed from the caller's list, which is mBoxTypeList when called from
        // ButtonActionNext, so each box opens once.
        _boxList.RemoveAt(0);

        // Each box popup's close callback recurses on the remaining boxes, so they open one after
        // another and the done-check runs after the last.
        mQuestPopup.mPopupController.ShowPopupOpenBox(csSingleton<csBoxController>.GetInstance().GetReward(itemReward, 1, true), csPopupBoxOpen.BoxType.BoxType_Equip_Oracle, () => {
            
            if(_boxList.Count > 0)
            {
                ShowBoxReward(_boxList);
            }
            else
            {
                mQuestPopup.CheckHaveDoneQuest();
            }
        });
    }
}
