using UnityEngine;
using UnityEngine.SceneManagement;

// Start-up step of scene "SceneLoadAssetBundle": downloads the game tables, then goes on to the login
// scene. A scene controller that wakes up before this has run sends the player here first.
public class csSolrofenBundleDownController : MonoBehaviour
{
    public static bool mInited = false;

    private const string LOAD_SCENE = "SceneLoadAssetBundle";
    private const string LOGIN_SCENE = "SceneLogin";

    public static void InitAsssetData()
    {
        SceneManager.LoadScene(LOAD_SCENE);
    }

    void Start()
    {
        if (mInited || csSingleton<csGameInfoManager>.GetInstance().mIsDataLoadComplete)
        {
            mInited = true;
            SceneManager.LoadScene(LOGIN_SCENE);
            return;
        }
        StartCoroutine(csSingleton<csGameInfoManager>.GetInstance().LoadTableData_Web(delegate (bool _isDone)
        {
            mInited = true;
            SceneManager.LoadScene(LOGIN_SCENE);
        }));
    }
}
