/// <summary>
/// Value pair of a map boost's name and the change action applied to it.
/// </summary>
public struct MapBoostInfo
{
	public string BoostName;
	public MapBoostChangeAction Action;

	public MapBoostInfo(string name, MapBoostChangeAction action)
	{
		BoostName = name;
		Action = action;
	}
}
