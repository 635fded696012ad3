// Stand-in for engine namespaces that the code names in a using: one type each, so that the
// namespace exists.
namespace UnityEngine.Events
{
    /// <summary>
    /// A parameterless callback.
    /// </summary>
    public delegate void UnityAction();
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// A sound mixer; nothing is played.
    /// </summary>
    public class AudioMixer : UnityEngine.Object
    {
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>
    /// Whether a renderer casts shadows; nothing is rendered.
    /// </summary>
    public enum ShadowCastingMode
    {
        Off,
        On,
    }
}
