using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The AI's view of the game's entities: an AI data, of the type registered for the entity's
/// type, for each entity of the game that has one; refreshed as the AI's turn begins.
/// </summary>
public class AIDataRepositoryAIHelper : IAIDataRepositoryAIHelper
{
	private readonly Dictionary<GameEntityGUID, AIData_GameEntity> aiData = new Dictionary<GameEntityGUID, AIData_GameEntity>();

	private readonly Dictionary<Type, Type> aiDataTypes = new Dictionary<Type, Type>();

	private readonly IGameEntityRepositoryService gameEntityRepositoryService;

	public AIDataRepositoryAIHelper(IGameEntityRepositoryService gameEntityRepositoryService)
	{
		this.gameEntityRepositoryService = gameEntityRepositoryService;
	}

	public IEnumerable AIDataGameEntities
	{
		get
		{
			return this.aiData.Values;
		}
	}

	public AIData_GameEntity GetAIData(GameEntityGUID gameEntityGuid)
	{
		AIData_GameEntity data;
		this.aiData.TryGetValue(gameEntityGuid, out data);
		return data;
	}

	public T GetAIData<T>(GameEntityGUID gameEntityGuid) where T : AIData_GameEntity
	{
		return this.GetAIData(gameEntityGuid) as T;
	}

	/// <summary>
	/// A GUID is valid while its entity is in the game and the AI holds its data.
	/// </summary>
	public bool IsGUIDValid(GameEntityGUID gameEntityGuid)
	{
		return gameEntityGuid.IsValid && this.gameEntityRepositoryService.Contains(gameEntityGuid) && this.aiData.ContainsKey(gameEntityGuid);
	}

	public void RegisterAIDataType(Type gameEntityType, Type aiDataType)
	{
		this.aiDataTypes[gameEntityType] = aiDataType;
	}

	public bool TryGetAIData(GameEntityGUID gameEntityGuid, out AIData_GameEntity aiData)
	{
		return this.aiData.TryGetValue(gameEntityGuid, out aiData);
	}

	public bool TryGetAIData<T>(GameEntityGUID gameEntityGuid, out T aiData) where T : AIData_GameEntity
	{
		aiData = this.GetAIData<T>(gameEntityGuid);
		return aiData != null;
	}

	/// <summary>
	/// Makes the data of the entities that came into the game, refreshes them all, and releases
	/// those of the entities that left it.
	/// </summary>
	public void Refresh()
	{
		HashSet<GameEntityGUID> present = new HashSet<GameEntityGUID>();
		foreach (IGameEntity gameEntity in (IEnumerable<IGameEntity>)this.gameEntityRepositoryService)
		{
			Type aiDataType = this.aiDataTypes.Where((KeyValuePair<Type, Type> pair) => pair.Key.IsInstanceOfType(gameEntity)).Select((KeyValuePair<Type, Type> pair) => pair.Value).FirstOrDefault();
			if (aiDataType == null)
			{
				continue;
			}
			AIData_GameEntity data;
			if (!this.aiData.TryGetValue(gameEntity.GUID, out data))
			{
				data = (AIData_GameEntity)Activator.CreateInstance(aiDataType, gameEntity);
				this.aiData.Add(gameEntity.GUID, data);
			}
			data.Refresh();
			present.Add(gameEntity.GUID);
		}
		foreach (GameEntityGUID guid in this.aiData.Keys.Where((GameEntityGUID guid) => !present.Contains(guid)).ToArray())
		{
			this.aiData[guid].Release();
			this.aiData.Remove(guid);
		}
	}
}
