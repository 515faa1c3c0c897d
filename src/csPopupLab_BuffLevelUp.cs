using UnityEngine;

/// <summary>
/// Panel a lab buff row (csPopupLab_BuffItem) carries for its level-up; no script drives it.
/// </summary>
public class csPopupLab_BuffLevelUp : MonoBehaviour
{
}
