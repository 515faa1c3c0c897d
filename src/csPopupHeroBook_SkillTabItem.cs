/*
 * One skill slot in the hero book: it shows the icon and type of a skill at its maximum level, or
 * a disabled icon when the slot has no skill. Tapping it forwards the key to the popup's skill
 * detail view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupHeroBook_SkillTabItem : MonoBehaviour
{

    public csPopupHeroBook mHeroBookPopupController;


    public Image mSkillIconImage;
    public Image mSkillTypeImage;

    public Text mSkillTypeText_Active;
    public Text mSkillTypeText_Passive;

    string mSkillKey = string.Empty;

    public void SetItemInfo(string _skillKey)
    {
        mSkillKey = _skillKey;

        // The table stores the text "null" for an empty slot; this shows the disabled icon and
        // hides both type labels.
        if (_skillKey == "null")
        {
            mSkillTypeText_Active.gameObject.SetActive(false);
            mSkillTypeText_Passive.gameObject.SetActive(false);

            mSkillIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconskill.assetBundle", "Ui_Icon_Skill_Disable");
            mSkillTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_SkillTabel");
            return;
        }

        Dictionary<string, string> tlevel1data = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, string.Format("{0}_{1}", _skillKey, 1));
        // The level 1 row holds Max_Level, used to fetch the top level row, e.g. Max_Level 5 reads
        // "key_5".
        Dictionary<string, string> tmaxdata = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, string.Format("{0}_{1}", _skillKey, tlevel1data[ "Max_Level"]));

        mSkillIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconskill.assetBundle", tmaxdata[ "Sk_Icon"]);

        // "move", "Battle" and "attack" all count as active skills; an unlisted type leaves the
        // type image and labels unchanged.
        switch (tmaxdata[ "Sk_Type"])
        {
            case "Passive":
                mSkillTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_SkillTabel_Passive");
                mSkillTypeText_Active.gameObject.SetActive(false);
                mSkillTypeText_Passive.gameObject.SetActive(true);
                break;
            case "move":
                mSkillTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_SkillTabel_Active");
                mSkillTypeText_Active.gameObject.SetActive(true);
                mSkillTypeText_Passive.gameObject.SetActive(false);
                break;
            case "Battle":
                mSkillTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_SkillTabel_Active");
                mSkillTypeText_Active.gameObject.SetActive(true);
                mSkillTypeText_Passive.gameObject.SetActive(false);
                break;
            case "attack":
                mSkillTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_SkillTabel_Active");
                mSkillTypeText_Active.gameObject.SetActive(true);
                mSkillTypeText_Passive.gameObject.SetActive(false);
                break;
        }
    }




    public void ShowSkillInfo()
    {
        // Slots never set or marked "null" ignore taps.
        if (mSkillKey != string.Empty && mSkillKey != "null")
        {
            mHeroBookPopupController.ShowSkillInfo(mSkillKey);
        }
    }
}
