/*
 * Holds one skill slot's key, icon, unlock label and button.
 */
using UnityEngine;
using UnityEngine.UI;

public class csHeroInfo_RightInfo_Skill_Cell : MonoBehaviour
{
    public string mSkillKey = string.Empty;

    public Image mSkillIcon;
    public Text mSkillUnlockLevel;
    public Button mSkillButton;
}
