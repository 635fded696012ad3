/*
 * Declares reward tables keyed by ulong: droplists for army kills and allocated droppable rewards,
 * plus a method that registers a droplist by army GUID and name.
 */
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using System.Collections.Generic;

public interface IQuestRewardRepositoryService : IService
{
	Dictionary<ulong, Droplist> ArmiesKillRewards { get; }

	Dictionary<ulong, IDroppableWithRewardAllocation> ArmiesKilledRewards { get; }

	void AddRewardForArmyKill(GameEntityGUID armyGUID, Cyrotor.StaticString droplistName);
}
