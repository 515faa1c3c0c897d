/*
 * Shows a hero card icon from a hero icon key. The third underscore segment is the grade, and the
 * key without it is looked up in the hero table to get the hero sprite. The grade picks the
 * background, outline and grade icon.
 */
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupWorldMap_RankingScoreBoardItemBox : MonoBehaviour
{
    public Image mTypicalCharacterBackgroundImage;
    public Image mTypicalCharacterHeroImage;
    public Image mTypicalCharacterOutLineImage;
    public Image mTypicalCharacterGradeImage;

    public void SetMatchingResultItem(string _heroKey)
    {
        // The key needs at least three underscore segments, or indexing the third one throws.
        string[] splitIconKey = _heroKey.Split('_');
        string defaultCharType = splitIconKey[2];
        // Removes the grade and its underscore from the end. For "a_b_R", length 5 and count 2
        // give start 3, which leaves "a_b".
        string iconKey = _heroKey.Remove(_heroKey.Length - (defaultCharType.Length + 1), defaultCharType.Length + 1); // default_cha_icon 뒤에 _C  _R 제거.

        Dictionary<string, string> heroInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, iconKey);
        // The table row's Img_Key names the sprite, so the hero shown comes from the table rather
        // than from the key itself.
        string iconKey2 = heroInfo["Img_Key"];
        mTypicalCharacterHeroImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", iconKey2);

        #region HeroCard_bg
        // Grades are matched case-sensitively, including the two-letter "Ex". An unlisted grade
        // keeps the previous background and outline sprites.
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

        // The grade icon is set for every key, even one that matched no case above, to whatever
        // the helper returns for that grade string.
        mTypicalCharacterGradeImage.sprite = csUIResourcesUtill.Get_Hero_Grade_Icon_Sprite(defaultCharType);
    }
}
