/// <summary>
/// The pathfinding of the game.
/// </summary>
public class PathfindingManager
{
	/// <summary>
	/// How a path request is served.
	/// </summary>
	public enum RequestMode
	{
		Default,
	}
}
