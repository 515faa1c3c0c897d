/*
 * LoginAccount turns the enum into a type string, then takes one of two paths: a guest reuses or
 * makes a device id, and any other type asks PlatformSignIn to authenticate. Both successful paths
 * end in LoginDone, which saves the type and uid in PlayerPrefs and then raises one of the two
 * user-info events. A failed platform sign-in raises only OnRequestUserLoginFail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SignIn;

// The player's account: platform sign-in (Google, Facebook, Game Center) or a guest id made on this
// device. The last account that signed in is kept in PlayerPrefs and given by GetLoginInfo.
public class csSolrofenAccountManager
{
    public enum LoginType
    {
        LoginType_GooglePlus,
        LoginType_GoogleGameService,
        LoginType_Facebook,
        LoginType_AppleGameCenter,
        LoginType_Guest,
    }

    /// <summary>
    /// For guest logins _email is an empty string.
    /// </summary>
    public delegate void RequestUserInfo(string _type, string _uid, string _email);
    public delegate void RequestUserLoginFail(string _type);

    public static event RequestUserInfo OnRequestUserInfo;
    public static event RequestUserInfo OnRequestUserInfoChage;
    public static event RequestUserLoginFail OnRequestUserLoginFail;

    private const string PREF_LOGIN_TYPE = "Account_LoginType";
    private const string PREF_LOGIN_UID = "Account_LoginUID";
    private const string PREF_GUEST_UID = "Account_GuestUID";

    private static csSolrofenAccountManager _instance;

    public static csSolrofenAccountManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new csSolrofenAccountManager();
        }
        return _instance;
    }

    // TYPE ("guest", "google", "facebook" or "gamecenter") and UID of the last sign-in, or null.
    public Dictionary<string, string> GetLoginInfo()
    {
        string type = PlayerPrefs.GetString(PREF_LOGIN_TYPE, string.Empty);
        string uid = PlayerPrefs.GetString(PREF_LOGIN_UID, string.Empty);
        if (type == string.Empty || uid == string.Empty)
        {
            return null;
        }
        Dictionary<string, string> info = new Dictionary<string, string>();
        info["TYPE"] = type;
        info["UID"] = uid;
        return info;
    }

    public void LoginAccount(LoginType _loginType)
    {
        string type = GetTypeString(_loginType);
        if (_loginType == LoginType.LoginType_Guest)
        {
            string guestId = PlayerPrefs.GetString(PREF_GUEST_UID, string.Empty);
            if (guestId == string.Empty)
            {
                // Format "N" gives 32 hex digits with no dashes. The id has its own pref, so a
                // later platform sign-in does not overwrite it and the next guest login reuses it.
                guestId = "G" + Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(PREF_GUEST_UID, guestId);
            }
            LoginDone(type, guestId, string.Empty);
            return;
        }

        // Nothing is stored and no event fires until the platform answers. A failed sign-in leaves
        // the saved last account as it was.
        PlatformSignIn.Authenticate(type, delegate (bool _isSignedIn, string _uid, string _email)
        {
            if (_isSignedIn)
            {
                LoginDone(type, _uid, _email);
            }
            else if (OnRequestUserLoginFail != null)
            {
                OnRequestUserLoginFail(type);
            }
        });
    }

    private void LoginDone(string _type, string _uid, string _email)
    {
        // The previous info must be read before the two SetString calls; read after them, its UID
        // would always equal _uid and the change event could never fire. Example: last
        // "guest"/"Gabc", now "google"/"123" gives OnRequestUserInfoChage. The same UID again, or
        // no earlier sign-in, gives OnRequestUserInfo. Only UIDs are compared, not types.
        Dictionary<string, string> prevInfo = GetLoginInfo();
        PlayerPrefs.SetString(PREF_LOGIN_TYPE, _type);
        PlayerPrefs.SetString(PREF_LOGIN_UID, _uid);

        // Signing in with another account than the last one is an account change.
        RequestUserInfo handler = (prevInfo != null && prevInfo["UID"] != _uid) ? OnRequestUserInfoChage : OnRequestUserInfo;
        if (handler != null)
        {
            handler(_type, _uid, _email);
        }
    }

    private static string GetTypeString(LoginType _loginType)
    {
        switch (_loginType)
        {
            case LoginType.LoginType_Guest:
                return "guest";
            case LoginType.LoginType_Facebook:
                return "facebook";
            case LoginType.LoginType_AppleGameCenter:
                return "gamecenter";
            default:
                // LoginType_GooglePlus and LoginType_GoogleGameService both reach this default, so
                // both are stored as "google".
                return "google";
        }
    }
}
