/*
 * Rebuilds a row of walking character models each time the object is enabled: five slots for the
 * current game mode's team and a sixth for the main hero. OnEnable starts a coroutine that waits a
 * tenth of a real-time second and plays a footstep sound. For each slot it then destroys the
 * renderer the slot held and creates a fresh one under the matching mRenderBase entry. Animators
 * are switched to unscaled time, so the walk plays even when game time is stopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class csIngameEscapeCover : MonoBehaviour {
    
    public List<GameObject> mRenderBase = new List<GameObject>();
    /// <summary>
    /// One renderer per render base: index 5 is the main hero and 0 to 4 are team members, so
    /// mRenderBase needs at least six entries. After Destroy a slot keeps its old reference, which
    /// Unity's overloaded truth test reads as false, so a later enable skips it.
    /// </summary>
    private List<csCharacterRenderer> mCharacterRenderer = new List<csCharacterRenderer>();
    
    /// <summary>
    /// Pre-fills six null slots so the coroutine can index 0 to 5 on its first run.
    /// </summary>
    void Awake(){
        for(int i = 0; i < 6; ++i){
            mCharacterRenderer.Add(null);
        }
    }
    
    void OnEnable(){
        StartCoroutine("StartAnimation");
    }
    
    IEnumerator StartAnimation(){
        yield return new WaitForSecondsRealtime(0.1f);
        AudioController.Play("Basic_FootStep");
        string mainHeroKey = csPlayerSecure.GetInstance().GetString("MainHero");
        if(mCharacterRenderer[5]){
            Destroy(mCharacterRenderer[5].gameObject);
        }
        if(mainHeroKey != string.Empty){
            csCharacterRenderer tempCoverRenderer = 
            csCharacterFactory.CreateCharacterRenderer(mainHeroKey, mRenderBase[5], true);
            if(tempCoverRenderer){
                mCharacterRenderer[5] = tempCoverRenderer;
            if(mCharacterRenderer[5]){
                mCharacterRenderer[5].mAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
                mCharacterRenderer[5].SetTrigger("Walk", 1f);
            }
        }
        }
        
        string gameMode = csPlayerSecure.GetInstance().GetString("PlayGameMode");
        List<string> teamHeroList = csHeroInfoManager.GetTeamHeroKeyList(gameMode);
        for(int i = 0; i < 5;++i){
            if(mCharacterRenderer[i]){
                Destroy(mCharacterRenderer[i].gameObject);
            }
            string characterKey = i >= teamHeroList.Count ? string.Empty : teamHeroList[i];
            if(characterKey != string.Empty){
                csCharacterRenderer tempCoverRenderer =
                csCharacterFactory.CreateCharacterRenderer(characterKey, mRenderBase[i], true);
                if(tempCoverRenderer){
                    mCharacterRenderer[i] = tempCoverRenderer;
                if(mCharacterRenderer[i]){   
                    mCharacterRenderer[i].mAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
                    mCharacterRenderer[i].SetTrigger("Walk", 1f);
                }
            }
            }
        }
    }
    
}
