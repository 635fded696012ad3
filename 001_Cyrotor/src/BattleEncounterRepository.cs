/*
 * Holds the battles the server is fighting, keyed by their encounter's GUID. It registers itself
 * as IBattleEncounterRepositoryService when the game binds its services, and it empties its table
 * when released.
 */
using System.Collections;
using System.Collections.Generic;
using Cyrotor.Unity.Framework;

/// <summary>
/// The battles that the server fights, by their encounter's GUID.
/// </summary>
public class BattleEncounterRepository : GameAncillary, IBattleEncounterRepositoryService
{
	private readonly Dictionary<GameEntityGUID, BattleEncounter> battleEncounters = new Dictionary<GameEntityGUID, BattleEncounter>();

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		serviceContainer.AddService<IBattleEncounterRepositoryService>(this);
		yield break;
	}

	public void Clear()
	{
		this.battleEncounters.Clear();
	}

	public IEnumerator<BattleEncounter> GetEnumerator()
	{
		return this.battleEncounters.Values.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	public void Register(BattleEncounter battleEncounter)
	{
		// Dictionary.Add throws ArgumentException if an encounter with the same GUID is already
		// registered.
		this.battleEncounters.Add(battleEncounter.GUID, battleEncounter);
	}

	public bool TryGetValue(GameEntityGUID guid, out BattleEncounter battleEncounter)
	{
		return this.battleEncounters.TryGetValue(guid, out battleEncounter);
	}

	public void Unregister(BattleEncounter battleEncounter)
	{
		// Unregistering an encounter that is not held does nothing.
		this.battleEncounters.Remove(battleEncounter.GUID);
	}

	protected override void Releasing()
	{
		base.Releasing();
		// Clearing after the base release leaves the table empty once the repository is released.
		this.Clear();
	}
}
