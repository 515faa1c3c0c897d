/*
 * Shows a random hero card and tip while switching scenes. LoadScene stores the target name in a
 * static field and opens the loading scene. That scene's Start fills the UI and then loads the
 * stored scene. Because the field is static, the name survives the scene change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class csLoadingSceneController : MonoBehaviour
{

    public static string nextScene;

    [SerializeField]
    public Text mHeroNameText;
    public Text mHeroDescText;
    public Text mHeroScriptText;
    public Image mHeroImage;
    public Image mStandingCharacterImage;
    public Text mTipText;

    string nextSceneName;
    
    void Start()
    {
        RefreshUI();

        SceneManager.LoadScene(nextScene);
    }

    public static void LoadScene(string sceneName)
    {
        nextScene = sceneName;
        SceneManager.LoadScene("SceneLoading");
    }

    void RefreshUI()
    {
        /// 스탠딩, 이름, 하단설명 셋팅
        Dictionary<string, Dictionary<string, string>> heroDatas = csGameInfoManager.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Loading_Text);
        // Unity's integer Random.Range excludes its maximum, so with 12 rows the pick runs from 1
        // to 12, formatted "Key_01" to "Key_12". Rows must be numbered that way from 1, with no
        // gaps.
        Dictionary<string, string> heroData = heroDatas[string.Format("Key_{0:00}", UnityEngine.Random.Range(0, heroDatas.Count)+1)];

        mHeroNameText.text = string.Format("{0} <color=#ffba00><size=30>{1}</size></color>",LO.String(heroData["Name_kr"]), heroData["Name_en"]);
        mHeroDescText.text = LO.String(heroData["Introduce"]);
        mHeroScriptText.text = LO.String(heroData["Script"]);

        mHeroImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle" ,heroData["image_small"]);
        mStandingCharacterImage.sprite = Resources.Load<Sprite>("Images/Standing/" + heroData["image_big"]);


        /// TIP 출력
        Dictionary<string, Dictionary<string, string>> tipDatas = csGameInfoManager.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Tip_Text);
        // Same scheme with three digits, from "Key_001" upward.
        Dictionary<string, string> tipData = tipDatas[string.Format("Key_{0:000}", UnityEngine.Random.Range(0, tipDatas.Count) + 1)];
        mTipText.text = string.Format("<color=#ffba00><size=30><TIP></size></color> {0}", LO.String(tipData["Tip"]));
    }

    /// <summary>
    /// Loads asynchronously with activation held back. Unity stops progress at 0.9 until activation
    /// is allowed, so reaching 0.9 means loading is done and the scene may switch.
    /// </summary>
    IEnumerator LoadScene()
    {
        
        yield return null;

        float timeValue = Time.realtimeSinceStartup;

        AsyncOperation op = SceneManager.LoadSceneAsync(nextScene);
        op.allowSceneActivation = false;

        float timer = 0.0f;
        while (!op.isDone)
        {
            yield return null;

            timer += Time.deltaTime;

            if (op.progress >= 0.9f)
            {
                op.allowSceneActivation = true;
            }
        }
    }
}
