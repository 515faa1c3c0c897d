/*
 * Confirms entry into a siege run. The popup shows caller-supplied text, and on OK it reads the
 * saved siege field type and copies honor and resistance values from the first row of that field's
 * castle table into item counts. It then switches the play mode to Infinity and opens hero
 * selection for that stage type. The three item counts are written on both branches, falling back
 * to zero when no row is found, so values from an earlier siege never carry over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Valvivel.JSON;

public class csPopupReturnSiege : csPopup
{
	public Text mTitleText;
	public Text mDescText;

    public void ShowPopup(csPopupController _popupController, string _titleText, string _descText, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);
        mTitleText.text = _titleText;
        mDescText.text = _descText;
	}

	public override void ButtonActionEscape()
	{
		base.ButtonActionEscape();
		CloseObject();
	}

	public void ButtonActionOK()
	{
        Dictionary<string, string> _List = null;

        // Expects a saved siege entry whose FieldType string names a STAGETYPE member. ParseEnum
        // turns it into the enum used by the switch and by hero selection.
        JSONObject SaveData = csPlayerSecure.GetInstance().GetJsonObject("SiegeSavedData");
        string m_StageType = SaveData.GetField("FieldType").str;

        csStageController.STAGETYPE enStageType = csStaticValue.ParseEnum<csStageController.STAGETYPE>(m_StageType);

        switch (enStageType)
        {
            case csStageController.STAGETYPE.STAGETYPE_GRASS:
                // The loop breaks on its first pass, so only the first row the table container
                // yields is used; an empty table leaves _List null.
                foreach (var v in csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Castle_Information))
                {
                    _List = v.Value;
                    break;
                }
                break;
            case csStageController.STAGETYPE.STAGETYPE_DESERT:
                foreach (var v in csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Castle_Information))
                {
                    _List = v.Value;
                    break;
                }
                break;
            case csStageController.STAGETYPE.STAGETYPE_SNOWY:
                foreach (var v in csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Castle_Information))
                {
                    _List = v.Value;
                    break;
                }
                break;
            case csStageController.STAGETYPE.STAGETYPE_FANTASY:
                foreach (var v in csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Castle_Information))
                {
                    _List = v.Value;
                    break;
                }
                break;
            case csStageController.STAGETYPE.STAGETYPE_LAVA:
                foreach (var v in csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Castle_Information))
                {
                    _List = v.Value;
                    break;
                }
                break;
        }
        // A stage type outside the five cases, such as STAGETYPE_END, also reaches here with _List
        // null. The table cells go through int.Parse, which throws on a value that is not an
        // integer.
        if (_List != null)
        {
            csCashItemInfoManager.GetInstance().SetItemCount("SigeAddHonor", int.Parse(_List["Honnor_Plus"]));
            csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AD", int.Parse(_List["Armor"]));
            csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AP", int.Parse(_List["Magic"]));
        }
        else
        {
            csCashItemInfoManager.GetInstance().SetItemCount("SigeAddHonor", 0);
            csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AD", 0);
            csCashItemInfoManager.GetInstance().SetItemCount("FieldResist_AP", 0);
        }

        // Play mode is set before hero selection opens, and this popup closes last.
        csPlayerSecure.GetInstance().SetString("PlayGameMode", "Infinity");
        mPopupController.ShowPopupSelectHero(enStageType, true, null, string.Empty);
        CloseObject();
	}

	public override void CloseObject()
	{
		base.CloseObject();
	}
}
