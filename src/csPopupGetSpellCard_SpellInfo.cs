/*
 * Shows a spell card detail panel in place of another object, filling name, level, description,
 * type and mana cost from the spell tables. ShowSpellInfo hides the caller's object and remembers
 * it; ButtonActionClose hides this panel and brings that object back, so the two calls bracket
 * each other.
 */
using UnityEngine;
using UnityEngine.UI;
using Valvivel;


public class csPopupGetSpellCard_SpellInfo : MonoBehaviour
{
    [Header("▶ UI")]
    public Text mSpellNameText;
    public Text mSpellTypeText;
    public Text mSpellDesc;
    public Image mSpellIcon;
    public Image mSpellTypeImage;
    public Image mManaBaseImage;
    public Text mManaText;

    /// <summary>
    /// Object hidden while this panel is open, restored and cleared on close.
    /// </summary>
    GameObject mLastObject;

    [Header("▶ Default Variable")]
    string mSpellKey = string.Empty;

    /// <summary>
    /// 스펠정보 UI 출력
    /// </summary>
    /// <param name="_spellKey">The spell key.</param>
    /// <param name="_lastObject">Last object.</param>
    public void ShowSpellInfo(string _spellKey, int _spellLevel, GameObject _lastObject)
    {
        // A null or destroyed object is skipped, leaving any earlier remembered object in place.
        if (_lastObject) { mLastObject = _lastObject; mLastObject.SetActive(false); }

        gameObject.SetActive(true);

        mSpellKey = _spellKey;

        var spellInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card, mSpellKey);

        if (spellInfo != null)
        {
            mSpellIcon.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", spellInfo["Icon"]);
            mSpellNameText.text = string.Format("<color=#ffba00>LV {0}</color> {1}", _spellLevel, LO.String(spellInfo[ "Name"]));

            // Level data rows use a two-digit 0-based suffix: level 3 reads "key_02", and levels 0
            // and 1 both read "key_00" because of the Mathf.Max clamp.
            var spellData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Spell_Card, string.Format("{0}_{1:00}", mSpellKey, Mathf.Max(0, _spellLevel - 1)));

            var tempString = LO.String(spellInfo[ "Desc"]);
            // Placeholders "{0}" to "{4}" in the localized description are replaced with Value1 to
            // Value5; a value stored as the text "null" leaves its placeholder as is.
            for (var i = 0; i < 5; ++i)
            {
                var value = spellData[string.Format("Value{0}", i + 1)];

                if (value != "null")
                {
                    tempString = tempString.Replace(string.Format("{{{0}}}", i), value);
                }
            }

            mSpellDesc.text = tempString;

            // Passive spells get green type text and hide the mana cost; any other Play_Type is
            // shown as Active in red with the mana value from the level row.
            if (spellInfo["Play_Type"] == "Passive")
            {
                mSpellTypeText.color = new Color(72 / 255.0f, 169 / 255.0f, 40 / 255.0f);
                mSpellTypeText.text = "Passive";

                mManaBaseImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Mana");
                mSpellTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_SkillTabel_Passive");

                mManaText.gameObject.SetActive(false);
            }
            else
            {
                mSpellTypeText.color = new Color(233 / 255.0f, 67 / 255.0f, 31 / 255.0f);
                mSpellTypeText.text = "Active";

                mManaBaseImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ManaPassive");
                mSpellTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_SkillTabel_Active");

                mManaText.gameObject.SetActive(true);
                mManaText.text = spellData[ "Mana"];

            }
        }
        else
        {
            // An unknown spell key closes at once, which also restores the remembered object.
            ButtonActionClose();
        }
    }

    /// <summary>
    /// 닫기버튼 액션
    /// </summary>
    public void ButtonActionClose()
    {
        gameObject.SetActive(false);

        if (mLastObject) { mLastObject.SetActive(true); mLastObject = null; }
    }
}
