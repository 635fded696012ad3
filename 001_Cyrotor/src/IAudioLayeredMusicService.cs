/*
 * Service contract that extends the framework layered-music interface with ambiance and new-game
 * music controls.
 */
using Cyrotor.Unity.Framework;

public
interface IAudioLayeredMusicService : IService, Cyrotor.Unity.Audio.IAudioLayeredMusicService
{
    void PlayAmbianceMusic();
    void StartNewGameMusic();
    void StopAmbianceMusic();
}
