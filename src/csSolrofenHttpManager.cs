/*
 * Sends the game's server calls as form posts and turns each answer into a success or failure for
 * the caller's callback. Every public call method passes an endpoint name and name, value pairs to
 * Request, which adds the stored token and uid and starts RequestCoroutine. The coroutine waits
 * for the reply, parses a JSON object body and reports Success with it, or Fail with a built
 * object instead. The token and uid are set through SetPlayerAccessToken and SetUId and go into
 * every request made after that, so they must be set before calls that depend on them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Valvivel.JSON;

// Game server API. Each call is POST /api/Name with token, uid and its arguments; the reply body is
// handed to the callback as a JSONObject. Requests run as coroutines on this persistent object.
public class csSolrofenHttpManager : MonoBehaviour
{
    /// <summary>
    /// On Fail the object passed is not from the server but one built here, holding status "-1" and
    /// a message.
    /// </summary>
    public delegate void HttpResponser(JSONObject result, ResponseStatus status);

    public enum ResponseStatus
    {
        ResponseStatus_Success,
        ResponseStatus_Fail,
    }

    /// <summary>
    /// Endpoint names are appended directly, so this base must end with a slash.
    /// </summary>
    private const string API_URL = "https://api.example/api/";

    private static csSolrofenHttpManager _instance;

    /// <summary>
    /// Sent as the "token" field of every request; it stays an empty field until
    /// SetPlayerAccessToken is called.
    /// </summary>
    private string mAccessToken = string.Empty;
    private string mUId = string.Empty;

    void Awake()
    {
        // Keeps the object, and with it any request coroutine still running, alive across scene
        // loads.
        DontDestroyOnLoad(gameObject);
    }

    public static csSolrofenHttpManager GetInstance()
    {
        // The object is made on first use; AddComponent runs Awake at once, so it is already
        // persistent when returned.
        if (_instance == null)
        {
            GameObject go = new GameObject("SolrofenHttpManager");
            _instance = go.AddComponent<csSolrofenHttpManager>();
        }
        return _instance;
    }

    public void SetPlayerAccessToken(string _token)
    {
        mAccessToken = _token;
    }

    public void SetUId(string _uid)
    {
        mUId = _uid;
    }

    public string GetUId()
    {
        return mUId;
    }

    public string DecodeEncodedNonAsciiCharacters(string _value)
    {
        return Regex.Replace(_value, @"\\u(?<Value>[a-fA-F0-9]{4})",
            m => ((char)int.Parse(m.Groups["Value"].Value, NumberStyles.HexNumber)).ToString());
    }

    public void ServerStateCheck(HttpResponser _responser)
    {
        Request("ServerStateCheck", _responser);
    }

    public void CheckPlayerLogin(HttpResponser _responser, string _type, string _uid)
    {
        Request("CheckPlayerLogin", _responser, "type", _type, "uid", _uid);
    }

    public void SetNickname(HttpResponser _responser, string _nick)
    {
        Request("SetNickname", _responser, "nick", _nick);
    }

    public void GetRanking(HttpResponser _responser)
    {
        Request("GetRanking", _responser);
    }

    public void GetRankingInfo(HttpResponser _responser)
    {
        Request("GetRankingInfo", _responser);
    }

    public void SetRankReward(HttpResponser _responser, string _pastRankNo)
    {
        Request("SetRankReward", _responser, "pastRankNo", _pastRankNo);
    }

    public void GetRankMapInfo(HttpResponser _responser)
    {
        Request("GetRankMapInfo", _responser);
    }

    public void GetRankingUser(HttpResponser _responser, string _rankMap, string _rankNo)
    {
        Request("GetRankingUser", _responser, "rankMap", _rankMap, "rankNo", _rankNo);
    }

    public void SetRankSelect(HttpResponser _responser, string _rankMap)
    {
        Request("SetRankSelect", _responser, "rankMap", _rankMap);
    }

    public void GetRankCharacters(HttpResponser _responser, string _userId)
    {
        Request("GetRankCharacters", _responser, "userId", _userId);
    }

    public void GetRankingResult(HttpResponser _responser, bool _isList)
    {
        // The flag is sent as the literal text "true" or "false".
        Request("GetRankingResult", _responser, "list", _isList ? "true" : "false");
    }

    public void GetResultRoom(HttpResponser _responser, string _roomId)
    {
        Request("GetResultRoom", _responser, "roomId", _roomId);
    }

    public void SendResult(HttpResponser _responser, string _roomId, string _score, string _playTime)
    {
        Request("SendResult", _responser, "roomId", _roomId, "score", _score, "playTime", _playTime);
    }

    public void AddTestLeaguePoint(HttpResponser _responser)
    {
        Request("AddTestLeaguePoint", _responser);
    }

    public void GetRecentInfo(HttpResponser _responser, string _stage)
    {
        Request("GetRecentInfo", _responser, "stage", _stage);
    }

    public void GetRoomInfo(HttpResponser _responser, string _roomId)
    {
        Request("GetRoomInfo", _responser, "roomId", _roomId);
    }

    public void CheckVersionState(HttpResponser _responser)
    {
        Request("CheckVersionState", _responser, "version", Application.version);
    }

    public void CheckCoupon(HttpResponser _responser, string _code)
    {
        Request("CheckCoupon", _responser, "code", _code);
    }

    public void UseCoupon(HttpResponser _responser, string _code)
    {
        Request("UseCoupon", _responser, "code", _code);
    }

    public void SetUserDataAll(HttpResponser _responser, JSONObject _data)
    {
        // The whole object goes as one field, serialized to JSON text.
        Request("SetUserDataAll", _responser, "data", _data.ToString());
    }

    public void GetUserDataAll(HttpResponser _responser)
    {
        Request("GetUserDataAll", _responser);
    }

    // Server clock, answered as result.time in unix seconds (used by csSolrofenTimeSyncManager).
    public void GetServerTime(HttpResponser _responser)
    {
        Request("Time", _responser);
    }

    // _args are name, value pairs; an argument replaces a common field of the same name.
    private void Request(string _name, HttpResponser _responser, params string[] _args)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        fields["token"] = mAccessToken;
        fields["uid"] = mUId;
        // Stopping at i + 1 < Length drops an unpaired last name: with three arguments only the
        // pair at 0 and 1 is used.
        for (int i = 0; i + 1 < _args.Length; i += 2)
        {
            // Indexer assignment means a later duplicate name wins; CheckPlayerLogin's "uid"
            // argument overrides the stored uid this way.
            fields[_args[i]] = _args[i + 1];
        }

        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> field in fields)
        {
            // A null value is sent as an empty field.
            form.AddField(field.Key, field.Value ?? string.Empty);
        }
        StartCoroutine(RequestCoroutine(API_URL + _name, form, _responser));
    }

    private IEnumerator RequestCoroutine(string _url, WWWForm _form, HttpResponser _responser)
    {
        WWW www = new WWW(_url, _form);
        // Suspends until the request has finished; the rest runs on a later frame.
        yield return www;

        string error = www.error;
        // Trimming lets a body with leading whitespace still pass the brace check below.
        string body = string.IsNullOrEmpty(error) ? www.text.Trim() : string.Empty;
        JSONObject result = null;
        // Only a body that starts with "{" is parsed; an error, an empty body, an array or plain
        // text all end as Fail.
        if (string.IsNullOrEmpty(error) && body.StartsWith("{"))
        {
            result = new JSONObject(body, -2, false, false);
        }

        if (_responser == null)
        {
            // Without a callback the reply is simply dropped.
            yield break;
        }
        if (result != null)
        {
            _responser(result, ResponseStatus.ResponseStatus_Success);
        }
        else
        {
            JSONObject fail = new JSONObject();
            // Using "-1" means callers that test status for "1", as the time sync does, treat this
            // as a failure.
            fail.AddField("status", "-1");
            // The message is the transport error, or "bad reply" when the request succeeded but
            // its body could not be used.
            fail.AddField("message", string.IsNullOrEmpty(error) ? "bad reply" : error);
            _responser(fail, ResponseStatus.ResponseStatus_Fail);
        }
    }
}
