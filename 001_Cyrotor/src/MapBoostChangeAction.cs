/// <summary>
/// Whether a map boost came to an army or left it.
/// </summary>
public enum MapBoostChangeAction
{
	Add,
	Remove,
}
