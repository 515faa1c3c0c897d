/*
 * Empty component that the score board activates as its reward popup.
 */
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;

public class csPopupWorldMap_RankingGetReward : MonoBehaviour
{
}
