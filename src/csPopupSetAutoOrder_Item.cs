/*
 * One row of the auto-order popup, showing the reward card type held at one priority slot. SetInfo
 * reads the slot's saved type name from player storage. Without a saved name, slots 0 to 2 default
 * to new hero, hero level up and add buff. RefreshUI then draws the background, icon and localized
 * name for that type. The left and right buttons step the type through the integer values 0 to 7
 * with wraparound and skip any type held by the controller's other rows, so no two rows show the
 * same type. The detail button shows a description, works out castle HP and defense figures from
 * the current field's castle table, and hides itself after three real-time seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupSetAutoOrder_Item : MonoBehaviour
{
    public csPopupSetAutoOrder mPopupController = null;

    public Image mCardImage = null;
    public Image mIconImage = null;
    public Text mCardNameText = null;
    public GameObject mDetailBase = null;
    public Text mCardDetailText = null;

    private int mIndex;
    /// <summary>
    /// REWARD_CARD_TYPE_END means no type yet. A slot index above 2 with nothing saved keeps it,
    /// and RefreshUI has no case for it, so the card visuals are left as they were.
    /// </summary>
    private csPopupSelectRewardCard_Item.REWARD_CARD_TYPE mRewardCardType = csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_END;


    /// <summary>
    /// Sibling rows call this to collect the types already taken before stepping their own type.
    /// </summary>
    public csPopupSelectRewardCard_Item.REWARD_CARD_TYPE GetCardType()
    {
        return mRewardCardType;
    }

    public void SetInfo(int _index)
    {
        mIndex = _index;
        // Each slot has its own key, for example "SavedAutoSelectOrder_1" for index 1. A non-empty
        // value is parsed back to the enum by name.
        string savedString =  csPlayerSecure.GetInstance().GetString(string.Format("SavedAutoSelectOrder_{0}", _index));
        if (savedString == string.Empty)
        {
            switch (mIndex)
            {
                case 0:
                    mRewardCardType = csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_NEW_HERO;
                    break;
                case 1:
                    mRewardCardType = csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_HERO_LEVEL_UP;
                    break;
                case 2:
                    mRewardCardType = csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_BUFF;
                    break;
            }
        }
        else
        {
            mRewardCardType = csStaticValue.ParseEnum<csPopupSelectRewardCard_Item.REWARD_CARD_TYPE>(savedString);
        }
        RefreshUI();
    }

    /// <summary>
    /// Each case sets a background, an icon and a name. Several types share the same sprite pair,
    /// for example LEVEL_UP_ALL and HERO_LEVEL_UP, so only the name text tells them apart.
    /// </summary>
    private void RefreshUI()
    {
        switch (mRewardCardType)
        {
            case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_NEW_HERO:
                mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Bg_RewardCard");

                mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Icon_RewardCard05");

                mCardNameText.text = LO.String("Key_1411");
                break;
            case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_HERO_COMPOSE:
                mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Bg_RewardCard");

                mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Icon_RewardCard06");

                mCardNameText.text = LO.String("Key_1412");
                break;
            case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_HERO_LEVEL_UP:
                mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Bg_RewardCard01");

                mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Icon_RewardCard01");

                mCardNameText.text = LO.String("Key_1413");
                break;
            case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_MANA_LEVEL_UP:
                mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Bg_RewardCard02");

                mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Icon_RewardCard02");

                mCardNameText.text = LO.String("Key_1414");
                break;
            case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_TILE:
                mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Bg_RewardCard02");

                mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Icon_RewardCard03");

                mCardNameText.text = LO.String("Key_1415");
                break;
            case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_HEAL:
                mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Bg_RewardCard03");

                mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Icon_RewardCard10");

                mCardNameText.text = LO.String("Key_1416");
                break;
            case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_BUFF:
                mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Bg_RewardCard01");

                mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Icon_RewardCard");

                mCardNameText.text = LO.String("Key_1417");
                break;
            case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_NEW_SPELLCARD:
                mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Bg_RewardCard");

                mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Icon_RewardCard04");

                mCardNameText.text = LO.String("Key_1561");
                break;
            case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_WEALTH:
                // For the wealth card, the icon comes from a castle box table chosen by the
                // current field type, with one entry per stage key.
                int stage = 0;
                IDictionary<string, string> boxData = null;

                csGameInfoManager.TABLEKEY tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_END;
                csStageController.STAGETYPE fieldKey = csPlayGameController.GetInstance().mStageController.GetFieldType();
                switch (fieldKey)
                {
                    case csStageController.STAGETYPE.STAGETYPE_GRASS:
                        tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Castle_Box;
                        break;

                    case csStageController.STAGETYPE.STAGETYPE_DESERT:
                        tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Castle_Box;
                        break;

                    case csStageController.STAGETYPE.STAGETYPE_SNOWY:
                        tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Castle_Box;
                        break;

                    case csStageController.STAGETYPE.STAGETYPE_FANTASY:
                        tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Castle_Box;
                        break;

                    case csStageController.STAGETYPE.STAGETYPE_LAVA:
                        tableKey = csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Castle_Box;
                        break;
                }

                // The first entry enumerated is taken as the starting choice. Later stages at or
                // above the current wave number replace it only if they are lower, and stages
                // below it only if they are higher, so the result depends on enumeration order.
                // Example: with stages enumerated as 30, 20, 10 and wave index 14 (wave 15), 30 is
                // the start, 20 replaces it since 15 <= 20 and 20 < 30, and 10 fails 20 < 10,
                // leaving 20.
                foreach (KeyValuePair<string, Dictionary<string, string>> pair in csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(tableKey))
                {
                    if (boxData == null)
                    {
                        stage = int.Parse(pair.Key);
                        boxData = pair.Value;
                        continue;
                    }

                    int pairStage = int.Parse(pair.Key);

                    // GetWaveIndex is offset by one so that the wave number is compared against
                    // the stage keys.
                    if ((csPlayGameController.GetInstance().mStageController.GetWaveIndex() + 1) <= pairStage)
                    {
                        if (pairStage < stage)
                        {
                            stage = pairStage;
                            boxData = pair.Value;
                        }
                    }
                    else
                    {
                        if (stage < pairStage)
                        {
                            stage = pairStage;
                            boxData = pair.Value;
                        }
                    }
                }
                mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Bg_RewardCard");

                // With an empty table, boxData stays null and the icon keeps its previous sprite.
                if (boxData != null)
                {
                    mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                        "ingameui.assetBundle",
                        boxData["Icon"]);
                }

                mCardNameText.text = LO.String("Key_1562");
                break;
            case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_CASTLE_HP:
                mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Bg_RewardCard02");

                mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Icon_RewardCard11");

                mCardNameText.text = LO.String("Key_1609");
                break;
            case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_CASTLE_DEF:
                mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Bg_RewardCard02");

                mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Icon_RewardCard11");

                mCardNameText.text = LO.String("Key_1610");
                break;
            case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_LEVEL_UP_ALL:
                mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Bg_RewardCard01");

                mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Icon_RewardCard01");

                mCardNameText.text = LO.String("Key_1611");
                break;
            case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_LEVEL_UP_SPELLCARD_ALL:
                mCardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Bg_RewardCard");

                mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(
                    "ingameui.assetBundle",
                    "Ui_Icon_RewardCard04");

                mCardNameText.text = LO.String("Key_1612");
                break;
        }
    }

    public void ButtonActionLeft()
    {
        List<csPopupSelectRewardCard_Item.REWARD_CARD_TYPE> cardTypeList = new List<csPopupSelectRewardCard_Item.REWARD_CARD_TYPE>();
        // The row's own entry is excluded, so its current type does not block stepping away from
        // itself.
        foreach (csPopupSetAutoOrder_Item item in mPopupController.mItemList)
        {
            if (item != this)
            {
                cardTypeList.Add(item.GetCardType());
            }
        }

        // Only value 0 can go negative here, and it wraps to -1 + 8 = 7; any other value just
        // drops by one.
        if (((int)mRewardCardType - 1) < 0)
        {
            mRewardCardType = (csPopupSelectRewardCard_Item.REWARD_CARD_TYPE)(((int)mRewardCardType - 1) + 8);
        }
        else
        {
            mRewardCardType = (csPopupSelectRewardCard_Item.REWARD_CARD_TYPE)(((int)(mRewardCardType - 1)) % 8);
        }
            
        // Keeps stepping back past taken types. Example: from 2, with the other rows holding 1 and
        // 0, it moves to 1, then 0, then wraps to 7.
        while(cardTypeList.Contains(mRewardCardType))
        {
            if (((int)mRewardCardType - 1) < 0)
            {
                mRewardCardType = (csPopupSelectRewardCard_Item.REWARD_CARD_TYPE)(((int)mRewardCardType - 1) + 8);
            }
            else
            {
                mRewardCardType = (csPopupSelectRewardCard_Item.REWARD_CARD_TYPE)(((int)(mRewardCardType - 1)) % 8);
            }
        }

        RefreshUI();
    }

    public void ButtonActionRight()
    {
        List<csPopupSelectRewardCard_Item.REWARD_CARD_TYPE> cardTypeList = new List<csPopupSelectRewardCard_Item.REWARD_CARD_TYPE>();
        foreach (csPopupSetAutoOrder_Item item in mPopupController.mItemList)
        {
            if (item != this)
            {
                cardTypeList.Add(item.GetCardType());
            }
        }

        // Stepping forward wraps with % 8, so 7 goes to 0; the loop below skips types held by
        // other rows in the same way.
        mRewardCardType = (csPopupSelectRewardCard_Item.REWARD_CARD_TYPE)(((int)(mRewardCardType + 1)) % 8);

        while(cardTypeList.Contains(mRewardCardType))
        {
            mRewardCardType = (csPopupSelectRewardCard_Item.REWARD_CARD_TYPE)(((int)(mRewardCardType + 1)) % 8);
        }

        RefreshUI();
    }

    /// <summary>
    /// Pressing while the detail is open closes it early and cancels the pending auto-hide.
    /// </summary>
    public void ButtonActionShowDetail()
    {
        if (mDetailBase.active)
        {
            mDetailBase.SetActive(false);
            // Stopping by name works only for a coroutine started with the string overload, which
            // is why StartCoroutine below passes "HideDetail" as a string.
            StopCoroutine("HideDetail");
        }
        else
        {
            mDetailBase.SetActive(true);
            switch (mRewardCardType)
            {
                case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_BUFF:
                    mCardDetailText.text = LO.String("Key_1714");
                    break;
                case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_CASTLE_DEF:
                    // Castle defense details read the castle table row for the current field type.
                    IDictionary<string, string> data = null;
                    csStageController.STAGETYPE fieldKey = csPlayGameController.GetInstance().mStageController.GetFieldType();
                    switch (fieldKey)
                    {
                        case csStageController.STAGETYPE.STAGETYPE_GRASS:
                            data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Gress");
                            break;

                        case csStageController.STAGETYPE.STAGETYPE_DESERT:
                            data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Desert");
                            break;

                        case csStageController.STAGETYPE.STAGETYPE_SNOWY:
                            data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Snowy");
                            break;

                        case csStageController.STAGETYPE.STAGETYPE_FANTASY:
                            data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Fantasy");
                            break;

                        case csStageController.STAGETYPE.STAGETYPE_LAVA:
                            data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Lava");
                            break;
                    }
                    int defLevel = csPlayGameController.GetInstance().mTopUIBase.mCastleHP.GetDefLevel();
                    // Level 1 shows the base value and each level adds one increment; for example,
                    // Castle_Def 10, Castle_Def_Inc 3 and level 2 give current 10 + 3*1 = 13 and
                    // next 10 + 3*2 = 16.
                    int curDef = int.Parse(data["Castle_Def"]) + (int.Parse(data["Castle_Def_Inc"])* (defLevel - 1));
                    int nextDef = int.Parse(data["Castle_Def"]) + (int.Parse(data["Castle_Def_Inc"])* (defLevel +0));
                    mCardDetailText.text = string.Format(LO.String("Key_1722"), curDef, nextDef);
                    break;
                case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_CASTLE_HP:
                    // data and fieldKey are assigned, not redeclared, because all sections of a C#
                    // switch share one scope with the defense case above.
                    data = null;
                    fieldKey = csPlayGameController.GetInstance().mStageController.GetFieldType();
                    switch (fieldKey)
                    {
                        case csStageController.STAGETYPE.STAGETYPE_GRASS:
                            data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Gress");
                            break;

                        case csStageController.STAGETYPE.STAGETYPE_DESERT:
                            data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Desert");
                            break;

                        case csStageController.STAGETYPE.STAGETYPE_SNOWY:
                            data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Snowy");
                            break;

                        case csStageController.STAGETYPE.STAGETYPE_FANTASY:
                            data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Fantasy");
                            break;

                        case csStageController.STAGETYPE.STAGETYPE_LAVA:
                            data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, "Siege_Lava");
                            break;
                    }
                    int hpLevel = csPlayGameController.GetInstance().mTopUIBase.mCastleHP.GetHpLevel();
                    // The same level formula applies to HP. For example, Castle_Hp 100,
                    // Castle_Hp_Inc 20 and level 3 give current 140 and next 160.
                    int curHp = int.Parse(data["Castle_Hp"]) + (int.Parse(data["Castle_Hp_Inc"])* (hpLevel - 1));
                    int nextHp = int.Parse(data["Castle_Hp"]) + (int.Parse(data["Castle_Hp_Inc"])* (hpLevel +0));
                    mCardDetailText.text = string.Format(LO.String("Key_1721"), curHp, nextHp);
                    break;
                case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_TILE:
                    mCardDetailText.text = LO.String("Key_1716");
                    break;
                case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_HEAL:
                    mCardDetailText.text = LO.String("Key_1715");
                    break;
                case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_HERO_COMPOSE:
                    mCardDetailText.text = LO.String("Key_1712");
                    break;
                case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_HERO_LEVEL_UP:
                    mCardDetailText.text = LO.String("Key_1717");
                    break;
                case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_LEVEL_UP_ALL:
                    mCardDetailText.text = LO.String("Key_1720");
                    break;
                case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_LEVEL_UP_SPELLCARD_ALL:
                    mCardDetailText.text = LO.String("Key_1719");
                    break;
                case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_MANA_LEVEL_UP:
                    mCardDetailText.text = LO.String("Key_1816");
                    break;
                case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_NEW_HERO:
                    mCardDetailText.text = LO.String("Key_1711");
                    break;
                case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_NEW_SPELLCARD:
                    mCardDetailText.text = LO.String("Key_1713");
                    break;
                case csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_WEALTH:
                    mCardDetailText.text = LO.String("Key_1718");
                    break;
            }
            // WaitForSecondsRealtime ignores Time.timeScale, so the detail still hides after 3
            // seconds while the game is paused.
            StartCoroutine("HideDetail");
        }
    }

    private IEnumerator HideDetail()
    {
        yield return new WaitForSecondsRealtime(3.0f);
        mDetailBase.SetActive(false);
    }
}
