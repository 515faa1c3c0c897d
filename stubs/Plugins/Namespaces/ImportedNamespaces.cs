// Stand-in for the outside libraries whose namespaces the scripts import but take nothing from. A namespace
// only exists in an assembly through a type, so each holds one empty placeholder.

namespace Assets.Scripts.Data { public static class NamespaceAnchor { } }
namespace Assets.Scripts.Ingame.Config { public static class NamespaceAnchor { } }
namespace Com.Valvivel { public static class NamespaceAnchor { } }
namespace CoverView { public static class NamespaceAnchor { } }
namespace DG.Tweening { public static class NamespaceAnchor { } }
namespace DoozyUI { public static class NamespaceAnchor { } }
namespace DuplicatedHighlight { public static class NamespaceAnchor { } }
namespace Facebook.Unity { public static class NamespaceAnchor { } }
namespace GCONST { public static class NamespaceAnchor { } }
namespace GDOL { public static class NamespaceAnchor { } }
namespace Google.MiniJSON { public static class NamespaceAnchor { } }
namespace GoogleMobileAdsBridge { public static class NamespaceAnchor { } }
namespace GooglePlayGames.BasicApi { public static class NamespaceAnchor { } }
namespace KingNetworkProtocol { public static class NamespaceAnchor { } }
namespace MTGCoverView { public static class NamespaceAnchor { } }
namespace Solrofen.Network { public static class NamespaceAnchor { } }
namespace Solrofen.SolrofenGoogle { public static class NamespaceAnchor { } }
namespace Solrofen.Transform { public static class NamespaceAnchor { } }
namespace SolrofenAssets { public static class NamespaceAnchor { } }
namespace Solrofen_U3dSocket { public static class NamespaceAnchor { } }
namespace StateMachine { public static class NamespaceAnchor { } }
namespace StringKeyExtensions { public static class NamespaceAnchor { } }
namespace Tabomsoft.JSON { public static class NamespaceAnchor { } }
namespace Valvivel.Lang { public static class NamespaceAnchor { } }
namespace eKingMakerGame.KingContents { public static class NamespaceAnchor { } }
namespace eKingMakerProtocol { public static class NamespaceAnchor { } }
