/*
 * Drives a weekly payback event popup that shows progress toward eight reward tiers for one
 * payback currency, either Gem or a badge total used for any other type. ShowPopup loads the
 * stored reward type, defaulting and saving "Gem" when empty, then anchors the weekly and daily
 * reset dates, fills the currency header and rebuilds the gauge. CustomUpdate recomputes the
 * remaining time on every update, and when the weekly period runs out it clears the saved claim
 * flags and totals, moves the anchor seven days forward, reverts to Gem and redraws. The static
 * helpers let other code reset the event or test whether a tier can be claimed without an open
 * popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Valvivel;

public class csPopupEvent_Payback : csPopup
{
    //상단 재화
    public GameObject mCellListContainerObj;
    public Text mCurrentGoldText;
    public Text mBadgeText;
    public Text mGemText;

    public Text mCashTypeInfo;
    public Image mCashTypeImage;
    public Text mCashCountText;

    public List<Text> mProgressTextContainer = new List<Text>();

    public List<Image> mDotImageContainer = new List<Image>();
    public Slider mProgressSlider;
    public Text mResetTimerText;
    /// <summary>
    /// Start of the current seven-day period, a whole number of weeks after the stored event date;
    /// SetFixedTime must run before CustomUpdate reads it.
    /// </summary>
    DateTime mFixtedDateTime_Total;
    /// <summary>
    /// Start of the current day within the event, set with the weekly anchor and reset to equal it
    /// when a week rolls over.
    /// </summary>
    DateTime mFixtedDateTime_Day;

    /// <summary>
    /// Seconds left until the daily and weekly boundaries, refreshed on every CustomUpdate;
    /// RefreshTimerText reads only the weekly value.
    /// </summary>
    int mDayResetTime;
    int mTotalResetTime;
    public string mCurrentPayType = "Gem";

    public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);

        // An empty stored type is treated as first use: "Gem" is saved so the static
        // IsEnableReceiveReward agrees with the popup.
        mCurrentPayType = csPlayerSecure.GetInstance().GetString("PayBackRewardType");
        if (mCurrentPayType == string.Empty)
        {
            csPlayerSecure.GetInstance().SetString("PayBackRewardType", "Gem");
            mCurrentPayType = "Gem";
        }

        // Anchors must be set before RefreshState and before the first CustomUpdate computes
        // remaining time from them.
        SetFixedTime();
        RefreshCashState();
        RefreshState();
    }

    public void ButtonActionSetting()
    {
        mPopupController.ShowPopupSetting();
    }

    public void ButtonActionShop()
    {
        mPopupController.ShowPopupShop((int)csPopupShop.eShopTabType.Shop_Cash, string.Empty);
    }

    protected override void CustomUpdate()
    {
        // The second argument is the period length in days passed to the time sync manager; the
        // result is treated as seconds by RefreshTimerText.
        mTotalResetTime = csSolrofenTimeSyncManager.GetInstance().GetFixedDateRestTime(mFixtedDateTime_Total, 7);
        mDayResetTime = csSolrofenTimeSyncManager.GetInstance().GetFixedDateRestTime(mFixtedDateTime_Day, 1);
        Debug.Log("mTotalResetTime  : " + mTotalResetTime);

        // Weekly rollover: clear claims and totals, advance the weekly anchor by exactly seven
        // days and restart the daily anchor from it, so a long session keeps whole-week
        // boundaries.
        if (mTotalResetTime <= 0)
        {
            ResetPayBackState();
            mFixtedDateTime_Total = mFixtedDateTime_Total.AddDays(7);
            mFixtedDateTime_Day = mFixtedDateTime_Total;

            // Recomputed against the new anchor so the timer text below does not show zero or a
            // negative value for this frame.
            mTotalResetTime = csSolrofenTimeSyncManager.GetInstance().GetFixedDateRestTime(mFixtedDateTime_Total, 7);
            string rewardType = csPlayerSecure.GetInstance().GetString("PayBackRewardType");
            // Every new week starts on the Gem type regardless of what was chosen before.
            csPlayerSecure.GetInstance().SetString("PayBackRewardType", "Gem");
            mCurrentPayType = "Gem";
            RefreshState();
        }

        RefreshTimerText();
    }

    void RefreshTimerText()
    {
        // More than one day left shows whole days only, e.g. 200000 seconds gives 200000 / 86400 =
        // 2; otherwise h:mm:ss, e.g. 3725 seconds gives 1:02:05.
        if (mTotalResetTime > 86400)
        {
            mResetTimerText.text = string.Format(LO.String("Key_1770"), (mTotalResetTime / 86400));
        }
        else
        {
            int hour = mTotalResetTime / 3600; // 시
            int min = (mTotalResetTime % 3600) / 60; // 분
            int sec = (mTotalResetTime % 3600) % 60; // 초


            string str = string.Format("{0}:{1:00}:{2:00}", hour, min, sec);
            mResetTimerText.text = string.Format(LO.String("Key_1771"), str);
        }
    }

    void SetFixedTime()
    {
        string fixedTimeString = csPlayerSecure.GetInstance().GetString("Event_PayBack_FixedDate_Total");
        // DateTime.Parse throws if the stored event start date is not a parseable date string.
        DateTime fixedDateTime = DateTime.Parse(fixedTimeString);

        // Truncates to whole elapsed days; e.g. 10.6 days after the start gives 10.
        int diffDay = (int)(csSolrofenTimeSyncManager.GetInstance().GetCurrentDateTime() - fixedDateTime).TotalDays;
        //기준일
        mFixtedDateTime_Total = fixedDateTime.AddDays((diffDay / 7) * 7);
        mFixtedDateTime_Day = fixedDateTime.AddDays(diffDay);
    }

    public void RefreshState()
    {
        // Only "Honor" gets the honor icon and label; any other type shows the diamond, while the
        // total below reads the badge total for any type other than "Gem".
        if (mCurrentPayType == "Honor")
        {
            mCashTypeImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Honor");
            mCashTypeInfo.text = LO.String("Key_1752");
        }
        else
        {
            mCashTypeImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Diamond");
            mCashTypeInfo.text = LO.String("Key_1751");
        }

        BigInteger current = mCurrentPayType == "Gem" ?
            csCashItemInfoManager.GetInstance().GetItemCount("PLAYER_GEM_PAYBACK_TOTAL") :
            csCashItemInfoManager.GetInstance().GetItemCount("PLAYER_BADGE_PAYBACK_TOTAL");

        // The PayBack table is keyed by type plus a 1-based tier number, e.g. "Gem_1" to "Gem_8";
        // a missing key throws from the dictionary indexer.
        Dictionary<string, Dictionary<string, string>> tablelist = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_PayBack);

        float sliderValue = 0;
        // Each of the eight tiers fills one eighth (0.125) of the slider; the text and dot lists
        // must hold at least eight entries.
        for (int i = 0; i < 8; ++i)
        {
            string key = mCurrentPayType + "_" + (i + 1);

            Dictionary<string, string> tableInfo = tablelist[key];

            Dictionary<string, string> prevInfo = null;

            if (i != 0)
            {
                prevInfo = tablelist[mCurrentPayType + "_" + i];
            }

            BigInteger tableCount = new BigInteger(tableInfo["Pay_Count"], 10);

            // A reached tier adds its full 0.125.
            if (tableCount <= current)
            {
                sliderValue += 0.125f;
            }
            else
            {
                float rewardNeed = 0f;
                if (prevInfo == null)
                {
                    // The first unreached tier with no previous tier is measured from zero against
                    // its own threshold.
                    rewardNeed = csStringNumberConverter.GetDevideBigInteger(current, tableCount, 2);
                    sliderValue += (rewardNeed * 0.125f);
                }
                else
                {
                    BigInteger prevIntegerCount = new BigInteger(prevInfo["Pay_Count"], 10);
                    // Progress in a later tier is measured from the previous threshold: with total
                    // 150 and thresholds 100 and 200, a ratio of 0.5 adds 0.0625, giving 0.125 +
                    // 0.0625 = 0.1875.
                    BigInteger currentCount = current - prevIntegerCount;

                    // Tiers beyond the one in progress give a negative difference here and add
                    // nothing.
                    if (currentCount > 0)
                    {
                        rewardNeed = csStringNumberConverter.GetDevideBigInteger(current - prevIntegerCount, tableCount - prevIntegerCount, 2);
                        sliderValue += (rewardNeed * 0.125f);
                    }


                }
            }


            mProgressTextContainer[i].text = tableInfo["Pay_Count"];

            // Claim flags use 0-based indices, unlike the 1-based table keys; "Y" selects the
            // filled dot sprite.
            string bRecevied = csPlayerSecure.GetInstance().GetString("PayBack_Item_Received_" + i);
            mDotImageContainer[i].sprite = csSpriteRESManager.GetInstance().GetSprite(bRecevied == "Y" ? "UI_Icon_GaugeDeco01" : "UI_Icon_GaugeDeco");

        }



        mProgressSlider.value = sliderValue;

        mCashCountText.text = current.ToString();




        // Each child of the cell container must carry a csPopupEventPayback_Item, or GetComponent
        // returns null and the call throws.
        for (int i = 0; i < mCellListContainerObj.transform.childCount; ++i)
        {
            Transform childTr = mCellListContainerObj.transform.GetChild(i);
            childTr.GetComponent<csPopupEventPayback_Item>().RefreshState();
        }
    }

    /// <summary>
    /// Fills the three header currency labels from the current cash counts; called once on open,
    /// with later changes arriving through OnCashChangeEventDelegate.
    /// </summary>
    public override void RefreshCashState()
    {
        BigInteger gold = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold);
        BigInteger badge = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge);
        BigInteger gem = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem);

        mCurrentGoldText.text = csStringNumberConverter.CreateDigitString(gold);
        mBadgeText.text = csStringNumberConverter.CreateDigitString(badge);
        mGemText.text = csStringNumberConverter.CreateDigitString(gem);
    }

    /// <summary>
    /// Updates only the label for the currency that changed; other cash types fall through the
    /// switch untouched.
    /// </summary>
    protected override void OnCashChangeEventDelegate(csCashItemInfoManager.CashType _type, BigInteger _current)
    {
        base.OnCashChangeEventDelegate(_type, _current);

        string cash_str = csStringNumberConverter.CreateDigitString(_current);

        switch (_type)
        {
            case csCashItemInfoManager.CashType.CashType_Gold:
                {
                    mCurrentGoldText.text = cash_str;
                }
                break;
            case csCashItemInfoManager.CashType.CashType_Badge:
                {
                    mBadgeText.text = cash_str;
                }
                break;
            case csCashItemInfoManager.CashType.CashType_Gem:
                {
                    mGemText.text = cash_str;
                }
                break;
        }
    }

    /// <summary>
    /// Clears the claim flags for indices 0 through 8 and sets the gold, badge and gem payback
    /// totals to "0"; static so it can run without the popup open.
    /// </summary>
    public static void ResetPayBackState()
    {
        for (int i = 0; i <= 8; ++i)
        {
            string key = "PayBack_Item_Received_" + i;
            csPlayerSecure.GetInstance().SetString(key, string.Empty);
        }

        csPlayerSecure.GetInstance().SetString("PLAYER_GOLD_PAYBACK_TOTAL", "0");
        csPlayerSecure.GetInstance().SetString("PLAYER_BADGE_PAYBACK_TOTAL", "0");
        csPlayerSecure.GetInstance().SetString("PLAYER_GEM_PAYBACK_TOTAL", "0");
    }

    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();
        CloseObject();
    }

    /// <summary>
    /// Returns whether the running total for the stored type has reached the threshold of 0-based
    /// tier _index, e.g. _index 2 checks "Gem_3". An empty stored type is read as "Gem" here
    /// without being saved.
    /// </summary>
    public static bool IsEnableReceiveReward(int _index)
    {
        string payBackRewardType = csPlayerSecure.GetInstance().GetString("PayBackRewardType");
        if (payBackRewardType == string.Empty)
        {
            payBackRewardType = "Gem";
        }

        BigInteger current = payBackRewardType == "Gem" ?
            csCashItemInfoManager.GetInstance().GetItemCount("PLAYER_GEM_PAYBACK_TOTAL") :
            csCashItemInfoManager.GetInstance().GetItemCount("PLAYER_BADGE_PAYBACK_TOTAL");

        Dictionary<string, Dictionary<string, string>> tablelist = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_PayBack);

        string key = payBackRewardType + "_" + (_index + 1);

        Dictionary<string, string> tableInfo = tablelist[key];

        BigInteger tableCount = new BigInteger(tableInfo["Pay_Count"], 10);

        if (current >= tableCount)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
