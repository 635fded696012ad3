/*
 * Service contract that enumerates fast travel node entities and finds one by GUID, optionally as
 * a specific node type.
 */
using System.Collections.Generic;

using Cyrotor.Unity.Framework;

public
interface IFastTravelNodeRepositoryService : IService
{
    IEnumerable<IFastTravelNodeGameEntity>	Nodes { get; }

    bool TryGetNode(GameEntityGUID guid, out IFastTravelNodeGameEntity nodeEntity);
    bool TryGetNode<T>(GameEntityGUID guid, out T nodeEntity) where T : IFastTravelNodeGameEntity;
}
