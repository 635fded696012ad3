// Stand-in for the Wwise sound engine's Unity integration, which no package registry serves: the
// game names the namespace AK.Wwise.Event in a using and calls none of its members, so it holds
// only a marker.
namespace AK.Wwise.Event
{
    internal static class NamespaceMarker
    {
    }
}
