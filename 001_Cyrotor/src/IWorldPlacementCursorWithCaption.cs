/// <summary>
/// A placement cursor that gives the caption the placement screen shows while it is active.
/// </summary>
public interface IWorldPlacementCursorWithCaption
{
	string CaptionText { get; }
}
