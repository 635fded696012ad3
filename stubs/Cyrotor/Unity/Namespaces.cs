// Framework replacement: namespaces that the built files name only in a using. A namespace
// exists in an assembly only through a type, so each holds this internal marker until it holds
// a type that a file calls.
namespace Cyrotor.Unity.Behaviours
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.DownloadableContent
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Collections
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Serialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Graphics
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Game.Diplomacy
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Sound
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Graphics.Text
{
    internal static class NamespaceMarker
    {
    }
}

namespace IxreLin
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Localization.TooltipContent
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Gui.Tooltip
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Collections
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.ComponentModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Presentation
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Math
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Xml.Serialization
{
    internal static class NamespaceMarker
    {
    }
}
