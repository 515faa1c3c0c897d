using UnityEngine;

/// <summary>
/// One gem slot of the hero carve panel (csPopupCharacterInfo_Carve.mSlotList).
/// </summary>
public class csPopupCharacterInfo_CarveSlot : MonoBehaviour
{
}
