/// <summary>
/// Rates a diplomatic term as Good (0), Neutral or Bad.
/// </summary>
public enum DiplomaticTermAlignment
{
	Good,
	Neutral,
	Bad
}
