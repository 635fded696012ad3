/*
 * A fast travel node gives entrance and exit positions and a travel bitmask. The entity variant
 * adds a simulation context.
 */
using Cyrotor;
using Cyrotor.Unity.Simulation;

public
interface IFastTravelNode
{
    int             TravelAllowedBitsMask { get; }
    WorldPosition[] GetTravelEntrancePositions();
    WorldPosition[] GetTravelExitPositions();
}

public
interface IFastTravelNodeGameEntity : IFastTravelNode, IGameEntity, IGameEntityWithWorldPosition, IWorldPositionable
{
    SimulationObject GetTravelNodeContext();
}
