// Stand-in for StrangeIoC (not rebuilt): the context namespace, which src names in a using line only.
namespace strange.extensions.context.api
{
    internal static class NamespaceMarker { }
}
