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

namespace Cyrotor.Graphics.Profile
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

namespace Cyrotor.Unity.Audio.Emitter
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Gui.Tooltips
{
    internal static class NamespaceMarker
    {
    }
}

namespace Data.Input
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

namespace Cyrotor.Unity.Xml.Serialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Gui
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Geometry
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Graphics.Tools
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.StringManipulation
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Native.Mouse
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Xml.Serialization.UnityAdapters
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.WorldGenerator
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.WorldGenerator.Embedded
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.WorldGenerator.Generator
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Graphics.Rendering
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Framework.World
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Game.Network
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.AI.BehaviorTree
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.UserInterface
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Graphics.Map
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Content
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cyrotor.Unity.Message
{
    internal static class NamespaceMarker
    {
    }
}
