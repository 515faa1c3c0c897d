using UnityEngine;
using SignIn;

// Google Play Games connection: made on first use, it asks the platform to sign the player in.
public class csSolrofenGoogleManager
{
    private static csSolrofenGoogleManager _instance;

    public static csSolrofenGoogleManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new csSolrofenGoogleManager();
            PlatformSignIn.Authenticate("google", delegate (bool _isSignedIn, string _uid, string _email)
            {
                Debug.Log("Google sign-in: " + (_isSignedIn ? _uid : "not signed in"));
            });
        }
        return _instance;
    }
}
