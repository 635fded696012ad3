/*
 * Declares a Player repository with a count, a change event and a NotifyChange method that takes
 * an action and a player, plus a read-only list view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Interop.Steamworks;
using Cyrotor.Unity.Framework;

public interface IPlayerRepositoryService : IService, IEnumerable, IEnumerable<Player>, IRepositoryService<Player>
{
	event EventHandler<PlayerRepositoryChangeEventArgs> OnChange;

	int Count { get; }

	void NotifyChange(PlayerRepositoryChangeAction action, Player player);

	Player GetPlayerBySteamID(SteamID steamIDUser);

	/// <summary>
	/// Returns an array, which allows several players for one empire index.
	/// </summary>
	Player[] GetPlayersByEmpireIndex(int empireIndex);

	IList<Player> AsReadOnlyList();
}
