/*
 * Fills one row of the infinite scroll view with up to six hero buttons. It takes heroes from the
 * compose controller's unlocked list by row index, resets each button to state 0, and registers it
 * back with that controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using OneP.InfinityScrollView;

using Valvivel.JSON;

public class csPopupIngameHeroButton_Row : InfinityBaseItem
{   
    public csPopupComposeHero_Select mSelectComposeHeroController = null;

    public List<csPopupIngameHeroButton> mButtonList = new List<csPopupIngameHeroButton>();

    public override void Reload(InfinityScrollView infinity, int _index)
    {
        base.Reload(infinity, _index);

        JSONObject _jsonObject = mSelectComposeHeroController.GetUnlockedHeroList();

        // Each row covers six consecutive entries, so row 2 covers entries 12 through 17.
        // mButtonList must hold at least six buttons.
        int _startIndex = _index * 6;

        // Rows past the end of the list hide themselves, since the scroll view may reload more
        // rows than the list needs.
        if (_startIndex >= _jsonObject.Count)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);

            for (int i = 0; i < 6; ++i)
            {
                int _checkIndex = _startIndex + i;

                if (_checkIndex < _jsonObject.Count)
                {
                    mButtonList[i].gameObject.SetActive(true);

                    // The compose controller acts both as the source of the list and as the click
                    // listener for each button.
                    mButtonList[i].SetItemInfo(_jsonObject.list[_checkIndex], mSelectComposeHeroController);
                    mButtonList[i].RefreshButtonState(0);

                    mSelectComposeHeroController.AddButton(mButtonList[i]);
                }
                else
                {
                    // Slots past the last hero in a partial row are hidden.
                    mButtonList[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
