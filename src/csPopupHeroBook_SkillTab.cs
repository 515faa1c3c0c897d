/*
 * Fills each skill slot of the hero book's skill tab from the hero's character info columns "Sk1",
 * "Sk2" and so on, one column per slot in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPopupHeroBook_SkillTab : MonoBehaviour
{

    public List<csPopupHeroBook_SkillTabItem> mItemList = new List<csPopupHeroBook_SkillTabItem>();




    public void SetSkillInfo( string _heroKey )
    {
        var spellData = csSingleton<csGameInfoManager>.GetInstance().GetHeroCharacterInfo(_heroKey);

        for (var i = 0; i < mItemList.Count;++i)
        {
            string skillKey = spellData[ "Sk" + (i + 1)];

            mItemList[i].SetItemInfo(skillKey);


        }






    }




}
