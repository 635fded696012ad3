/*
 * Service contract that finds the active contract between a proposing empire and a receiving
 * empire.
 */
using Cyrotor.Unity.Framework;

public
interface IDiplomacyService : IService
{
    bool TryGetActiveDiplomaticContract(Empire empireWhichProposes, Empire empireWhichReceives, out DiplomaticContract diplomaticContract);
}
