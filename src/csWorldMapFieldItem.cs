/*
 * Shows one world-map field's state by switching four child objects: lock, progress, clear and
 * effect. RefreshUI maps the index to a field table and takes openness from the caller's flag. It
 * reads clearance from a stored player string and records the index and openness. The button
 * handler reads that recorded state, so RefreshUI must run first or a tap shows the locked message
 * instead of the field's popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class csWorldMapFieldItem : MonoBehaviour
{
    public Transform mTransform = null;

    public GameObject mLockBase = null;
    public GameObject mProgressBase = null;
    public GameObject mClearBase = null;
    public GameObject mEffectBase = null;

    /// <summary>
    /// Set only by RefreshUI; until it runs, the button always takes the locked branch.
    /// </summary>
    private bool mIsOpen = false;
    private int mIndex = 0;

    /// <summary>
    /// Returns true only when the field is open and its stored clear flag is exactly "Y". A locked
    /// field returns false without reading any stored value.
    /// </summary>
    public bool RefreshUI( int _index, bool _isPreItemCleared )
    {
        mIndex = _index;
        // An index outside 0 to 13 matches no case, so the key stays TABLEKEY_END and is passed on
        // unchanged.
        csGameInfoManager.TABLEKEY eFieldTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_END;

        switch ( mIndex )
        {
            case 0:
                {
                    eFieldTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information;
                    break;
                }
            case 1:
                {
                    eFieldTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information1;
                    break;
                }
            case 2:
                {
                    eFieldTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information;
                    break;
                }
            case 3:
                {
                    eFieldTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information1;
                    break;
                }
            case 4:
                {
                    eFieldTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information2;
                    break;
                }
            case 5:
                {
                    eFieldTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information3;
                    break;
                }
            case 6:
                {
                    eFieldTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information;
                    break;
                }
            case 7:
                {
                    eFieldTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information1;
                    break;
                }
            case 8:
                {
                    eFieldTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information2;
                    break;
                }
            case 9:
                {
                    eFieldTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information;
                    break;
                }
            case 10:
                {
                    eFieldTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information1;
                    break;
                }
            case 11:
                {
                    eFieldTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information;
                    break;
                }
            case 12:
                {
                    eFieldTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information1;
                    break;
                }
            case 13:
                {
                    eFieldTableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information2;
                    break;
                }
        }

        // Only this table's entry count is used, and only on the open path.
        Dictionary<string, Dictionary<string, string>> dicInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer( eFieldTableKey );

        if ( _isPreItemCleared )
        {
            mIsOpen = true;
            mEffectBase.SetActive( true );
            mLockBase.SetActive( false );

            // The key joins the table's entry count minus one with the field index. For example, a
            // table of 5 entries at index 3 gives "IsClearSubDungeon_4_3".
            string strEnterKey = string.Format( "IsClearSubDungeon_{0}_{1}", dicInfo.Count - 1, mIndex );
            // Any stored value other than exactly "Y" counts as not cleared, so the progress
            // object is shown instead.
            if ( csPlayerSecure.GetInstance().GetString( strEnterKey ) == "Y" )
            {
                mProgressBase.SetActive( false );
                mClearBase.SetActive( true );
                return true;
            }
            else
            {
                mProgressBase.SetActive( true );
                mClearBase.SetActive( false );
                return false;
            }
        }
        else
        {
            // All four children are reset here, so a field that was open before cannot keep its
            // progress, clear or effect objects visible.
            mIsOpen = false;
            mProgressBase.SetActive( false );
            mClearBase.SetActive( false );
            mEffectBase.SetActive( false );
            mLockBase.SetActive( true );

            return false;
        }
    }

    public void ButtonActionShowSubDungeonPopup()
    {
        // An open field passes its index to the popup controller. A locked field shows a toast
        // with a localized string and a 1.5 argument instead.
        if ( mIsOpen )
            csWorldMapController.GetWorldMapController().mPopupController.ShowPopupWorldmapField( mIndex );
        else
            csWorldMapController.GetWorldMapController().mPopupController.mToastController.ShowDefaultMessage( LO.String( "Key_1559" ), 1.5f );
    }
}
