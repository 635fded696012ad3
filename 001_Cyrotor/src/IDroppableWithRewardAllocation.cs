/// <summary>
/// Contract for droppables that allocate their reward to an empire.
/// </summary>
public
interface IDroppableWithRewardAllocation
{
    void AllocateRewardTo(Empire empire, params object[] parameters);
}
