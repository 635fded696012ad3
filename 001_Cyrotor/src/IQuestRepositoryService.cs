/*
 * Declares a Quest entity repository shaped like the pillar and terraform device repositories:
 * change event, count, GUID indexer, per-empire enumeration, try-get and unregistration. It adds
 * lookups of a quest's empire and behaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

public interface IQuestRepositoryService : IService, IEnumerable, IRepositoryService<Quest>, IEnumerable<Quest>, IEnumerable<KeyValuePair<ulong, Quest>>
{
	event EventHandler<QuestRepositoryChangeEventArgs> QuestRepositoryChange;

	int Count { get; }

	IGameEntity this[GameEntityGUID guid] { get; }

	IEnumerable<Quest> AsEnumerable(int empireIndex);

	bool Contains(GameEntityGUID guid);

	Empire GetEmpireForQuest(GameEntityGUID questGuid);

	/// <summary>
	/// Behaviours are keyed by quest name and empire index, not by GUID.
	/// </summary>
	QuestBehaviour GetQuestBehaviour(StaticString questName, int empireIndex);

	bool TryGetValue(GameEntityGUID guid, out Quest gameEntity);

	void Unregister(IGameEntity gameEntity);

	void Unregister(GameEntityGUID guid);
}
