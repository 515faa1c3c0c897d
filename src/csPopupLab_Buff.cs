/*
 * Runs the lab buff panel: a scroll list with one entry per buff function, and a detail area with
 * name, description, prices and level-up buttons. ShowBuffPopup splits the building's Buff column
 * on ':' and sizes the scroll view to match. Reloading it makes each csPopupLab_BuffItem register
 * through AddItem. The first entry is then selected, either by refreshing directly or by turning
 * its toggle on, which calls RefreshUI through the item's ToggleAction. The gold and gem buttons
 * check and deduct the balance, then LevelUp raises the stored level, adds the buff and refreshes
 * the panel and the row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using OneP.InfinityScrollView;

using Valvivel.JSON;

public class csPopupLab_Buff : MonoBehaviour
{
    public csPopupLab mLabPopupController = null;

    public InfinityScrollView mInfinityScrollView = null;

    public Text mNameText = null;

    public Image mBuildingImage = null;

    public Text mDescText = null;

    public Text mGoldPriceText = null;
     

    public Text mGemPriceText = null;

    public GameObject mButtonBase = null;

    /// <summary>
    /// The index of the selected function entry, set by RefreshUI and used by LevelUp.
    /// </summary>
    int mCurrentIndex = 0;
    /// <summary>
    /// Filled by item rows during reload. LevelUp indexes it by entry position.
    /// </summary>
    List<csPopupLab_BuffItem> mBuffItemList = new List<csPopupLab_BuffItem>();

    string mLabKey = string.Empty;
    string mFunctionKey = string.Empty;

    public string GetLabKey()
    {
        return mLabKey;
    }

    /// <summary>
    /// The Contains check keeps a row that reloads more than once from being listed twice.
    /// </summary>
    public void AddItem(csPopupLab_BuffItem _item)
    {
        if (!mBuffItemList.Contains(_item))
            mBuffItemList.Add(_item);
    }

    public void ShowBuffPopup(string _labKey)
    {
        gameObject.SetActive(true);
        mLabKey = _labKey;

        // Cleared before the reload so the list holds only rows registered for this lab.
        mBuffItemList.Clear();

        Dictionary<string, string> _labInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Building, mLabKey);
        string[] _functionKeyArray = _labInfo["Buff"].Split(':');

        mInfinityScrollView.Setup(_functionKeyArray.Length, -1);
        mInfinityScrollView.InternalReload();

        // A Unity Toggle raises its change event only when its value changes. So a toggle that is
        // already on is refreshed directly, while an off toggle is switched on to trigger
        // ToggleAction. At least one row must have registered during InternalReload.
        if( mBuffItemList[0].mToggle.isOn )
        {
            RefreshUI(0);
        }
        else
        {
            mBuffItemList[0].mToggle.isOn = true;
        }        
    }

    public void RefreshUI(int _index)
    {
        mCurrentIndex = _index;

        Dictionary<string, string> _labInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Building, mLabKey);
        string[] _functionKeyArray = _labInfo["Buff"].Split(':');

        // With Buff "A:B:C", index 1 selects function "B".
        mFunctionKey = _functionKeyArray[_index];


        // A function's level is stored as the inventory count of "{functionKey}_Level". A count of
        // 0 is shown as level 1 and reads the "Lv1" column.
        int _level = csCashItemInfoManager.GetInstance().GetItemCount(mFunctionKey + "_Level").IntValue();


        Dictionary<string, string> _buffInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Building_Function, mFunctionKey);
        mNameText.text = string.Format("<Color=#ffba00>LV {0}</color> {1}", _level == 0 ? 1 : _level, LO.String(_buffInfo["Name"]));

        mBuildingImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", _labInfo["Icon"]);


        mDescText.text = string.Format(LO.String(_buffInfo["Desc"]), _buffInfo["Lv" + (_level == 0 ? 1 : _level)]);


        Dictionary<string, Dictionary<string, string>> _upgradeContainer = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Building_Function_Upgrade);

        Dictionary<string, string> _upgradeInfo = new Dictionary<string, string>();
        // The upgrade row key is "{functionKey}_{level}", for example "B_2". When no row exists,
        // the price buttons hide, so no further upgrade is offered.
        if (_upgradeContainer.TryGetValue(string.Format("{0}_{1}", mFunctionKey, _level), out _upgradeInfo))
        {
            mButtonBase.SetActive(true);

            mGoldPriceText.text = _upgradeInfo["Gold"];
            mGemPriceText.text = _upgradeInfo["Gem"];
        }
        else
        {
            mButtonBase.SetActive(false);
        }
    }

    public void ButtonActionLevelUp_Gold()
    {
        int _level = csCashItemInfoManager.GetInstance().GetItemCount(mFunctionKey + "_Level").IntValue();

        // Reads the same upgrade row that RefreshUI showed, so the price charged matches the
        // displayed gold price.
        Dictionary<string, string> _upgradeInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Building_Function_Upgrade, string.Format("{0}_{1}", mFunctionKey, _level));

        int _price = int.Parse(_upgradeInfo["Gold"]);

        if (csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold) >= _price)
        {
            csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold, _price);

            LevelUp();
        }
        else
        {
            // When gold is short, nothing is deducted and a toast shows for 1.5 seconds.
            mLabPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0037"), 1.5f);
        }
    }

    public void ButtonActionLevelUp_Gem()
    {
        int _level = csCashItemInfoManager.GetInstance().GetItemCount(mFunctionKey + "_Level").IntValue();

        // Same flow as the gold button, but priced from the Gem column and paid in gems.
        Dictionary<string, string> _upgradeInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Building_Function_Upgrade, string.Format("{0}_{1}", mFunctionKey, _level));

        int _price = int.Parse(_upgradeInfo["Gem"]);

        if (csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem) >= _price)
        {
            csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, _price);

            LevelUp();
        }
        else
        {
            mLabPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0105"), 1.5f);
        }
    }

    void LevelUp()
    {
        // Raises the stored level first, so the buff value below is read from the new level's
        // column.
        csCashItemInfoManager.GetInstance().AddItemCount(mFunctionKey + "_Level", 1);

        int _level = csCashItemInfoManager.GetInstance().GetItemCount(mFunctionKey + "_Level").IntValue();
        if (_level > 0)
        {
            Dictionary<string, string> _buffInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Building_Function, mFunctionKey);
            string _buffKey = _buffInfo["Buff_Key"];

            csBuffManager _buffManager = csSingleton<csBuffManager>.GetInstance();
            // The buff value is the "Lv{level}" column parsed as an integer, so level 2 reads
            // "Lv2".
            _buffManager.AddBuff(_buffKey, string.Empty, mFunctionKey, int.Parse(_buffInfo["Lv" + _level]), true);            
        }

        // Refreshes the detail area and the matching row, so both show the new level and the next
        // price.
        RefreshUI(mCurrentIndex);

        mBuffItemList[mCurrentIndex].RefreshState();
    }
}
