/*
 * Fills the reward-info popup for a stage field: an honor reward amount, the field's world-map
 * icon, its localized name with the current wave, and the field's box sprites. ShowHomePopup
 * activates the popup and then refreshes it. csPopupResult_BoxInfo activates this same object
 * before using its mGainItemListPopupController. All values are read at call time from
 * csCashItemInfoManager and the current stage controller, so each showing picks up the latest
 * counts and wave index.
 */
namespace Assets.Scripts.Ingame
{
    using Assets.Scripts.Ingame.Config;
    using Assets.Scripts.Lib;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class csPopupResult_RewardInfoBase : MonoBehaviour
    {
        public Image mFieldIconImage;
        public Text mFieldNameText;
        public Text mRewardText_Honor;
        public Text mCrownText;
        public Image mCrownGuageBarImage;
        public Image mFieldBoxImage_Top;
        public Image mFieldBoxImage_Bottom;
        /// <summary>
        /// The item-list popup that csPopupResult_BoxInfo.ShowBoxItemListInfo drives through this
        /// object.
        /// </summary>
        public csPopupResult_GainItemList mGainItemListPopupController;

        public void ShowHomePopup(csStageController.STAGETYPE _stageType)
        {
            // Activation comes first, so the popup becomes visible even when the stage type has no
            // case in RefreshUI.
            base.gameObject.SetActive(true);
            this.RefreshUI(_stageType);
        }

        private void RefreshUI(csStageController.STAGETYPE _stageType)
        {
            // The honor amount is the count stored under the key CashType_Badge_Temp, turned into
            // a display string by CreateDigitString. It is set for every stage type, including
            // ones the switch below skips.
            this.mRewardText_Honor.text = Assets.Scripts.Lib.csStringNumberConverter.CreateDigitString(csCashItemInfoManager.GetInstance().GetItemCount(csCashItemInfoManager.CashType.CashType_Badge.ToString() + "_Temp").ToString());
            // Each case loads the same top and bottom box pair that csPopupResult_BoxInfo.Awake
            // uses for that field, so both popups show matching boxes. Stage types with no case
            // leave the icon, name and box images as they were.
            switch (_stageType)
            {
                case csStageController.STAGETYPE.STAGETYPE_GRASS:
                    mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("worldmapui.assetBundle", "Ui_Icon_Worldmap");
                    // The wave index is zero-based and is shown one-based: an index of 4 renders
                    // as "<field name> - 5 WAVE", with the field name tinted by the rich-text
                    // color tag.
                    mFieldNameText.text = string.Format("<color=#ffba00>{0}</color> - {1} WAVE", LO.String("Key_0141"), csPlayGameController.GetInstance().mStageController.GetWaveIndex() + 1);
                    mFieldBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_G_1");
                    mFieldBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_G_2");
                    // Each case returns directly, so nothing runs after the switch.
                    return;

                case csStageController.STAGETYPE.STAGETYPE_DESERT:
                    mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("worldmapui.assetBundle", "Ui_Icon_Worldmap2");
                    mFieldNameText.text = string.Format("<color=#ffba00>{0}</color> - {1} WAVE", LO.String("Key_0142"), csPlayGameController.GetInstance().mStageController.GetWaveIndex() + 1);
                    mFieldBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_D_1");
                    mFieldBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_D_2");
                    return;

                case csStageController.STAGETYPE.STAGETYPE_SNOWY:
                    mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("worldmapui.assetBundle", "Ui_Icon_Worldmap4");
                    mFieldNameText.text = string.Format("<color=#ffba00>{0}</color> - {1} WAVE", LO.String("Key_0143"), csPlayGameController.GetInstance().mStageController.GetWaveIndex() + 1);
                    mFieldBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_H_1");
                    mFieldBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_H_2");
                    return;

                case csStageController.STAGETYPE.STAGETYPE_LAVA:
                    mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("worldmapui.assetBundle", "Ui_Icon_Worldmap6");
                    mFieldNameText.text = string.Format("<color=#ffba00>{0}</color> - {1} WAVE", LO.String("Key_0144"), csPlayGameController.GetInstance().mStageController.GetWaveIndex() + 1);
                    mFieldBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_F_1");
                    mFieldBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_F_2");
                    return;

                case csStageController.STAGETYPE.STAGETYPE_FANTASY:
                    mFieldIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("worldmapui.assetBundle", "Ui_Icon_Worldmap5");
                    mFieldNameText.text = string.Format("<color=#ffba00>{0}</color> - {1} WAVE", LO.String("Key_0145"), csPlayGameController.GetInstance().mStageController.GetWaveIndex() + 1);
                    mFieldBoxImage_Top.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_E_1");
                    mFieldBoxImage_Bottom.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_E_2");
                    return;
            }
        }
    }
}
