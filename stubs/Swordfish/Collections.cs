// Stand-in for the Swordfish.NET.Collections library, which no package registry serves: the game
// names the namespace in a using and calls none of its members, so it holds only a marker.
namespace Swordfish.NET.Collections
{
    internal static class NamespaceMarker
    {
    }
}
