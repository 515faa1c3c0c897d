/*
 * Fills one slot of the match result popup with a player's representative hero card, or shows the
 * empty placeholder when given null. A filled slot takes the hero icon key from the entry and
 * splits off its grade. It looks up the rest of the key in the hero table to get the sprite name,
 * then picks background and outline sprites by grade, all from the iconcharacter bundle.
 */
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupWorldMap_MatchingResultItem : MonoBehaviour
{
    /// <summary>
    /// Shown for a filled slot. SetMatchingResultItem sets mEmptyBase to the opposite state in both
    /// branches.
    /// </summary>
    public GameObject mOnBase;

    public Image mTypicalCharacterBackgroundImage;
    public Image mTypicalCharacterHeroImage;
    public Image mTypicalCharacterOutLineImage;

    public GameObject mEmptyBase;

    public void SetMatchingResultItem(Dictionary<string, string> _info)
    {
        // Null marks a slot with no player. Only the two bases are toggled; the card images keep
        // their last sprites but are hidden under mOnBase.
        if (_info == null)
        {
            mOnBase.SetActive(false);
            mEmptyBase.SetActive(true);
        }
        else
        {
            mOnBase.SetActive(true);
            mEmptyBase.SetActive(false);

            // DEFAULT_CHA_ICON is underscore-separated and needs at least three segments. The
            // third segment is the grade letter(s), and dropping it with its separator gives the
            // hero table key. For example, "a_b_R" gives grade "R" and key "a_b".
            string iconKey = _info["DEFAULT_CHA_ICON"];
            string[] splitIconKey = iconKey.Split('_');
            string defaultCharType = splitIconKey[2];
            // Remove with one argument cuts everything from that index to the end. This drops the
            // grade and its underscore only when the grade is the last segment.
            iconKey = iconKey.Remove(iconKey.Length - defaultCharType.Length - 1); // default_cha_icon 뒤에 _C  _R 제거.

            // The stripped key is the lookup key into the hero table. The row's Img_Key, not the
            // icon key itself, names the hero sprite that is loaded.
            Dictionary<string, string> heroInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, iconKey);
            string iconKey2 = heroInfo["Img_Key"];
            mTypicalCharacterHeroImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", iconKey2);

            #region HeroCard_bg
            // Grades are matched case-sensitively, including the two-letter "Ex". Any other grade
            // matches no case and leaves the background and outline with their previous sprites.
            // This matters because ShowMatchingReward reuses the same slots for every result.
            switch (defaultCharType)
            {
                case "C":
                    mTypicalCharacterBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_common");
                    mTypicalCharacterOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_common");
                    break;
                case "R":
                    mTypicalCharacterBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_rare");
                    mTypicalCharacterOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_rare");
                    break;
                case "E":
                    mTypicalCharacterBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_epic");
                    mTypicalCharacterOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_epic");
                    break;
                case "U":
                    mTypicalCharacterBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_unique");
                    mTypicalCharacterOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_unique");
                    break;
                case "L":
                    mTypicalCharacterBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_legend");
                    mTypicalCharacterOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_legend");
                    break;
                case "Ex":
                    mTypicalCharacterBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_EX");
                    mTypicalCharacterOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_EX");
                    break;
            }
            #endregion
        }
    }
}
