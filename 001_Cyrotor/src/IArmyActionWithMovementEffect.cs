/// <summary>
/// Contract for army actions that report whether they zero out movement.
/// </summary>
public
interface IArmyActionWithMovementEffect
{
    bool ZeroMovement { get; }
}
