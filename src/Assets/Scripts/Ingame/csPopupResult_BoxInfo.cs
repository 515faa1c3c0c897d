/*
 * Shows one reward box on the result popup: its top and bottom sprites, a percentage gauge and a
 * count. Awake sets the box sprites. When mBoxType is left at BOXTYPE_END, Awake also replaces it
 * with the box type of the current stage's field. OnEnable then reads this box's counters from
 * csCashItemInfoManager, using keys built from that type's name. A click handler opens the
 * reward-info popup and passes the same box type to its item list.
 */
namespace Assets.Scripts.Ingame
{
    using Assets.Scripts.Ingame.Config;
    using Assets.Scripts.Lib;
    using UnityEngine;
    using UnityEngine.UI;

    public class csPopupResult_BoxInfo : MonoBehaviour
    {
        public csPopupResult_RewardInfoBase mRewardInfoController;
        public Text mBoxCountText;
        public Text mBoxPercentText;
        public Image mNoticeMark;
        public Image mBoxTopImage;
        public Image mBoxBottomImage;
        public Image mGuageBar;
        public Image mGuageBar_Last;
        /// <summary>
        /// BOXTYPE_END is the default and means "use the current stage's box"; Awake replaces it
        /// with a stage box type.
        /// </summary>
        public csStaticValue.BOXTYPE mBoxType = csStaticValue.BOXTYPE.BOXTYPE_END;

        private void Awake()
        {
            // Awake runs before the first OnEnable, so the box type is settled before
            // RefreshBoxInfo builds its lookup keys. Box types with no case here keep whatever
            // sprites the images already have.
            switch (this.mBoxType)
            {
                case csStaticValue.BOXTYPE.BOXTYPE_DEFAULT:
                    mBoxTopImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_A_1");
                    mBoxBottomImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_A_2");
                    break;

                case csStaticValue.BOXTYPE.BOXTYPE_SILVER:
                    mBoxTopImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_C_1");
                    mBoxBottomImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_C_2");
                    break;

                case csStaticValue.BOXTYPE.BOXTYPE_GOLD:
                    mBoxTopImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_B_1");
                    mBoxBottomImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_B_2");
                    break;

                case csStaticValue.BOXTYPE.BOXTYPE_END:
                    // If the field type matches none of the five cases, mBoxType stays BOXTYPE_END
                    // and the sprites are left unchanged, so the counters are read under
                    // BOXTYPE_END keys.
                    switch (csPlayGameController.GetInstance().mStageController.GetFieldType())
                    {
                        case csStageController.STAGETYPE.STAGETYPE_GRASS:
                            this.mBoxType = csStaticValue.BOXTYPE.BOXTYPE_STAGE_FOREST;
                            mBoxTopImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_G_1");
                            mBoxBottomImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_G_2");
                            break;

                        case csStageController.STAGETYPE.STAGETYPE_DESERT:
                            this.mBoxType = csStaticValue.BOXTYPE.BOXTYPE_STAGE_DESERT;
                            mBoxTopImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_D_1");
                            mBoxBottomImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_D_2");
                            break;

                        case csStageController.STAGETYPE.STAGETYPE_LAVA:
                            this.mBoxType = csStaticValue.BOXTYPE.BOXTYPE_STAGE_LAVA;
                            mBoxTopImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_F_1");
                            mBoxBottomImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_F_2");
                            break;

                        case csStageController.STAGETYPE.STAGETYPE_SNOWY:
                            this.mBoxType = csStaticValue.BOXTYPE.BOXTYPE_STAGE_SNOWY;
                            mBoxTopImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_H_1");
                            mBoxBottomImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_H_2");
                            break;

                        case csStageController.STAGETYPE.STAGETYPE_FANTASY:
                            this.mBoxType = csStaticValue.BOXTYPE.BOXTYPE_STAGE_FANTASY;
                            mBoxTopImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_E_1");
                            mBoxBottomImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_E_2");
                            break;
                    }
                    break;
            }
        }

        private void OnEnable()
        {
            // Refreshes on every activation, so the gauge shows counters that changed while the
            // object was inactive.
            this.RefreshBoxInfo();
        }

        public void RefreshBoxInfo()
        {
            // Keys are the enum name plus a suffix, e.g. BOXTYPE_SILVER_LastPercent. num is drawn
            // on the rear "last" bar, and num2 is added on top of it.
            int num = csCashItemInfoManager.GetInstance().GetItemCount(this.mBoxType + "_LastPercent").IntValue();
            int num2 = csCashItemInfoManager.GetInstance().GetItemCount(this.mBoxType + "_Percent").IntValue();
            int num3 = num + num2;
            int num4 = num3 % 100;
            // Below 100 both bars show: last 30 plus 50 gives the last bar 0.3 and the main bar
            // 0.8, so the 50 appears as the gap between them. At 100 or more the value wraps: 70
            // plus 50 is 120, the last bar is hidden and the main bar shows the remainder 20 as
            // 0.2.
            if (num3 < 100)
            {
                this.mGuageBar_Last.gameObject.SetActive(true);
                this.mGuageBar_Last.fillAmount = Mathf.Clamp01(((float) num) * 0.01f);
                this.mGuageBar.fillAmount = Mathf.Clamp01(((float) num3) * 0.01f);
            }
            else
            {
                this.mGuageBar_Last.gameObject.SetActive(false);
                this.mGuageBar.fillAmount = Mathf.Clamp01(((float) num4) * 0.01f);
            }
            // The label always shows the remainder, so a total of exactly 100 or 200 reads 0%.
            this.mBoxPercentText.text = string.Format("{0}%", num4);
            // The count comes from the _TempCount key and is printed with plain ToString, without
            // CreateDigitString.
            this.mBoxCountText.text = csCashItemInfoManager.GetInstance().GetItemCount(this.mBoxType + "_TempCount").ToString();
        }

        public void ShowBoxItemListInfo()
        {
            this.mRewardInfoController.gameObject.SetActive(true);
            // Activates the reward-info object before handing it the same resolved mBoxType.
            this.mRewardInfoController.mGainItemListPopupController.ShowGainItemListPopup(this.mBoxType);
        }
    }
}
