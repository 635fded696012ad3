/*
 * Enumerable service repository of battle encounters that can be cleared and searched by game
 * entity GUID.
 */
using System.Collections.Generic;
using Cyrotor.Unity.Framework;

public
interface IBattleEncounterRepositoryService : IService, IEnumerable<BattleEncounter>, IRepositoryService<BattleEncounter>
{
    void Clear();

    bool TryGetValue(GameEntityGUID guid, out BattleEncounter battleEncounter);
}
