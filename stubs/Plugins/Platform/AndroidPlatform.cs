// Stand-in for the phone's side of the game's Android plug-in: handing an address (a store page,
// a web page) to another app. Nothing is opened; each address is recorded in OpenedUrls.
using System.Collections.Generic;

namespace Platform
{
    public static class AndroidPlatform
    {
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenUrl(string _url)
        {
            OpenedUrls.Add(_url);
        }
    }
}
