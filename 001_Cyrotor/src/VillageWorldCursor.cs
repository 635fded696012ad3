/// <summary>
/// The world cursor of a selected village.
/// </summary>
public class VillageWorldCursor : WorldCursor
{
	/// <summary>
	/// An empire may select a village that it has converted.
	/// </summary>
	public static bool CheckWhetherCanSelectVillage(Empire empire, Village village)
	{
		return empire != null && village != null && village.HasBeenConvertedBy != null && village.HasBeenConvertedBy.Index == empire.Index;
	}
}
