/*
 * Shows how many reward boxes of one type are held, with a dark cover when there are none. When no
 * box type is set in the Inspector, OnEnable derives it from the player's last field. It also
 * swaps in matching top and bottom sprites from the commonuinew bundle and keeps that type for
 * later enables.
 */
using UnityEngine;
using UnityEngine.UI;

public class csShowReward_Reward_Box : MonoBehaviour {
    
    public Text mBoxCountText;
    public Image mBoxTopImage;
    public Image mBoxBottomImage;
    public GameObject mBlackCover;
    
    public csStaticValue.BOXTYPE mBoxType = csStaticValue.BOXTYPE.BOXTYPE_END;
    
    void OnEnable(){
        // The derived type is stored, so this block runs only until a type is found. A stage type
        // without a case, or no saved field, leaves BOXTYPE_END and the current sprites.
        if(mBoxType == csStaticValue.BOXTYPE.BOXTYPE_END){
            string lastPlayer = csPlayerSecure.GetInstance().GetString("LastField");
            csStageController.STAGETYPE stageType = csStageController.STAGETYPE.STAGETYPE_END;
            if(lastPlayer != string.Empty){
                // LastField is parsed as a STAGETYPE name.
                stageType = csStaticValue.ParseEnum<csStageController.STAGETYPE>(lastPlayer);
            }
            switch(stageType){
                    //숲
                case csStageController.STAGETYPE.STAGETYPE_GRASS:
                    mBoxType = csStaticValue.BOXTYPE.BOXTYPE_STAGE_FOREST;
                    mBoxTopImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_G_1");
                    mBoxBottomImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_G_2");
                    break;
                    //사막
                case csStageController.STAGETYPE.STAGETYPE_DESERT:
                    mBoxType = csStaticValue.BOXTYPE.BOXTYPE_STAGE_DESERT;
                    mBoxTopImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_D_1");
                    mBoxBottomImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_D_2");
                    break;
                    //용암
                case csStageController.STAGETYPE.STAGETYPE_LAVA:
                    mBoxType = csStaticValue.BOXTYPE.BOXTYPE_STAGE_LAVA;
                    mBoxTopImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_F_1");
                    mBoxBottomImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_F_2");
                    break;
                    //설원
                case csStageController.STAGETYPE.STAGETYPE_SNOWY:
                    mBoxType = csStaticValue.BOXTYPE.BOXTYPE_STAGE_SNOWY;
                    mBoxTopImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_H_1");
                    mBoxBottomImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_H_2");
                    break;
                    //양계제단
                case csStageController.STAGETYPE.STAGETYPE_FANTASY:
                    mBoxType = csStaticValue.BOXTYPE.BOXTYPE_STAGE_FANTASY;
                    mBoxTopImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_E_1");
                    mBoxBottomImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Box_E_2");
                    break;
            }
        }
        
        // The count key is the box type's enum name plus _TempCount, for example
        // BOXTYPE_STAGE_FOREST_TempCount; if the type is still BOXTYPE_END, the key becomes
        // BOXTYPE_END_TempCount.
        int boxCount = csCashItemInfoManager.GetInstance().GetItemCount(mBoxType + "_TempCount").IntValue();
        
        // A positive count hides the cover and shows text such as x3; zero or below shows the
        // cover and hides the text.
        if(boxCount > 0){
            mBlackCover.SetActive(false);
            mBoxCountText.gameObject.SetActive(true);
            mBoxCountText.text = string.Format("x{0}", boxCount);
        }   else {
            mBlackCover.SetActive(true);
            mBoxCountText.gameObject.SetActive(false);
        }
    }
}
