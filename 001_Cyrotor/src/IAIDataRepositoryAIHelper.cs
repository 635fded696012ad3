/*
 * Service contract for finding the AI data attached to a game entity by its GUID, through plain,
 * generic and Try-style lookups, for checking a GUID, enumerating all such data, and registering
 * which AI data type goes with a game entity type.
 */
using System;
using Cyrotor;
using System.Collections;
using System.Collections.Generic;
using Cyrotor.Collections;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Framework;
using UnityEngine;

public interface IAIDataRepositoryAIHelper : IService
{
	IEnumerable AIDataGameEntities { get; }

	AIData_GameEntity GetAIData(GameEntityGUID gameEntityGuid);

	T GetAIData<T>(GameEntityGUID gameEntityGuid) where T : AIData_GameEntity;

	bool IsGUIDValid(GameEntityGUID gameEntityGuid);

	void RegisterAIDataType(Type gameEntityType, Type aiDataType);

	bool TryGetAIData(GameEntityGUID gameEntityGuid, out AIData_GameEntity aiData);

	bool TryGetAIData<T>(GameEntityGUID gameEntityGuid, out T aiData) where T : AIData_GameEntity;
}
