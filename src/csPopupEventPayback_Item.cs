/*
 * Shows one row of the payback reward list inside an infinite scroll view and grants that row's
 * reward when its button is pressed. Reload binds the row to an index and calls RefreshState.
 * RefreshState looks up the PayBack table row keyed by pay type plus the one-based index, then
 * fills in the cost text, reward icon, description and grade badge, and decides whether the cover
 * and the claim button show. ButtonActionGetReward credits the reward, marks the row as claimed in
 * csPlayerSecure through SetReceivedItem, and asks the owning popup to refresh. The claimed-flag
 * key is built from the row index alone, without the pay type.
 */
using System;
using System.Collections.Generic;
using Valvivel;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scroll view recycles this item, and each Reload binds it to a new index. Every refresh
/// therefore rewrites all displayed state from the table row.
/// </summary>
public class csPopupEventPayback_Item : OneP.InfinityScrollView.InfinityBaseItem
{
    /// <summary>
    /// Owning popup. It supplies mCurrentPayType for claiming, and its own mPopupController leads
    /// to the toast controller.
    /// </summary>
    public csPopupEvent_Payback         mPopupController;

    public OneP.InfinityScrollView.InfinityScrollView mInfinityScrollView;

    public Text mConsumePointText;

    public GameObject mBlackCoverBaseObject;
    public GameObject mGetItemBtnObject;

    public Image mRewardItemGradeImg;
    public Image mRewardItemImg;

    /// <summary>
    /// Grade badge that RefreshState shows, hides or re-sprites according to Reward_Grade.
    /// </summary>
    public Image mRewarItemGradeImg;
    public Text mRewardItemText;

    /// <summary>
    /// Zero-based row index. It stays -1 until the first Reload, and RefreshState does nothing at
    /// -1. Row index 0 reads the table key ending in _1.
    /// </summary>
    public int mIndex = -1;

    public override void Reload(OneP.InfinityScrollView.InfinityScrollView infinity, int _index)
    {
        // Store the binding before refreshing, because RefreshState reads mIndex.
        mInfinityScrollView = infinity;
        mIndex = _index;

        RefreshState();
    }

    public void RefreshState()
    {
        // Guards against a refresh before Reload has bound an index.
        if(mIndex < 0)
            return;

        // The pay type comes from stored player data, and an empty result falls back to Gem.
        string sPayType = csPlayerSecure.GetInstance().GetString("PayBackRewardType");
        if( sPayType == string.Empty )
        {
            sPayType = "Gem";
        }

        var PayBackData = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_PayBack);
        // Table rows are keyed as pay type, underscore, one-based index. With sPayType Gem and
        // mIndex 2 the key is Gem_3.
        Dictionary<string, string> rowData = PayBackData[sPayType + "_" + (mIndex + 1)];

        string sConsumePointMessage = string.Empty;
        // Honor uses its own localized format for the cost. Both formats insert Pay_Count as
        // argument 0.
        if(sPayType == "Honor")
        {
            sConsumePointMessage = string.Format(LO.String("Key_1754"), rowData["Pay_Count"]);
        }
        else
        {
            sConsumePointMessage = string.Format(LO.String("Key_1753"), rowData["Pay_Count"]);
        }
        mConsumePointText.text = sConsumePointMessage;

        string sRewardGradeName =   rowData["Reward_Grade"];
        // GetRewardImage maps Reward_Type to a sprite name, and an unknown type yields an empty
        // name.
        string sRewardImage     =   GetRewardImage(rowData["Reward_Type"]);

        Sprite sprite = csSpriteRESManager.GetInstance().GetSprite(sRewardImage);
        mRewardItemImg.sprite = sprite;

        // Desc holds a localization key whose text takes Reward_Value as its format argument.
        mRewardItemText.text = string.Format(LO.String(rowData["Desc"]), rowData["Reward_Value"]);
        
        // Grade codes map to shared badge sprites from commonuinew, and the literal text null
        // hides the badge. An unrecognised code shows the badge with whatever sprite it already
        // had, which on a recycled row is the previous row's.
        switch(rowData["Reward_Grade"])
        {
            case "null":
                mRewarItemGradeImg.gameObject.SetActive(false);
                break;
            case "C":
                mRewarItemGradeImg.gameObject.SetActive(true);
                mRewarItemGradeImg.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Common");
                break;
            case "R":
                mRewarItemGradeImg.gameObject.SetActive(true);
                mRewarItemGradeImg.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Rare");
                break;
            case "E":
                mRewarItemGradeImg.gameObject.SetActive(true);
                mRewarItemGradeImg.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Epic");
                break;
            case "U":
                mRewarItemGradeImg.gameObject.SetActive(true);
                mRewarItemGradeImg.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Unique");
                break;
            case "L":
                mRewarItemGradeImg.gameObject.SetActive(true);
                mRewarItemGradeImg.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Legend");
                break;
            case "A":
                mRewarItemGradeImg.gameObject.SetActive(true);
                mRewarItemGradeImg.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Legend2");
                break;
            case "EX":
                mRewarItemGradeImg.gameObject.SetActive(true);
                mRewarItemGradeImg.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_EX");
                break;
            default:
                mRewarItemGradeImg.gameObject.SetActive(true);
                break;
        }

        bool bIsReceivedItemFlag = IsReceivedItem();

        // A claimed row is dimmed by the black cover.
        mBlackCoverBaseObject.SetActive(bIsReceivedItemFlag);

        // The claim button shows only when the popup's IsEnableReceiveReward allows this index and
        // the row is not yet claimed. Otherwise it stays hidden.
        if(csPopupEvent_Payback.IsEnableReceiveReward(mIndex))
        {
            mGetItemBtnObject.SetActive(!bIsReceivedItemFlag);
        }
        else
        {
            mGetItemBtnObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps a reward type to an icon sprite name in the same way for every row. Any type not listed
    /// returns an empty string.
    /// </summary>
    private string GetRewardImage(string _rewardType)
    {
        switch(_rewardType)
        {
            case "PLAYER_GOLD":
                return "Ui_Icon_Coin";
            case "PLAYER_GEM":
                return "Ui_Icon_Diamond";
            case "PLAYER_BADGE":
                return "Ui_Icon_Honor";
            case "Item_03":
                return "Ui_Icon_Material_35";
            case "Item_27":
                return "Ui_Icon_Book";
            case "Item":
                return "Ui_Icon_HeapEquip_Pay";
            case "Hero":
                return "Ui_LockedHero_Pay";
            case "PLAYER_KEY_SILVER":
                return "Ui_Icon_Key";
            case "PLAYER_KEY_GOLD":
                return "Ui_Icon_GoldKey";
        }
        return string.Empty;
    }

    /// <summary>
    /// Grants this row's reward exactly once. Currency and material types are added to counts
    /// directly, while Item and Hero rewards are delivered as random picks by local mail. The row
    /// is marked claimed afterwards.
    /// </summary>
    public void ButtonActionGetReward()
    {
        // Re-checks the flag so that a second press after claiming grants nothing.
        if(IsReceivedItem())
            return;

        // Here the row is looked up with the popup's current pay type, not the stored
        // PayBackRewardType.
        string sPayType = mPopupController.mCurrentPayType;

        var PayBackData = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_PayBack);
        Dictionary<string, string> rowData = PayBackData[sPayType + "_" + (mIndex + 1)];

        string sRewardType = rowData["Reward_Type"];
        // Reward_Value is parsed base 10 into a BigInteger, so currency amounts are not limited to
        // int range.
        BigInteger nRewardValue = new BigInteger(rowData["Reward_Value"], 10);

        // For Item and Hero, the value is a count of random picks and must fit in int. Other types
        // leave nValue at 0 and use nRewardValue directly.
        int nValue = (sRewardType == "Item" || sRewardType == "Hero") ? int.Parse(nRewardValue.ToString()) : 0;

        switch(sRewardType)
        {
            // Currency and material cases share one pattern: show the get-item popup, add the
            // amount to the player's counts, then show the same toast.
            case "PLAYER_GOLD":
                csMainGameController.GetMainGameController().mPopupController.ShowPopupGetItem(sRewardType, nRewardValue.ToString());
                csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold, nRewardValue);

                mPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1764"), 1.5f);
                break;

            case "PLAYER_GEM":
                csMainGameController.GetMainGameController().mPopupController.ShowPopupGetItem(sRewardType, nRewardValue.ToString());
                csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, nRewardValue);

                mPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1764"), 1.5f);
                break;

            case "PLAYER_BADGE":
                csMainGameController.GetMainGameController().mPopupController.ShowPopupGetItem(sRewardType, nRewardValue.ToString());
                csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge, nRewardValue);

                mPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1764"), 1.5f);
                break;

            case "Item_03":
                csMainGameController.GetMainGameController().mPopupController.ShowPopupGetItem(sRewardType, nRewardValue.ToString());
                csCashItemInfoManager.GetInstance().AddItemCount("Item_03", nRewardValue);

                mPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1764"), 1.5f);
                break;

            case "Item_27":
                csMainGameController.GetMainGameController().mPopupController.ShowPopupGetItem(sRewardType, nRewardValue.ToString());
                csCashItemInfoManager.GetInstance().AddItemCount("Item_27", nRewardValue);

                mPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1764"), 1.5f);
                break;

            case "PLAYER_KEY_SILVER":
                csMainGameController.GetMainGameController().mPopupController.ShowPopupGetItem(sRewardType, nRewardValue.ToString());
                csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Key_Silver, nRewardValue);

                mPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1764"), 1.5f);
                break;

            case "PLAYER_KEY_GOLD":
                csMainGameController.GetMainGameController().mPopupController.ShowPopupGetItem(sRewardType, nRewardValue.ToString());
                csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Key_Gold, nRewardValue);

                mPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1764"), 1.5f);
                break;

            case "Item":
                {
                    // Candidates are every Initializing_Equip row whose Class equals this payback
                    // row's Reward_Grade.
                    var EquipData = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip);

                    List<string>    rewardKeys = new List<string>();
                    foreach(string key in EquipData.Keys)
                    {
                        Dictionary<string, string> rowData1 = EquipData[key];
                        if(rowData1["Class"] == rowData["Reward_Grade"])
                        {
                            rewardKeys.Add(key);
                        }
                    }

                    // Sends one local mail per pick, each carrying a single randomly chosen equip
                    // key, and picks may repeat. For example, a Reward_Value of 3 sends three
                    // mails.
                    for(int i = 0; i < nValue; ++i)
                    {
                        // With int arguments, Random.Range excludes the upper bound, so the index
                        // falls within 0 to Count-1.
                        int nRandIndex = UnityEngine.Random.Range(0, rewardKeys.Count);
                        string sRewardType1 = rewardKeys[nRandIndex];

                        csMailController.CreateLocalMail(LO.String("Key_1766"), LO.String("Key_1767"), sRewardType1, "1");
                    }

                    // Item and Hero rewards arrive by mail, so they use a different toast and skip
                    // the get-item popup.
                    mPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1765"), 1.5f);
                }
                break;

            case "Hero":
                {
                    // Works like Item, but candidates are Hero rows whose Rating matches
                    // Reward_Grade.
                    var HeroData = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Hero);

                    List<string>    rewardKeys = new List<string>();
                    foreach(string key in HeroData.Keys)
                    {
                        Dictionary<string, string> rowData1 = HeroData[key];
                        if(rowData1["Rating"] == rowData["Reward_Grade"])
                        {
                            rewardKeys.Add(key);
                        }

                    }

                    for(int i = 0; i < nValue; ++i)
                    {
                        int nRandIndex = UnityEngine.Random.Range(0, rewardKeys.Count);
                        string sRewardType1 = rewardKeys[nRandIndex];

                        csMailController.CreateLocalMail(LO.String("Key_1766"), LO.String("Key_1767"), sRewardType1, "1");
                    }

                    mPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1765"), 1.5f);
                }
                break;
        }

        // The mark runs after the switch, so it also runs when Reward_Type matches no case.
        SetReceivedItem();
        // The popup-level refresh lets other rows and popup state react to this claim.
        mPopupController.RefreshState();
    }

    /// <summary>
    /// A row counts as claimed when the stored string under PayBack_Item_Received_ plus the index
    /// equals Y. For example, the first row reads PayBack_Item_Received_0. Any other value counts
    /// as unclaimed.
    /// </summary>
    private bool IsReceivedItem()
    {
        string sPayType = mPopupController.mCurrentPayType;
        string sCheckKey = "PayBack_Item_Received_" + mIndex;

        string sGetFlag = csPlayerSecure.GetInstance().GetString(sCheckKey);
        if(sGetFlag == "Y")
        {
            return true;
        }

        return false;
    }

    private void SetReceivedItem()
    {
        string sPayType = mPopupController.mCurrentPayType;
        string sCheckKey = "PayBack_Item_Received_" + mIndex;
        // Must use the same key format as IsReceivedItem, or the claim would not be recognised.
        csPlayerSecure.GetInstance().SetString(sCheckKey, "Y");

        // Refreshes this row at once so the cover appears and the button hides.
        RefreshState();
    }
}
