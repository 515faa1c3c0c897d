/*
 * One lab entry in the lab field. RefreshUI shows the lab's level and name and greys the icon
 * while the lab is unbuilt. The button opens a build popup or an upgrade popup depending on that
 * level. Listener brightens the icon when a "Build" result of "true" arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class csLabFieldItem : csEventReceiver {

    public Text         mNameText;
    public Image        mLabIconImage;
    public GameObject   mBuildIcon;

    public string       mLabKey = string.Empty;

	public void RefreshUI()
    {
        var tmpData = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Building, mLabKey);
        
        // Produces, for example, "LV 3" in orange followed by the table's name for the lab.
        mNameText.text = string.Format("<color=#ffba00>LV {0}</color> {1}", csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_Level", mLabKey)), tmpData["Name"].String());

        if (csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_Level", mLabKey)) <= (Valvivel.BigInteger)0)
        {
            // Unbuilt (level 0 or below): the icon is tinted grey and the build marker is shown.
            mLabIconImage.color = new Color(0.39f, 0.39f, 0.39f);
            mBuildIcon.SetActive(true);
        }
        else
        {
            mLabIconImage.color = Color.white;
            mBuildIcon.SetActive(false);
        }
    }

    public void ButtonActionLabFieldItem()
    {
        int tmpLv = csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_Level", mLabKey)).IntValue();

        // The same level test as RefreshUI decides between the build popup and the upgrade popup.
        if (tmpLv <= 0)
        {
            csMainGameController.GetMainGameController().mPopupController.ShowPopupLabBuild(this);
        }
        else
        {
            csMainGameController.GetMainGameController().mPopupController.ShowPopupLab(mLabKey, "Upgrade", this, "Upgrade");
        }
    }

    public override void Listener(string _tag = "", string _value = "")
    {
        base.Listener(_tag, _value);

        switch(_tag)
        {
            case "Build":
                if(_value == "true")
                {
                    mLabIconImage.color = Color.white;
                    // The name text keeps its old level until RefreshUI runs again.
                    mBuildIcon.SetActive(false);
                }
                break;
            case "Upgrade":
                break;
            case "Function":
                break;
        }
    }
}
