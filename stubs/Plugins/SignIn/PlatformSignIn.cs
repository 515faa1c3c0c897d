// Stand-in for the platform sign-in services (Google Play Games, Facebook login, Apple Game Center).
// No platform account exists on this machine: every sign-in request answers "not signed in".
using System;

namespace SignIn
{
    public static class PlatformSignIn
    {
        // _onResult(signedIn, userId, email)
        public static void Authenticate(string _service, Action<bool, string, string> _onResult)
        {
            _onResult(false, string.Empty, string.Empty);
        }
    }
}
