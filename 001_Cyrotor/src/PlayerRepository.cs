/*
 * Holds the game's players in registration order and mirrors each one into its empire's Players
 * list when that empire is a MajorEmpire. Register and Unregister raise OnChange with the matching
 * action through NotifyChange, which is public and can also be called directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor.Interop.Steamworks;
using Cyrotor.Unity.Framework;

/// <summary>
/// The players of the game. A player registered here is one of the players of a major empire.
/// </summary>
public class PlayerRepository : GameAncillary, IPlayerRepositoryService
{
	private readonly List<Player> players = new List<Player>();

	public event EventHandler<PlayerRepositoryChangeEventArgs> OnChange;

	public int Count
	{
		get
		{
			return this.players.Count;
		}
	}

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		serviceContainer.AddService<IPlayerRepositoryService>(this);
	}

	public void Register(Player instance)
	{
		// There is no duplicate check: registering a player twice adds it twice and notifies
		// twice.
		this.players.Add(instance);
		MajorEmpire majorEmpire = instance.Empire as MajorEmpire;
		if (majorEmpire != null)
		{
			majorEmpire.Players.Add(instance);
		}
		this.NotifyChange(PlayerRepositoryChangeAction.Add, instance);
	}

	public void Unregister(Player instance)
	{
		// Removing a player that is not registered changes nothing and raises no event.
		if (this.players.Remove(instance))
		{
			MajorEmpire majorEmpire = instance.Empire as MajorEmpire;
			if (majorEmpire != null)
			{
				majorEmpire.Players.Remove(instance);
			}
			this.NotifyChange(PlayerRepositoryChangeAction.Remove, instance);
		}
	}

	public void NotifyChange(PlayerRepositoryChangeAction action, Player player)
	{
		if (this.OnChange != null)
		{
			this.OnChange(this, new PlayerRepositoryChangeEventArgs(action, player));
		}
	}

	public Player GetPlayerBySteamID(SteamID steamIDUser)
	{
		return this.players.FirstOrDefault((Player player) => player.SteamID == steamIDUser);
	}

	public Player[] GetPlayersByEmpireIndex(int empireIndex)
	{
		// Every player whose empire has that index, or an empty array if there is none.
		return this.players.Where((Player player) => player.Empire.Index == empireIndex).ToArray();
	}

	public IList<Player> AsReadOnlyList()
	{
		// A read-only wrapper over the live list, so later registrations show through it.
		return this.players.AsReadOnly();
	}

	public IEnumerator<Player> GetEnumerator()
	{
		return this.players.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}
}
