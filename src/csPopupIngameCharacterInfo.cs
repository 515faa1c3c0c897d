/*
 * Floats an info panel over a character during play. ShowPopup stores the character's control
 * component, places the panel one unit above the character's world position on the z = 0 plane,
 * and fills it. Update hides the panel once the character is no longer alive and refills it every
 * frame. RefreshUI reads the name and role icon from the hero table, the HP text and slider, and
 * the skill effect icons, which go into a fixed pool of images.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Valvivel;

public class csPopupIngameCharacterInfo : MonoBehaviour
{
    private csTeamPatternControl_Default mCharacterCom;

    public Text mNameText = null;
    public Image mTypeImage = null;
    public Text mManaPriceText = null;

    public Slider mHpGuageBarSlider = null;
    public Text mHpText = null;

    public BoxCollider mCollider = null;

    public List<Image> mSkillIconImageList = new List<Image>();

    public void ShowPopup(csTeamPatternControl_Default _characterCom)
    {
        this.mCharacterCom = _characterCom;

        // With a null component nothing is positioned or filled, but the stored reference is still
        // replaced.
        if (this.mCharacterCom)
        {
            Vector3 characterPos = _characterCom.mCharacter.mTransform.position;
            // Flattens depth to 0 so the panel is placed on the z = 0 plane whatever the
            // character's depth.
            characterPos.z = 0f;

            this.GetComponent<RectTransform>().position = characterPos + Vector3.up * 1f;

            this.RefreshUI();
        }
    }

    public void ButtonActionClose()
    {
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        // A dead character hides the panel, but RefreshUI still runs once more in this frame.
        if (!this.mCharacterCom.mCharacter.mIsAlive)
        {
            this.gameObject.SetActive(false);
        }

        this.RefreshUI();
    }

    public void RefreshUI()
    {
        Dictionary<string, string> heroTabledata = csGameInfoManager.GetInstance().GetHeroCharacterInfo(this.mCharacterCom.mCharacter.mCharacterKey);
        this.mNameText.text = LO.String(heroTabledata["Name"]);
        this.mTypeImage.sprite = csUIResourcesUtill.Get_Hero_Type_Icon_Sprite(heroTabledata["Role"]);

        this.mHpText.text = string.Format("{0}/{1}", csStringNumberConverter.CreateDigitString(this.mCharacterCom.mCharacter.GetHp()), csStringNumberConverter.CreateDigitString(this.mCharacterCom.mCharacter.GetHpMax()));
        this.mHpGuageBarSlider.value = this.mCharacterCom.mCharacter.GetHPRatio();

        Dictionary<string, Dictionary<string, string>> skillTable = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Skill);
        int skillImgCount = 0;

        // Icon keys from all effect skills are flattened into one sequence of images. For example,
        // with 4 images and skills giving 3 and 2 keys, the first three keys and the first key of
        // the second skill are shown, and the fifth is dropped.
        foreach (csSkillBase curSkill in this.mCharacterCom.mCharacter.mEffectSkillList)
        {
            if (skillImgCount >= this.mSkillIconImageList.Count)
            {
                break;
            }

            List<string> imgTypes = curSkill.GetEffectImageType();

            if (imgTypes != null)
            {
                foreach (string key in imgTypes)
                {
                    if (skillImgCount >= this.mSkillIconImageList.Count)
                    {
                        break;
                    }

                    this.mSkillIconImageList[skillImgCount].gameObject.SetActive(true);
                    this.mSkillIconImageList[skillImgCount].sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("ingameui.assetBundle", key);
                    ++skillImgCount;
                }
            }
        }

        // Hides the unused images, for example indices 2 and 3 when only two keys were shown.
        for (int i = skillImgCount; i < this.mSkillIconImageList.Count; ++i)
        {
            this.mSkillIconImageList[i].gameObject.SetActive(false);
        }
    }
}
