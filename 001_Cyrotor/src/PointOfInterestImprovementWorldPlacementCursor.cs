/// <summary>
/// The cursor that places an improvement on a point of interest.
/// </summary>
public class PointOfInterestImprovementWorldPlacementCursor : WorldPlacementCursor
{
}
