/*
 * Declares a PlayerController repository that also tracks one active controller. The active
 * controller is set through SetActivePlayerController, and an event exists for changes to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrotor.Unity.Framework;

public interface IPlayerControllerRepositoryService : IService, IEnumerable, IRepositoryService<PlayerController>, IEnumerable<PlayerController>
{
	event EventHandler<ActivePlayerControllerChangeEventArgs> ActivePlayerControllerChange;

	PlayerController ActivePlayerController { get; }

	void SetActivePlayerController(PlayerController playerController);
}
