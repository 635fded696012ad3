/// <summary>
/// Empty subclass of the Cyrotor audio receiver, adding no members.
/// </summary>
public class AudioReceiver : Cyrotor.Unity.Audio.AudioReceiver
{
}
