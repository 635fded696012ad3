/// <summary>
/// A pooled path marker that pairs a WorldPathPoint component with its type and prefab variation. A
/// non-null Representation marks it as in use by one path, and a null one lets DefaultPathRenderer
/// lend it out again.
/// </summary>
public class PathPointInstance
{
    public enum PathPointType
    {
        MovementPoint,
        WorldPosition,
        ControlPoint,
        TransitionFromWaterToGround,
        TransitionFromGroundToWater,
    }

    public DefaultWorldPathRepresentation Representation;

    public PathPointInstance(PathPointType type, WorldPathPoint worldPathPoint, int variationIndex = 0)
    {
        this.PointType = type;
        this.VariationIndex = variationIndex;
        this.WorldPathPoint = worldPathPoint;
    }

    public PathPointType PointType
    {
        get;
        private set;
    }

    public int VariationIndex
    {
        get;
        private set;
    }

    public WorldPathPoint WorldPathPoint
    {
        get;
        private set;
    }
}
