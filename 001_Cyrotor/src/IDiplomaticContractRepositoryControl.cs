/*
 * Service repository of diplomatic contracts that can be cleared and can unregister contracts by
 * entity or by GUID.
 */
using System.Collections.Generic;
using Cyrotor.Unity.Framework;

public
interface IDiplomaticContractRepositoryControl : IService, IEnumerable<DiplomaticContract>, IRepositoryService<DiplomaticContract>
{
    void Clear();

    void Unregister(IGameEntity gameEntity);

    void Unregister(GameEntityGUID guid);
}
