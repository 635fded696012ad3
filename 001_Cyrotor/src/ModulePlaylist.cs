/// <summary>
/// A list of runtime modules to run together.
/// </summary>
public class ModulePlaylist
{
}
