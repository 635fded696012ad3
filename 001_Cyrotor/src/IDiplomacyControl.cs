/*
 * Service contract for server-side diplomacy changes: the start of a turn, the relation state
 * between two empires, and contract state transitions.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;

public
interface IDiplomacyControl : IService
{
    void OnServerBeginTurn();

    void SetDiplomaticRelationStateBetweenEmpires(Empire empireA, Empire empireB, StaticString diplomaticRelationStateName);

    void SetDiplomaticContractState(DiplomaticContract diplomaticContract, DiplomaticContractState destinationState);
}
