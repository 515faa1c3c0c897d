/*
 * Shows one buff function of the current lab in a scroll list and selects it when its toggle turns
 * on. Reload finds its function key by splitting the lab's Buff column on ':'. It hides itself
 * when the lab row or the entry is missing, and registers with the buff panel. RefreshState sets
 * the icon, the level title, the description and the lock overlay from the function's stored
 * level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using OneP.InfinityScrollView;

public class csPopupLab_BuffItem : InfinityBaseItem
{
    public csPopupLab mPopupController = null;
    public csPopupLab_Buff mLab_BuffController = null;

    [Header("▶ UI ")]
    public Image mIconImage = null;
    public Text mTitleText = null;
    public Text mDescText = null;
    public csPopupLab_BuffLevelUp mBuffLevelUpPopup = null;

    public GameObject mLockBase = null;
    public Text mLockText = null;

    public Toggle mToggle = null;

    /// <summary>
    /// The entry position within the lab's Buff list, passed to the panel when the toggle turns on.
    /// </summary>
    int mCurrentIndex = 0;

    string mFunctionKey = string.Empty;
    

    public override void Reload(InfinityScrollView infinity, int _index)
    {
        base.Reload(infinity, _index);
        mCurrentIndex = _index;

        Dictionary<string, string> _labInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Building, mPopupController.GetLabKey());
        // A lab key with no building row hides every entry.
        if (_labInfo == null)
        {
            gameObject.SetActive(false);
            return;
        }


        string[] _functionKeyArray = _labInfo["Buff"].Split(':');
        // Rows past the number of buff entries hide themselves.
        if (mCurrentIndex >= _functionKeyArray.Length)
        {
            gameObject.SetActive(false);
            return;
        }


        gameObject.SetActive(true);

        mFunctionKey = _functionKeyArray[mCurrentIndex];
        // Registers with the panel, which uses the list to find the first toggle and the row to
        // refresh after a level-up.
        mLab_BuffController.AddItem(this);        
        
        RefreshState();
    }

    public void RefreshState()
    {
        Dictionary<string, string> _labInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Building, mPopupController.GetLabKey());
        Dictionary<string, string> _buffInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Building_Function, mFunctionKey);


        int _lv = csCashItemInfoManager.GetInstance().GetItemCount(mPopupController.mBuffPopupController.GetLabKey() + "_Level").IntValue();
        

        int _level = csCashItemInfoManager.GetInstance().GetItemCount(mFunctionKey + "_Level").IntValue();
        
        // A level of 0 or below counts as locked. The lock overlay shows text built from the lab
        // name and the function's Minimum_value, while the title and description still use level 1
        // data.
        if (_level <= 0)
        {
            _level = 1;

            mLockBase.SetActive(true);
            mLockText.text = string.Format(LO.String("Key_0247"), LO.String(_labInfo["Name"]), int.Parse(_buffInfo["Minimum_value"]));
        }
        else
        {
            mLockBase.SetActive(false);
        }



        mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", _buffInfo["Icon"]);
        
        mTitleText.text = string.Format("<color=#Ffba00FF>LV {0}</color> {1}", _level, LO.String(_buffInfo["Name"]));

        mDescText.text = string.Format(LO.String(_buffInfo["Desc"]), _buffInfo["Lv" + _level]);        
    }
    
    public void ToggleAction(bool _isTrue)
    {
        // Only a toggle turning on refreshes the panel. Turning off does nothing, because the
        // newly selected entry handles the refresh.
        if (_isTrue)
        {
            mLab_BuffController.RefreshUI(mCurrentIndex);
        }
    }
}
