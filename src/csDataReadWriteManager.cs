/*
 * Runs as one persistent component reached through GetInstance. SetCurrentUserDataVersion has to
 * receive the login's version before TryToStartSaveManager chooses between loading and saving. The
 * periodic save in Update stays off until that first load or save succeeds. Both requests report
 * to the optional listener through Finish, and each success records the change count it reached.
 */
using System.Collections.Generic;
using UnityEngine;
using Valvivel.JSON;

// Keeps the player's save (csPlayerSecure) in step with the server copy. At start the newer copy
// wins: the server's DATA_VERSION (from login) against the version this device last synced; then
// changed data is sent every SAVE_INTERVAL seconds. Each save on the server raises its version.
public class csDataReadWriteManager : MonoBehaviour
{
    public enum ResultType
    {
        Result_Success,
        Result_Fail
    }

    public delegate void ResultListener(ResultType _result);

    private const string LOCAL_VERSION_KEY = "UserDataVersion_";
    /// <summary>
    /// Seconds between change checks in Update.
    /// </summary>
    private const float SAVE_INTERVAL = 60f;

    private static csDataReadWriteManager _instance;
    /// <summary>
    /// Static, so the login version can be stored before the component exists; text that does not
    /// parse leaves 0, which is never above a stored version of 0 or more, so the start then saves.
    /// </summary>
    private static int mServerDataVersion = 0;

    private bool mIsStarted = false;
    private bool mIsSaving = false;
    /// <summary>
    /// Change count at the last successful load or save; Update sends only when the current count
    /// differs.
    /// </summary>
    private int mSavedChangeCount = -1;
    private float mTimeCounter = 0f;

    public static csDataReadWriteManager GetInstance()
    {
        if (_instance == null)
        {
            // Made on first use on its own GameObject kept across scene loads, so Update keeps
            // running through scene changes.
            GameObject go = new GameObject("DataReadWriteManager");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<csDataReadWriteManager>();
        }
        return _instance;
    }

    public static void SetCurrentUserDataVersion(string _version)
    {
        int.TryParse(_version, out mServerDataVersion);
    }

    public void TryToStartSaveManager(ResultListener _listener)
    {
        // Example: server 7 and local 5 load the server copy; server 5 and local 5 or more send
        // this device's data, and the reply's version becomes the local one.
        if (mServerDataVersion > GetLocalVersion())
            LoadFromServer(_listener);
        else
            SaveToServer(_listener);
    }

    void Update()
    {
        // No counting before the first successful sync, nor while a request is pending, so Update
        // never starts a second save over a pending one.
        if (!mIsStarted || mIsSaving)
            return;
        mTimeCounter += csTimeManager.unscaledDeltaTime;
        if (mTimeCounter < SAVE_INTERVAL)
            return;
        // Reset whether or not anything is sent, so unchanged data is checked again one interval
        // later rather than every frame.
        mTimeCounter = 0f;
        if (csPlayerSecure.GetInstance().GetChangeCount() != mSavedChangeCount)
            SaveToServer(null);
    }

    private void LoadFromServer(ResultListener _listener)
    {
        csSolrofenHttpManager.GetInstance().GetUserDataAll(delegate (JSONObject _result, csSolrofenHttpManager.ResponseStatus _status)
        {
            if (!IsSuccess(_result, _status))
            {
                Finish(_listener, ResultType.Result_Fail);
                return;
            }
            // The server's DATA field replaces the whole local save.
            csPlayerSecure.GetInstance().SetAllData(_result.GetField("result").GetField("DATA").ToDictionary());
            // The loaded data counts as saved, so it is not sent straight back.
            mSavedChangeCount = csPlayerSecure.GetInstance().GetChangeCount();
            // A later start with the same login version now saves instead of loading again.
            SetLocalVersion(mServerDataVersion);
            mIsStarted = true;
            Finish(_listener, ResultType.Result_Success);
        });
    }

    private void SaveToServer(ResultListener _listener)
    {
        // Taken before the request, so changes made while it is pending still differ from the
        // recorded count and go out at the next interval.
        int changeCount = csPlayerSecure.GetInstance().GetChangeCount();
        JSONObject data = new JSONObject();
        foreach (KeyValuePair<string, string> item in csPlayerSecure.GetInstance().GetAllData())
        {
            data.AddField(item.Key, item.Value);
        }

        mIsSaving = true;
        csSolrofenHttpManager.GetInstance().SetUserDataAll(delegate (JSONObject _result, csSolrofenHttpManager.ResponseStatus _status)
        {
            // Cleared before the outcome is checked, so Update resumes after a failure too.
            mIsSaving = false;
            if (!IsSuccess(_result, _status))
            {
                Finish(_listener, ResultType.Result_Fail);
                return;
            }
            string versionText;
            int version;
            // A reply without a numeric DATA_VERSION keeps both versions as they were, and the
            // save still counts as done.
            if (_result.GetField("result").ToDictionary().TryGetValue("DATA_VERSION", out versionText) && int.TryParse(versionText, out version))
            {
                mServerDataVersion = version;
                SetLocalVersion(version);
            }
            mSavedChangeCount = changeCount;
            mIsStarted = true;
            Finish(_listener, ResultType.Result_Success);
        }, data);
    }

    private static bool IsSuccess(JSONObject _result, csSolrofenHttpManager.ResponseStatus _status)
    {
        // Success needs both the transport status and a body "status" field of "1".
        return _status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success && _result.GetField("status").str == "1";
    }

    private static void Finish(ResultListener _listener, ResultType _result)
    {
        if (_listener != null)
            _listener(_result);
    }

    // The version is kept per account on this device, outside the synced save.
    private static int GetLocalVersion()
    {
        // 0 when this account has never synced on this device, so any positive server version
        // loads.
        return PlayerPrefs.GetInt(LOCAL_VERSION_KEY + csSolrofenHttpManager.GetInstance().GetUId(), 0);
    }

    private static void SetLocalVersion(int _version)
    {
        PlayerPrefs.SetInt(LOCAL_VERSION_KEY + csSolrofenHttpManager.GetInstance().GetUId(), _version);
    }
}
