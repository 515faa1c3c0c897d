/*
 * Fills one score board row with the player's nickname, in-game score and hero icon. It also shows
 * the ranking score change that the row's position earns for the given room size.
 */
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupWorldMap_RankingScoreBoardItem : MonoBehaviour
{
    public csPopupWorldMap_RankingScoreBoardItemBox mUserIconItem;
    public Text mUserNicknameText;
    
    public Text mScoreText;
    public Text mResutScoreText;

    public Image mRewardBoxImage_Top;
    public Image mRewardBoxImage_Bottom;

    /// <summary>
    /// _order is the caller's 1-based position and _memberCount is the list size. Counts other than
    /// 4 to 8, or orders outside 1 to the count, leave mResutScoreText as the row last had it.
    /// </summary>
    public void SetInfo(Dictionary<string, string> _info, int _order, int _memberCount)
    {
        // Same rule as the ranking info box: empty shows the placeholder, otherwise the value is
        // decoded.
        mUserNicknameText.text = _info["NICK"] == string.Empty ? "닉네임 없어용" : csSolrofenHttpManager.GetInstance().DecodeEncodedNonAsciiCharacters(_info["NICK"]);
        mScoreText.text = _info["IN_GAME_SCORE"];
        // The icon key is passed unparsed; the item box splits it into hero key and grade itself.
        mUserIconItem.SetMatchingResultItem(_info["DEFAULT_CHA_ICON"]);

        // Positive changes go to the top 2 of 4 or 5 members, the top 3 of 6 and the top 4 of 7 or
        // 8, the same counts the match result notice states. For example, 6 members and order 3
        // show "+10".
        switch (_memberCount)
        {
            case 4:
                switch (_order)
                {
                    case 1: mResutScoreText.text = "+10"; break;
                    case 2: mResutScoreText.text = "+5"; break;
                    case 3: mResutScoreText.text = "+0"; break;
                    case 4: mResutScoreText.text = "-5"; break;
                }
                break;
            case 5:
                switch (_order)
                {
                    case 1: mResutScoreText.text = "+15"; break;
                    case 2: mResutScoreText.text = "+10"; break;
                    case 3: mResutScoreText.text = "+0"; break;
                    case 4: mResutScoreText.text = "-5"; break;
                    case 5: mResutScoreText.text = "-10"; break;
                }
                break;
            case 6:
                switch (_order)
                {
                    case 1: mResutScoreText.text = "+20"; break;
                    case 2: mResutScoreText.text = "+15"; break;
                    case 3: mResutScoreText.text = "+10"; break;
                    case 4: mResutScoreText.text = "+0"; break;
                    case 5: mResutScoreText.text = "-5"; break;
                    case 6: mResutScoreText.text = "-10"; break;
                }
                break;
            case 7:
                switch (_order)
                {
                    case 1: mResutScoreText.text = "+25"; break;
                    case 2: mResutScoreText.text = "+20"; break;
                    case 3: mResutScoreText.text = "+15"; break;
                    case 4: mResutScoreText.text = "+10"; break;
                    case 5: mResutScoreText.text = "-0"; break;
                    case 6: mResutScoreText.text = "-10"; break;
                    case 7: mResutScoreText.text = "-15"; break;
                }
                break;
            case 8:
                switch (_order)
                {
                    case 1: mResutScoreText.text = "+30"; break;
                    case 2: mResutScoreText.text = "+25"; break;
                    case 3: mResutScoreText.text = "+20"; break;
                    case 4: mResutScoreText.text = "+15"; break;
                    case 5: mResutScoreText.text = "+0"; break;
                    case 6: mResutScoreText.text = "-10"; break;
                    case 7: mResutScoreText.text = "-15"; break;
                    case 8: mResutScoreText.text = "-20"; break;
                }
                break;
        }
    }
}
