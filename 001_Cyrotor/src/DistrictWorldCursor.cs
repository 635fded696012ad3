/// <summary>
/// The world cursor of a selected district of a city.
/// </summary>
public class DistrictWorldCursor : WorldCursor
{
}
