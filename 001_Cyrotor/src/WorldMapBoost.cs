/*
 * Shows a map boost on the world map. Ignite resolves services, requires a MapBoost entity,
 * subscribes to its status changes, attaches this transform to the patch of the boost's position
 * and instantiates the visual through the mapping service. The visual's particle controller
 * mirrors IsBuffAvailable, and the first status change also spawns a pickup effect that stays
 * until Release. Attaching and releasing both flag the patch's Buildings content as dirty.
 */
using System;
using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Session;
using Cyrotor.Unity.Simulation.Advanced;
using UnityEngine;

public class WorldMapBoost : WorldEntity, IWorldEntityWithCulling, IWorldEntityWithInterfaceConstraintCulling
{
	public static string FactionColorShaderParamName = "_FactionColor";

	private static int factionColorShaderParamId = -1;

	private MapBoost mapBoost;

	private GameObject mapBoostTypeObject;

	private GameObject mapBoostPickupFx;

	private ParticleControler boostParticleController;

	private IPlayerControllerRepositoryControl playerControllerRepositoryControl;

	bool IWorldEntityWithCulling.Visible { get; set; }

	/// <summary>
	/// The culling anchor sits one unit above the boost's position.
	/// </summary>
	Vector3 IWorldEntityWithInterfaceConstraintCulling.AnchorPosition
	{
		get
		{
			return base.transform.position + Vector3.up;
		}
	}

	bool IWorldEntityWithCulling.PrepareForCulling()
	{
		return true;
	}

	Transform IWorldEntityWithCulling.Transform
	{
		get
		{
			return this.Transform;
		}
	}

	private IGlobalPositionningService GlobalPositionningService { get; set; }

	private IWorldEntityMappingService WorldEntityMappingService { get; set; }

	public override IEnumerator Ignite(IGameEntity gameEntity, Cyrotor.Unity.Framework.IServiceProvider serviceProvider)
	{
		yield return base.Ignite(gameEntity, serviceProvider);

		this.GlobalPositionningService = serviceProvider.GetService<IGlobalPositionningService>();
		this.WorldEntityMappingService = serviceProvider.GetService<IWorldEntityMappingService>();
		IGameService gameService = Services.GetService<IGameService>();
		Diagnostics.Assert(gameService != null);
		IPlayerControllerRepositoryService playerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
		Diagnostics.Assert(playerControllerRepositoryService != null);
		this.playerControllerRepositoryControl = (playerControllerRepositoryService as IPlayerControllerRepositoryControl);
		Diagnostics.Assert(this.playerControllerRepositoryControl != null);
		// Anything other than a MapBoost aborts with InvalidOperationException, after the services
		// above have been resolved.
		mapBoost = gameEntity as MapBoost;
		if (mapBoost == null)
		{
			throw new InvalidOperationException("The game entity is not a pillar.");
		}
		mapBoost.StatusChanged += OnMapBoostStatusChanged;
		// Set before Attach, which looks up the patch from this position.
		this.WorldPosition = mapBoost.WorldPosition;
		this.Attach();
		this.CreateMapBoostType();
	}

	/// <summary>
	/// Flags the Buildings content of the patch containing this position; a missing patch is
	/// ignored.
	/// </summary>
	public void InvalidatePatch()
	{
		WorldPatch worldPatch = this.GlobalPositionningService.GetWorldPatch(this.WorldPosition);
		if (worldPatch != null)
		{
			worldPatch.Invalidate(WorldPatch.DirtyFlag.Buildings);
		}
	}

	public override void Release()
	{
		base.Release();
		WorldPatchDependantBehaviour.ClearContentASAP(base.gameObject);
		// Runs before GlobalPositionningService is cleared, since it needs that service.
		this.InvalidatePatch();
		if (mapBoost != null)
		{
			mapBoost.StatusChanged -= OnMapBoostStatusChanged;
			mapBoost = null;
		}
		this.DestroyMapBoostType();
		this.GlobalPositionningService = null;
	}

	/// <summary>
	/// With no patch the error is logged and the transform is left unparented and unplaced; Ignite
	/// still goes on to create the visual.
	/// </summary>
	private void Attach()
	{
		WorldPatch worldPatch = this.GlobalPositionningService.GetWorldPatch(this.WorldPosition);
		if (worldPatch == null)
		{
			Diagnostics.LogError("Invalid null world patch for world position '{0}'.", new object[]
			{
				base.WorldPosition.ToString()
			});
			return;
		}
		base.transform.parent = worldPatch.RootedTransform;
		base.transform.position = this.GlobalPositionningService.Get3DPosition(base.WorldPosition);
		this.InvalidatePatch();
	}

	private void CreateMapBoostType()
	{
		// One visual per ignition; the assert catches a second creation without
		// DestroyMapBoostType in between.
		Diagnostics.Assert(this.mapBoostTypeObject == null);
		InterpreterContext interpreterContext = new InterpreterContext(null);
		interpreterContext.Register("MapBoostDefinitionName", this.mapBoost.MapBoostDefinition.Name);
		this.mapBoostTypeObject = this.WorldEntityMappingService.Instantiate(this.mapBoost, "WorldMapBoost", interpreterContext);
		if (this.mapBoostTypeObject == null)
		{
			Diagnostics.LogError("Invalid null map boost type game object.");
			return;
		}
		this.mapBoostTypeObject.transform.parent = base.transform;
		this.mapBoostTypeObject.transform.localPosition = Vector3.zero;
		// Reuses the rotation the instance had before parenting as its rotation relative to this
		// transform.
		this.mapBoostTypeObject.transform.localRotation = this.mapBoostTypeObject.transform.rotation;
		this.boostParticleController = this.mapBoostTypeObject.GetComponent<ParticleControler>();
		if (this.boostParticleController != null)
		{
			this.boostParticleController.status = this.mapBoost.IsBuffAvailable;
			Empire localPlayerEmpire = this.GetLocalPlayerEmpire();
			// Flame mode depends on the local player's empire tags and is decided only here, at
			// creation.
			if (localPlayerEmpire != null && localPlayerEmpire.SimulationObject.Tags.Contains("FactionTraitFlamesHeatWave"))
			{
				this.boostParticleController.isFlame = true;
			}
		}
	}

	private void DestroyMapBoostType()
	{
		// DestroyImmediate removes both objects now rather than at the end of the frame.
		if (this.mapBoostTypeObject != null)
		{
			UnityEngine.Object.DestroyImmediate(this.mapBoostTypeObject);
			this.mapBoostTypeObject = null;
		}
		if (this.mapBoostPickupFx != null)
		{
			UnityEngine.Object.DestroyImmediate(this.mapBoostPickupFx);
			this.mapBoostPickupFx = null;
		}
	}

	/// <summary>
	/// The particle state follows every change; the pickup effect is created on the first change
	/// only and is not replayed later.
	/// </summary>
	private void OnMapBoostStatusChanged(object sender, EventArgs eventArgs)
	{
		if (this.boostParticleController != null)
		{
			this.boostParticleController.status = this.mapBoost.IsBuffAvailable;
		}
		if (this.mapBoostPickupFx == null)
		{
			this.mapBoostPickupFx = this.WorldEntityMappingService.Instantiate(this.mapBoost, "MapBoostPickup", null);
			if (this.mapBoostPickupFx == null)
			{
				Diagnostics.LogError("Invalid null map boost pickup game object.");
				return;
			}
			this.mapBoostPickupFx.transform.parent = base.transform;
			this.mapBoostPickupFx.transform.localPosition = Vector3.zero;
			this.mapBoostPickupFx.transform.localRotation = this.mapBoostPickupFx.transform.rotation;
		}
	}

	/// <summary>
	/// Builds the controller ID from the session user's account ID, so account 12345 gives
	/// "player#12345"; returns null when no controller or no empire is found.
	/// </summary>
	private Empire GetLocalPlayerEmpire()
	{
		ISessionService sessionService = Services.GetService<ISessionService>();
		Diagnostics.Assert(sessionService != null);
		Diagnostics.Assert(sessionService.Session != null);
		Diagnostics.Assert(sessionService.Session.IsOpened);
		Diagnostics.Assert(sessionService.Session.SteamIDUser.AccountID == Cyrotor.Unity.Framework.Application.UserUniqueID);
		string playerControllerId = "player#" + sessionService.Session.SteamIDUser.AccountID;
		PlayerController playerController = this.playerControllerRepositoryControl.GetPlayerControllerById(playerControllerId);
		if (playerController != null && playerController.Empire != null)
		{
			return playerController.Empire;
		}
		return null;
	}
}
