/*
 * Same shape as DelayedColossusSpawnCommand: a data holder pairing a garrison GUID and an entity
 * GUID with a unit design and a world position.
 */
using Cyrotor;

public class DelayedSolitaryUnitSpawnCommand
{
    public DelayedSolitaryUnitSpawnCommand(GameEntityGUID garrisonGameEntityGUID, GameEntityGUID gameEntityGUID, UnitDesign unitDesign, WorldPosition worldPosition)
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
    /// Only UnitDesign stays writable after construction; the other three properties are set once.
    /// </summary>
    public UnitDesign UnitDesign { get; set; }
}
