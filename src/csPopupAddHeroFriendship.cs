/*
 * Shows one hero at a time from a queue of hero-key and friendship-gain pairs, with the hero's
 * model, grade icon and the gain as a percent. ShowPopup keeps the caller's list itself, not a
 * copy, and consumes it. Each click or escape takes the first pair, renders it and removes it, so
 * the caller's list ends empty. When the queue is empty the popup closes and opens the house
 * popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupAddHeroFriendship : csPopup
{
    #region PrivateVariables
    public Image     mHeroGradeImage = null;
    public Text      mAddValueText   = null;
    public GameObject mRenderBase    = null;

    private csCharacterRenderer mCharacterRenderer = null;

    /// <summary>
    /// Holds the caller's list after ShowPopup, and entries are removed from it as they are shown.
    /// </summary>
    private List<KeyValuePair<string, int>> mAddFriendshipInfoContainer = new List<KeyValuePair<string, int>>();
    #endregion

    #region Constructor
    public csPopupAddHeroFriendship()
    {
    }
    #endregion

    #region PublicMethod
    public void ShowPopup(csPopupController _popupController, List<KeyValuePair<string, int>> _addFriendshipInfoContainer, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);

        mAddFriendshipInfoContainer = _addFriendshipInfoContainer;

        ButtonActionClick();
    }

    public void RefreshUI(string _heroKey, int _addValue)
    {
        if (mCharacterRenderer)
        {
            UnityEngine.Object.Destroy(mCharacterRenderer.gameObject);
        }

        // The friendship cap is 200 for grade "A" and 100 for any other grade. For example, a gain
        // of 30 on an A hero shows "+15%" and on other grades "+30%".
        int friendShipMaxValue = csHeroInfoManager.GetCurrentHeroGrade(_heroKey) == "A" ? 200 : 100;

        mCharacterRenderer = csCharacterFactory.CreateCharacterRenderer(_heroKey, mRenderBase, true);
        if (mCharacterRenderer)
        {
            mCharacterRenderer.SetTrigger("Idle");
        }
        mHeroGradeImage.sprite = csUIResourcesUtill.Get_Hero_Grade_Icon_Sprite(csHeroInfoManager.GetCurrentHeroGrade(_heroKey));
        mAddValueText.text     = string.Format("+{0}%", (((float)_addValue) / ((float)friendShipMaxValue) * 100));
    }

    public void ButtonActionClick()
    {
        if (mAddFriendshipInfoContainer.Count > 0)
        {
            RefreshUI(mAddFriendshipInfoContainer[0].Key, mAddFriendshipInfoContainer[0].Value);
            // Removes the pair just shown. KeyValuePair compares by value, so the first equal pair
            // is removed, which is the one at index 0.
            mAddFriendshipInfoContainer.Remove(mAddFriendshipInfoContainer[0]);
        }
        else
        {
            this.CloseObject();
            mPopupController.ShowPopupHouse();
        }
    }

    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();

        ButtonActionClick();
    }
    #endregion
}
