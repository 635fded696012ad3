// Framework replacement: Cyrotor.Unity.Audio's layered music: the service that plays music in
// layers, and the definitions of the layers that the game reads from XML. Nothing is heard, and
// no built file plays music yet: they hold no member.
namespace Cyrotor.Unity.Audio
{
    /// <summary>
    /// Plays the music in layers.
    /// </summary>
    public interface IAudioLayeredMusicService
    {
    }

    /// <summary>
    /// Base of the definitions of layered sound events.
    /// </summary>
    public class LayeredEventDefinition
    {
    }

    /// <summary>
    /// Base of the definitions of layered music.
    /// </summary>
    public class LayeredMusicDefinition
    {
    }
}
