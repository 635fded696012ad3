/*
 * Manages leeches keyed by GameEntityGUID: create, fetch, destroy, extend, replace definition, and
 * list them by leeched entity or by leeching empire.
 */
using System.Collections.Generic;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;

public interface ILeechService : IService
{
	Leech GetLeech(GameEntityGUID leechGuid);

	/// <summary>
	/// The generic constraint requires the leeched context to be both a SimulationObjectWrapper and
	/// an IGameEntity.
	/// </summary>
	void CreateLeech<T>(GameEntityGUID leechGuid, LeechDefinition leechDefinition, Empire leecher, T leechedContext, int duration) where T : SimulationObjectWrapper, IGameEntity;

	void DestroyLeech(GameEntityGUID leechGuid);

	void ExtendLeechDuration(GameEntityGUID leechGuid, int duration);

	IEnumerable<Leech> GetLeechesOn(IGameEntity leechedContext);

	IEnumerable<Leech> GetLeechesFrom(Empire leecher);

	void ReplaceLeechDefinition(GameEntityGUID leechGuid, LeechDefinition leechDefinition, int duration);
}
