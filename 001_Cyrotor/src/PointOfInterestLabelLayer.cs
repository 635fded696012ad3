/// <summary>
/// The layer of the labels over the points of interest.
/// </summary>
public class PointOfInterestLabelLayer : Layer
{
}
