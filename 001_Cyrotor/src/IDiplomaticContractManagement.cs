/// <summary>
/// Contract for changing a diplomatic contract's terms and its state.
/// </summary>
public
interface IDiplomaticContractManagement
{
    void ApplyDiplomaticTermChange(DiplomaticTermChange diplomaticTermChange);
    void SetDiplomaticState(DiplomaticContractState destinationState);
}
