/*
 * Puts a hero's localized story text from the hero table into the story tab.
 */
using UnityEngine;

public class csPopupHeroBook_StoryTab : MonoBehaviour
{

    public UnityEngine.UI.Text mStoryText;

    public void SetStoryInfo(string _heroKey)
    {
        var info = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _heroKey);

        string tempString = LO.String(info[ "Desc"]);

        mStoryText.text = tempString;
    }
}
