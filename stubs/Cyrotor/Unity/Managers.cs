// Framework replacement: the framework's scene managers and audio components that the project
// derives under its own names. They bind no service of their own yet: no built file asks one.
namespace Cyrotor.Unity.Localization
{
    /// <summary>
    /// The localization manager of the scene.
    /// </summary>
    public class LocalizationManager : Cyrotor.Unity.Framework.Manager
    {
    }
}

namespace Cyrotor.Unity.Resources
{
    /// <summary>
    /// The resource manager of the scene.
    /// </summary>
    public class ResourceManager : Cyrotor.Unity.Framework.Manager
    {
    }
}

namespace Cyrotor.Unity.Event
{
    /// <summary>
    /// The event manager of the scene.
    /// </summary>
    public class EventManager : Cyrotor.Unity.Framework.Manager
    {
    }
}

namespace Cyrotor.Unity.Debug
{
    /// <summary>
    /// The debug manager of the scene.
    /// </summary>
    public class DebugManager : Cyrotor.Unity.Framework.Manager
    {
    }
}

namespace Cyrotor.Unity.Audio
{
    /// <summary>
    /// A sound source; nothing is played.
    /// </summary>
    public class AudioEmitter : UnityEngine.MonoBehaviour
    {
    }

    /// <summary>
    /// The listener of the sound sources; nothing is heard.
    /// </summary>
    public class AudioReceiver : UnityEngine.MonoBehaviour
    {
    }
}
