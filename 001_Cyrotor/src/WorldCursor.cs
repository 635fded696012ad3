/// <summary>
/// Base of the world view's cursors: what a click on the world map does.
/// </summary>
public class WorldCursor : Cyrotor.Unity.View.Cursor
{
}
