// Stand-in for Unity namespaces that scripts import but take nothing from (Advertisements,
// SocialPlatforms). A namespace only exists in an assembly through a type, so each holds one.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
}

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today, Week, AllTime }
}
