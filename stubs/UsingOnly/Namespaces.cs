// Stand-ins for outside packages that src names only in using lines (DOTween, StarkSDK, SgLib, Prime31, TabTale CP, Ioc): empty namespaces.
namespace DG.Tweening { internal static class NamespaceMarker { } }
namespace StarkSDKSpace { internal static class NamespaceMarker { } }
namespace SgLib { internal static class NamespaceMarker { } }
namespace P31RestKit { internal static class NamespaceMarker { } }
namespace TABTALE_CP { internal static class NamespaceMarker { } }
namespace Ioc { internal static class NamespaceMarker { } }
