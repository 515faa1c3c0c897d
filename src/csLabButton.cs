/*
 * Lobby button for one lab building, keyed by mLabKey. RefreshUI shows either the build base or
 * the lab base depending on the "<key>_Level" item count. It enables the exploit button only when
 * both hero slots of the building are filled. The popup buttons open a lab popup, passing this
 * component and a tag equal to the popup type. Listener reacts to the "Build" and "SetHero" tags,
 * adding or removing the building's buffs when heroes are set.
 */
using UnityEngine.UI;
using UnityEngine.Serialization;
using UnityEngine;

public class csLabButton : csEventReceiver
{

    public string           mLabKey = string.Empty;

    public Animator         mAnimator;
    public RectTransform    mButtonListPosition;
    public GameObject       mLabButtonBase;
    public GameObject       mLabBuildButtonBase;
    public GameObject       mButtonList;
    public Button           mExploitButton;

    void OnEnable()
    {
        // Re-evaluated each time the object becomes active, so the state reflects the current
        // level and heroes.
        RefreshUI();
    }

    public void RefreshUI()
    {
        mButtonList.gameObject.SetActive(false);

        // A level of zero or below means the lab is not built yet; with key K, item "K_Level" at 0
        // shows the build base.
        if (csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_Level", mLabKey)) <= (Valvivel.BigInteger)0)
        {
            mLabButtonBase.SetActive(false);
            mLabBuildButtonBase.SetActive(true);
        }
        else
        {
            mLabButtonBase.SetActive(true);
            mLabBuildButtonBase.SetActive(false);

            var tmpMainHeroKey = csHeroInfoManager.GetRegistedHeroOnBuilding(string.Format("{0}_{1}", mLabKey, 0));
            var tmpSubHeroKey = csHeroInfoManager.GetRegistedHeroOnBuilding(string.Format("{0}_{1}", mLabKey, 1));

            // The slots are "<key>_0" and "<key>_1"; an empty string from either slot disables the
            // button.
            mExploitButton.interactable = !(tmpMainHeroKey == string.Empty || tmpSubHeroKey == string.Empty);
        }
    }

    public void ButtonActionLab()
    {
        mButtonList.SetActive(true);
    }

    public void ButtonActionShowSetHeroPopup()
    {
        csMainGameController.GetMainGameController().mPopupController.ShowPopupLab(mLabKey, "SetHero", this, "SetHero");
    }

    public void ButtonActionShowUpgradePopup()
    {
        csMainGameController.GetMainGameController().mPopupController.ShowPopupLab(mLabKey, "Upgrade", this, "Upgrade");
    }

    public void ButtonActionShowFunctionPopup()
    {
        csMainGameController.GetMainGameController().mPopupController.ShowPopupLab(mLabKey, "Function", this, "Function");
    }

    public void ButtonActionCloseButtonList()
    {
        mAnimator.SetTrigger("Close");
        // The 0.4-second delay lets the Close animation play before the list is deactivated.
        Invoke("CloseButtonList", 0.4f);
    }

    public void CloseButtonList()
    {
        mButtonList.SetActive(false);
    }

    public void ButtonActionLab_Build()
    {
    }

    public override void Listener(string _tag = "", string _value = "")
    {
        base.Listener(_tag, _value);

        switch (_tag)
        {
            case "Build":
                if (_value == "true")
                {
                    mLabButtonBase.SetActive(true);
                    mLabBuildButtonBase.SetActive(false);
                }
                break;

            case "SetHero":
                // Only buildings whose Type column is "U" react to hero changes; other types fall
                // through with no effect.
                switch (csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Building, mLabKey)["Type"])
                {
                    case "U":
                        if (_value == "Add")
                        {
                            string tmpMainHeroKey = csHeroInfoManager.GetRegistedHeroOnBuilding(string.Format("{0}_{1}", mLabKey, 0));
                            string tmpSubHeroKey = csHeroInfoManager.GetRegistedHeroOnBuilding(string.Format("{0}_{1}", mLabKey, 1));

                            // Buffs are added only once both slots hold a hero; registering the
                            // first hero alone adds nothing.
                            if ((tmpMainHeroKey != string.Empty) && (tmpSubHeroKey != string.Empty))
                            {
                                var tmpBuffManager = csBuffManager.GetInstance();
                                // The Buff column is a ':'-separated list of Building_Function
                                // keys, each resolved to its row for a Buff_Key below.
                                var tmpBuff = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Building, mLabKey)["Buff"].Split(':');
                                var tmpBuildingFunction = csGameInfoManager.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Building_Function);

                                foreach (var tmpFunctionKey in tmpBuff)
                                {
                                    var tmpFunctionData = tmpBuildingFunction[tmpFunctionKey];
                                    var tmpBuffKey = tmpFunctionData["Buff_Key"];

                                    var tmpLevel = csCashItemInfoManager.GetInstance().GetItemCount(tmpFunctionKey + "_Level").IntValue();
                                    // The buff value comes from the column named "Lv" plus the
                                    // level. For example, function key F at level 2 adds its
                                    // Buff_Key with int.Parse of row "Lv2" and source
                                    // "Building_F". Level 0 adds nothing.
                                    if (tmpLevel > 0)
                                    {
                                        tmpBuffManager.AddBuff(tmpBuffKey, string.Empty, "Building_" + tmpFunctionKey, int.Parse(tmpFunctionData["Lv" + tmpLevel]), false);
                                    }

                                }
                            }
                        }
                        else if (_value == "Release")
                        {
                            var tmpBuff = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Building, mLabKey)["Buff"].Split(':');

                            var tmpBuildingFunction = csGameInfoManager.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Building_Function);
                            var tmpBuffManager = csBuffManager.GetInstance();

                            // Release removes the buff of every listed function, whatever its
                            // level, using the same "Building_" source tag as Add.
                            foreach (var tmpFunctionKey in tmpBuff)
                            {
                                var BuffKey = tmpBuildingFunction[tmpFunctionKey]["Buff_Key"];
                                tmpBuffManager.RemoveBuff(BuffKey, string.Empty, "Building_" + tmpFunctionKey, false);
                            }
                        }
                        break;
                }
                break;

            case "Upgrade":
                break;

            case "Function":
                break;
        }
    }
}
