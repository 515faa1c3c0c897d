/*
 * Shows one box from an opening sequence together with the item it holds. SetBoxInfo stores the
 * box type and fills the item's grade, outline, background and icon sprites. StartOpenBoxAnimation
 * and OpenBox fire the animator's "Open" and "After" triggers, except for "Box_3". RefreshItemUI
 * maps the item key to sprites: three fixed currency keys are handled directly. Other keys are
 * dispatched by their prefix to the equipment, consumable, spell card or hero table.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupIngameOpenBox_Item : MonoBehaviour
{
    public Animator mAnimator = null;

    public Image mBoxImage_Top = null;

    public Image mBoxImage_Bottom = null;

    public Image mItemBgImage = null;

    public Image mItemImage = null;

    public Image mItemOutLineImage = null;

    public Image mItemGradeImage = null;

    string mBoxKey = string.Empty;

    public string GetBoxKey()
    {
        return mBoxKey;
    }

    /// <summary>
    /// An empty item key skips the refresh, so the item sprites keep whatever they showed before.
    /// </summary>
    public void SetBoxInfo(string _boxKey, string _itemKey, int _itemCount)
    {
        mBoxKey = _boxKey;

        if (_itemKey != string.Empty)
        {
            RefreshItemUI(_itemKey, _itemCount);
        }
    }

    public void StartOpenBoxAnimation()
    {
        // "Box_3" boxes get no animator trigger in either step.
        if (mBoxKey != "Box_3")
        {
            mAnimator.SetTrigger("Open");
        }
    }

    /// <summary>
    /// Fires the second animation step. It is meant to follow StartOpenBoxAnimation on the same
    /// box.
    /// </summary>
    public void OpenBox()
    {
        if (mBoxKey != "Box_3")
        {
            mAnimator.SetTrigger("After");
        }
    }

    public void RefreshItemUI(string _itemKey, int _count)
    {
        // Badge, gold and gem all use the fixed "C" grade frame and differ only in their icon.
        switch (_itemKey)
        {
            case "PLAYER_BADGE":
                {
                    mItemGradeImage.sprite = csUIResourcesUtill.Get_Hero_Grade_Icon_Sprite("C");
                    mItemOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itemoutline_C");
                    mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_C");

                    mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Honor");
                }
                break;

            case "PLAYER_GOLD":
                {
                    mItemGradeImage.sprite = csUIResourcesUtill.Get_Hero_Grade_Icon_Sprite("C");
                    mItemOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itemoutline_C");
                    mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_C");

                    mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Coin");
                }
                break;

            case "PLAYER_GEM":
                {
                    mItemGradeImage.sprite = csUIResourcesUtill.Get_Hero_Grade_Icon_Sprite("C");
                    mItemOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itemoutline_C");
                    mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_C");

                    mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Diamond");
                }
                break;

            default:
                {
                    // The text before the first underscore picks the table, so "Eq_..." reads
                    // equipment and "Item_..." reads consumables. An unknown prefix, or a key with
                    // no row in its table, leaves every sprite unchanged.
                    string[] _keySplitArray = _itemKey.Split('_');
                    switch (_keySplitArray[0])
                    {
                        case "Eq":
                            {
                                Dictionary<string, string> _itemInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, _itemKey);
                                if (_itemInfo != null)
                                {
                                    string _grade = csEquipInfoManager.GetCurrentEquipGrade(_itemKey);

                                    mItemGradeImage.sprite = csUIResourcesUtill.Get_Hero_Grade_Icon_Sprite(_grade);
                                    // Frame sprite names are built from the grade code, so grade
                                    // "R" loads "Ui_Icon_Itemoutline_R" and "Ui_Icon_Itembg_R".
                                    mItemOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itemoutline_" + _grade);
                                    mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_" + csEquipInfoManager.GetCurrentEquipGrade(_itemKey));

                                    mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", _itemInfo["Icon"]);
                                }
                            }
                            break;

                        case "Item":
                            {
                                Dictionary<string, string> _itemInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Consumption_Item, _itemKey);
                                if (_itemInfo != null)
                                {
                                    // Consumables take their grade from the row's Class column
                                    // instead of a grade lookup.
                                    mItemGradeImage.sprite = csUIResourcesUtill.Get_Hero_Grade_Icon_Sprite(_itemInfo["Class"]);
                                    mItemOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itemoutline_" + _itemInfo["Class"]);
                                    mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_" + _itemInfo["Class"]);

                                    mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", _itemInfo["Icon"]);
                                }
                            }
                            break;

                        case "Re":
                            {
                                Dictionary<string, string> _itemInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card, _itemKey);
                                if (_itemInfo != null)
                                {
                                    // Spell card rewards use the fixed "C" frame and the plain
                                    // "Ui_Icon_ItemBg" background. Their icon loads from
                                    // commonuinew.assetBundle, not from iconitem.assetBundle.
                                    mItemGradeImage.sprite = csUIResourcesUtill.Get_Hero_Grade_Icon_Sprite("C");
                                    mItemOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itemoutline_C");
                                    mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ItemBg");

                                    mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", _itemInfo["Icon"]);
                                }
                            }
                            break;

                        case "Hero":
                            {
                                Dictionary<string, string> _itemInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _itemKey);
                                if (_itemInfo != null)
                                {
                                    // Heroes use the hero's current grade for the frame and the
                                    // row's Post_Image column for the icon.
                                    string _grade = csHeroInfoManager.GetCurrentHeroGrade(_itemKey);
                                    mItemGradeImage.sprite = csUIResourcesUtill.Get_Hero_Grade_Icon_Sprite(_grade);
                                    mItemOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itemoutline_" + _grade);
                                    mItemBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_" + _grade);

                                    mItemImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", _itemInfo["Post_Image"]);
                                }
                            }
                            break;
                    }
                }
                break;
        }
    }
}
