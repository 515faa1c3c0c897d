/*
 * A pooled balloon that shows a skill's localized name at a world position and hides itself one
 * second later. The level comes from the "<key>_Level" item count and is capped at the Max_Level
 * read from the level-1 row. It is also raised to at least 1, and that level selects the table row
 * used for the name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Valvivel;

public class csSkillBalloon : csPoolObject {
    public Image mBalloonImage;
    public Text mSkillBalloonText;

    public void ShowSkillBalloon(string _skillKey, Vector3 _position) {
        mTransform.position = _position;
        gameObject.SetActive(true);

        BigInteger field_Level = csCashItemInfoManager.GetInstance().GetItemCount(_skillKey + "_Level");
        int level = field_Level.IntValue();
        Dictionary<string, string> table = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, string.Format("{0}_{1}", _skillKey, 1));
        // Example: stored level 12 with Max_Level 10 becomes 10. Stored level 0 is looked up as
        // level 1 by the Mathf.Max below.
        if(level > int.Parse(table["Max_Level"])) {
            level = int.Parse(table["Max_Level"]);
        }

        Dictionary<string, string> tableSkill = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, string.Format("{0}_{1}", _skillKey, Mathf.Max(1, level)));
        mSkillBalloonText.text = LO.String(tableSkill["Sk_Name"]);

        // Cancelling first restarts the timer, so a balloon shown again still stays up a full
        // second.
        CancelInvoke("HideSkillBalloon");
        Invoke("HideSkillBalloon", 1);
    }

    public void HideSkillBalloon() {
        gameObject.SetActive(false);
    }
}
