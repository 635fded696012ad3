/// <summary>
/// Contract for droppables that may be constrained and are checked per empire.
/// </summary>
public
interface IDroppableWithConstraint
{
    bool Constrained { get; }

    bool CanBePicked(Empire empire, params object[] parameters);
}
