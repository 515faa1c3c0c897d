/*
 * Shows one ranking summary: a rank icon chosen by rank letter, the player's nickname and their
 * point total. It hides itself when given null.
 */
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupWorldMap_RankingInfoBox : MonoBehaviour
{
    public Image mRankIconImage;
    public Text mNameText;
    public Text mScoreText;

    public void SetRankingInfoBox(Dictionary<string, string> _info)
    {
        if (_info == null)
        {
            // Null hides the whole box; the icon and texts keep their last values.
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            string rankName = _info["RANK_NAME"];
            // Letters map to icons from Ui_icon_Rank_6 for C up to Ui_icon_Rank_1 for S, and B
            // uses the unnumbered Ui_icon_Rank. A letter not listed leaves the previous icon in
            // place.
            switch (rankName)
            {
                case "C":
                    mRankIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_6");
                    break;
                case "H":
                    mRankIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_5");
                    break;
                case "M":
                    mRankIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_4");
                    break;
                case "P":
                    mRankIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_3");
                    break;
                case "G":
                    mRankIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_2");
                    break;
                case "S":
                    mRankIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank_1");
                    break;
                case "B":
                    mRankIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_icon_Rank");
                    break;
            }
            // An empty nickname shows a placeholder meaning "no nickname". Any other value is
            // passed through DecodeEncodedNonAsciiCharacters before display.
            mNameText.text = _info["NICK"] == string.Empty ? "닉네임 없어용" : csSolrofenHttpManager.GetInstance().DecodeEncodedNonAsciiCharacters(_info["NICK"]);
            // Points are shown as the raw string from the entry, with no number formatting.
            mScoreText.text = _info["POINT"];
        }
    }
}
