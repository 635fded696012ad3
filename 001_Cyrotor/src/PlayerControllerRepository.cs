/*
 * Keeps a list of player controllers, finds one by id and tracks which one is active, raising
 * ActivePlayerControllerChange whenever the active controller is set. Unregistering the active
 * controller clears it through SetActivePlayerController, so listeners hear a change to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// The player controllers of the game, by id; the active one is the local player's.
/// </summary>
public class PlayerControllerRepository : GameAncillary, IService, IPlayerControllerRepositoryService, IPlayerControllerRepositoryControl
{
	private readonly List<PlayerController> playerControllers = new List<PlayerController>();

	public event EventHandler<ActivePlayerControllerChangeEventArgs> ActivePlayerControllerChange;

	public PlayerController ActivePlayerController { get; private set; }

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		serviceContainer.AddService<IPlayerControllerRepositoryService>(this);
	}

	public void Register(PlayerController instance)
	{
		// There is no duplicate check; GetPlayerControllerById returns the first match.
		this.playerControllers.Add(instance);
	}

	public void Unregister(PlayerController instance)
	{
		this.playerControllers.Remove(instance);
		if (this.ActivePlayerController == instance)
		{
			this.SetActivePlayerController(null);
		}
	}

	public PlayerController GetPlayerControllerById(StaticString id)
	{
		// Returns the first controller registered with that id, or null if there is none.
		return this.playerControllers.FirstOrDefault((PlayerController playerController) => playerController.Id == id);
	}

	public void SetActivePlayerController(PlayerController playerController)
	{
		this.ActivePlayerController = playerController;
		// The event is raised even when the same controller is set again.
		if (this.ActivePlayerControllerChange != null)
		{
			this.ActivePlayerControllerChange(this, new ActivePlayerControllerChangeEventArgs(playerController));
		}
	}

	public IEnumerator<PlayerController> GetEnumerator()
	{
		return this.playerControllers.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}
}
