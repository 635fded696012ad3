using System;

/// <summary>
/// A placement cursor whose caption changes while it is active: it tells of each change.
/// </summary>
public interface IWorldPlacementCursorWithDynamicCaption : IWorldPlacementCursorWithCaption
{
	event EventHandler CaptionChanged;
}
