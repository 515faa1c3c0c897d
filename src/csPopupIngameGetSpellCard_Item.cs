/*
 * Fills one spell card entry in a selection list and relays its buttons. SetItemInfo reads the
 * card key and level from a JSON node. It then looks up the spell card tables to set the level
 * label, the icon and the mana badge, or hides the entry when the node is null. The click and
 * detail buttons pass the stored key onward, so SetItemInfo must run first. RefreshButtonState
 * switches the selection arrow and the disable cover.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Valvivel.JSON;

public class csPopupIngameGetSpellCard_Item : MonoBehaviour
{
    public csPopupIngameGetSpellCard mPopupController = null;

    public Image mSpellCardImage = null;

    public Text mLevelText = null;

    public Image mManaBaseImage = null;

    public Text mManaText = null;

    public GameObject mDisableCoverBase = null;

    public GameObject mSelectArrow = null;

    string mSpellCardKey = string.Empty;
    int mSpellCardLevel = 0;

    JSONObject mInfoJsonObject = new JSONObject();

    csEventReceiver mListener = null;

    /// <summary>
    /// Returns the spell card key read in SetItemInfo, or an empty string before that call.
    /// </summary>
    public string GetHeroKey()
    {
        return mSpellCardKey;
    }

    public void SetItemInfo(JSONObject _info, csEventReceiver _listener)
    {
        mListener = _listener;

        mInfoJsonObject = _info;

        if (mInfoJsonObject != null)
        {
            mSpellCardKey = mInfoJsonObject.GetField("SpellCardKey").str;
            mSpellCardLevel = (int)mInfoJsonObject.GetField("Level").n;

            // The row key is the card key plus the level padded to two digits, so key K at level 3
            // looks up "K_03". When no such row exists, the label reads "LV MAX".
            Dictionary<string, string> _maxInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mSpellCardKey, mSpellCardLevel));
            if (_maxInfo == null)
                mLevelText.text = string.Format("LV {0}", "MAX");
            else
                mLevelText.text = string.Format("LV {0}", mSpellCardLevel);

            Dictionary<string, string> _spellInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card, mSpellCardKey);

            // The indexer throws if the Initializing_Spell_Card table has no row for this key,
            // because _spellInfo is not null-checked.
            mSpellCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", _spellInfo["Icon"]);

            // Passive cards swap in the passive mana badge and hide the cost text. Every other
            // type takes the mana cost from the level table.
            if( _spellInfo["Play_Type"] == "Passive" )
            {
                mManaBaseImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ManaPassive");
                mManaText.gameObject.SetActive(false);
            }
            else
            {
                // The cost comes from the row one level below the current one, so level 3 reads
                // "K_02" and level 1 reads "K_00".
                Dictionary<string, string> _spellCardLevelInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mSpellCardKey, mSpellCardLevel - 1));
                mManaText.gameObject.SetActive( true);

                mManaBaseImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Mana");
                mManaText.text = _spellCardLevelInfo["Mana"];
            }
        }
        else
        {
            // A null node hides the entry. The previous key and listener stay in place.
            gameObject.SetActive(false);
        }
    }

    public void ButtonActionClick()
    {
        // Sends "Select" with the spell card key to the listener given to SetItemInfo. The call
        // throws if SetItemInfo was never called.
        mListener.Listener("Select", mSpellCardKey);
    }

    public void RefreshButtonState(int _state)
    {
        // Any state other than 0, 1 or 2 leaves both objects as they were.
        switch (_state)
        {
            //아무것도 아닐때
            case 0:
                mSelectArrow.SetActive(false);
                mDisableCoverBase.SetActive(false);
                break;

            //선택한 카드
            case 1:
                mSelectArrow.SetActive(true);
                mDisableCoverBase.SetActive(false);
                break;

            //장착된 카드
            case 2:
                mSelectArrow.SetActive(false);
                mDisableCoverBase.SetActive(true);
                break;
        }
    }

    public void ButtonActionDetail()
    {
        // Passes both key and level, so the detail view matches the level shown on this entry.
        mPopupController.ShowDetailPopup(mSpellCardKey, mSpellCardLevel);
    }
}
