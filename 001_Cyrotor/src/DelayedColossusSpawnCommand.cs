/*
 * Plain data holder for a delayed spawn: garrison GUID, entity GUID, unit design and world
 * position, all passed to the constructor.
 */
using Cyrotor;

public class DelayedColossusSpawnCommand
{
    public DelayedColossusSpawnCommand(GameEntityGUID garrisonGameEntityGUID, GameEntityGUID gameEntityGUID, UnitDesign unitDesign, WorldPosition worldPosition)
    {
        GarrisonGameEntityGUID = garrisonGameEntityGUID;
        GameEntityGUID = gameEntityGUID;
        WorldPosition = worldPosition;
        UnitDesign = unitDesign;
    }

    public GameEntityGUID GarrisonGameEntityGUID { get; private set; }
    public GameEntityGUID GameEntityGUID { get; private set; }
    public WorldPosition WorldPosition { get; private set; }
    /// <summary>
    /// UnitDesign alone has a public setter, so it can be replaced after construction.
    /// </summary>
    public UnitDesign UnitDesign { get; set; }
}
