/// <summary>
/// Whether a tickable is ticked: not at all, again at the next turn, or again before the turn
/// ends.
/// </summary>
public enum TickableState
{
	NoTick,
	Optional,
	NeedTick
}
