/*
 * Construction status event that also records why construction stopped, as one of four StopCause
 * values.
 */
using Cyrotor;
using Cyrotor.Unity.Game;

public class EventConstructionStopped : EventConstructionStatus
{
    public EventConstructionStopped(Cyrotor.Unity.Game.Empire empire, EventConstructionStopped.StopCause cause, GameEntityGUID context, ConstructibleElement constructibleElement) : base(empire, context, constructibleElement, EventConstructionStopped.Name)
    {
        this.Cause = cause;
    }

    public static StaticString Name = "EventConstructionStopped";

    public EventConstructionStopped.StopCause Cause { get; private set; }

    /// <summary>
    /// Values are numbered from zero in declaration order; reordering them changes their numeric
    /// values.
    /// </summary>
    public enum StopCause
    {
        UniqueConstruction,
        FalsePrerequisites,
        Besiege,
        OccupiedSpawnLocation
    }
}
