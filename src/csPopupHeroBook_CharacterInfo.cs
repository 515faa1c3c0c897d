/*
 * Fills the hero book detail panel for one hero: role icon and label, attack kind and damage kind
 * from the character info row, then maximum level and the stats taken at that level. Codes not
 * listed in a switch leave that label showing whatever was set for the previous hero.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPopupHeroBook_CharacterInfo : MonoBehaviour
{
    public UnityEngine.UI.Image mHeroTypeImage;

    public UnityEngine.UI.Text mHeroTypeText;
    public UnityEngine.UI.Text mHeroAtkTypeText;
    public UnityEngine.UI.Text mHeroMoveTypeText;
    public UnityEngine.UI.Text mHeroMaxLevelText;

    public UnityEngine.UI.Text mHeroHpText;
    public UnityEngine.UI.Text mHeroAtkDamageText;
    public UnityEngine.UI.Text mHeroCriticalPercentText;
    public UnityEngine.UI.Text mHeroDefText;
    public UnityEngine.UI.Text mHeroAtkSpeedText;


    public void RefreshInfoData( string _heroKey )
    {

        Dictionary<string, string> characterInfo = csSingleton<csGameInfoManager>.GetInstance().GetHeroCharacterInfo(_heroKey);



        //▶ 영웅 타입
        mHeroTypeImage.sprite = csUIResourcesUtill.Get_Hero_Type_Icon_Sprite(characterInfo[ "Role"]);


        // Role codes A, D, S and H each map to one localized role label.
        switch (characterInfo[ "Role"])
        {
            case "A":
                {
                    mHeroTypeText.text = LO.String("Key_0970"); //근딜
                }
                break;
            case "D":
                {
                    mHeroTypeText.text = LO.String("Key_0971");
                }
                break;
            case "S":
                {
                    mHeroTypeText.text = LO.String("Key_0972");
                }
                break;
            case "H":
                {
                    mHeroTypeText.text = LO.String("Key_0973");
                }
                break;
        }

        //▶ 영웅 공격 DAMAGE TYPE
        switch (characterInfo[ "Att_Type"])
        {
            case "Arrow":
                mHeroMoveTypeText.text = LO.String("Key_0090"); break;
            case "Sword":
                mHeroMoveTypeText.text = LO.String("Key_0091"); break;
            case "Spear":
                mHeroMoveTypeText.text = LO.String("Key_0092"); break;
            case "Magic1":
                mHeroMoveTypeText.text = LO.String("Key_0093"); break;
            case "Heal":
                mHeroMoveTypeText.text = LO.String("Key_0094"); break;
            case "Hook":
                mHeroMoveTypeText.text = LO.String("Key_0095"); break;
            case "Bullet":
                mHeroMoveTypeText.text = LO.String("Key_0096"); break;
        }

        //▶ 영웅 공격 타입
        switch (characterInfo[ "Att_Pro"])
        {
            case "AD":
                mHeroAtkTypeText.text = LO.String("Key_0974"); break; //물리
            case "AP":
                mHeroAtkTypeText.text = LO.String("Key_0975"); break; //마법
        }


        //maxLV
        mHeroMaxLevelText.text = csHeroInfoManager.GetMaxLevel(_heroKey).ToString();

        //hp
        mHeroHpText.text = csHeroInfoManager.GetValue_MaxLevel(_heroKey, csHeroInfoManager.mKey_Hp).ToString();

        //방어력
        mHeroDefText.text = csHeroInfoManager.GetValue_MaxLevel(_heroKey, csHeroInfoManager.mKey_Def).ToString();

        //공격력
        mHeroAtkDamageText.text = csHeroInfoManager.GetValue_MaxLevel(_heroKey, csHeroInfoManager.mKey_AtkDamage).ToString();

        //치명타 확률
        mHeroCriticalPercentText.text = csHeroInfoManager.GetValue_MaxLevel(_heroKey, csHeroInfoManager.mKey_CriticalPercent).ToString();

        //공속
        mHeroAtkSpeedText.text = csHeroInfoManager.GetValue_MaxLevel(_heroKey, csHeroInfoManager.mKey_AtkSpeed).ToString();


    }
}
