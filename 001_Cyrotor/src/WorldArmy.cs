/*
 * Binds a world entity to an army when ignited, places it on its tile's world patch and follows
 * the army's position, path and move-stop events; Release unsubscribes and takes the drawn path
 * away. The path renderer service is fetched only when the active player's empire owns the army,
 * so for other armies every path step does nothing. The drawn path is kept so it can be removed
 * before another is drawn and refreshed as the army moves.
 */
using System;
using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using UnityEngine;

/// <summary>
/// Shows an army in the world: it stands on its tile, facing the army's way, and follows the army
/// as it moves. The path of an army of the active player's empire is drawn by the path renderer
/// while the army goes along it, and taken away when the army stops.
/// </summary>
public class WorldArmy : WorldEntity
{
	private IGlobalPositionningService globalPositionningService;

	private IPathRendererService pathRendererService;

	/// <summary>
	/// The path last handed to the renderer, or null when none is drawn; a null here also skips the
	/// position refresh on moves.
	/// </summary>
	private WorldPath renderedWorldPath;

	public Army Army { get; private set; }

	public override WorldPosition WorldPosition
	{
		get
		{
			return (this.Army == null) ? WorldPosition.Invalid : this.Army.WorldPosition;
		}
	}

	public override IEnumerator Ignite(IGameEntity gameEntity, Cyrotor.Unity.Framework.IServiceProvider serviceProvider)
	{
		yield return base.Ignite(gameEntity, serviceProvider);
		// A non-army entity throws only after the base ignition has already run.
		this.Army = gameEntity as Army;
		if (this.Army == null)
		{
			throw new InvalidOperationException("The game entity is not an army.");
		}
		this.globalPositionningService = serviceProvider.GetService<IGlobalPositionningService>();
		IPlayerControllerRepositoryService playerControllerRepositoryService = Services.GetService<IGameService>().Game.Services.GetService<IPlayerControllerRepositoryService>();
		// Only the owner's view draws paths; with no active player controller, no path is ever
		// drawn.
		if (playerControllerRepositoryService.ActivePlayerController != null && playerControllerRepositoryService.ActivePlayerController.Empire == this.Army.Empire)
		{
			this.pathRendererService = serviceProvider.GetService<IPathRendererService>();
		}
		this.Army.WorldPositionChange += this.Army_WorldPositionChange;
		this.Army.WorldPathChange += this.Army_WorldPathChange;
		this.Army.Army_OnMoveStop += this.Army_OnMoveStop;
		this.UpdatePosition();
		this.RenderPath(this.Army.WorldPath);
	}

	public override void Release()
	{
		if (this.Army != null)
		{
			this.Army.WorldPositionChange -= this.Army_WorldPositionChange;
			this.Army.WorldPathChange -= this.Army_WorldPathChange;
			this.Army.Army_OnMoveStop -= this.Army_OnMoveStop;
			this.Army = null;
		}
		// Passing null only removes the drawn path, so the Army cleared above is never read.
		this.RenderPath(null);
		this.pathRendererService = null;
		this.globalPositionningService = null;
		base.Release();
	}

	private void UpdatePosition()
	{
		WorldPatch worldPatch = this.globalPositionningService.GetWorldPatch(this.WorldPosition);
		if (worldPatch == null)
		{
			// Without a patch the transform keeps its last parent and position.
			Diagnostics.LogError("Invalid null world patch for world position '{0}'.", this.WorldPosition.ToString());
			return;
		}
		base.transform.parent = worldPatch.RootedTransform;
		base.transform.position = this.globalPositionningService.Get3DPosition(this.WorldPosition);
		this.WorldOrientation = this.Army.WorldOrientation;
		// An undefined orientation keeps the previous rotation.
		if (this.WorldOrientation != WorldOrientation.Undefined)
		{
			base.transform.localRotation = this.WorldOrientation.ToQuaternion();
		}
	}

	/// <summary>
	/// Draws the path in place of the one drawn before; null only takes the drawn one away.
	/// </summary>
	private void RenderPath(WorldPath worldPath)
	{
		if (this.pathRendererService == null)
		{
			return;
		}
		if (this.renderedWorldPath != null)
		{
			this.pathRendererService.RemovePath(this.renderedWorldPath);
			this.renderedWorldPath = null;
		}
		// A null path or one of length 0 or 1 is not drawn, though the previous one has still been
		// removed.
		if (worldPath != null && worldPath.Length > 1)
		{
			this.renderedWorldPath = worldPath;
			this.pathRendererService.RenderPath(worldPath, this.Army.WorldPosition);
		}
	}

	private void Army_WorldPositionChange(object sender, ArmyWorldPositionChangeEventArgs e)
	{
		this.UpdatePosition();
		if (this.renderedWorldPath != null)
		{
			this.pathRendererService.RefreshCurrentPosition(this.renderedWorldPath, this.Army.WorldPosition);
		}
	}

	private void Army_WorldPathChange(object sender, ArmyWorldPathChangeEventArgs e)
	{
		this.RenderPath(this.Army.WorldPath);
	}

	private void Army_OnMoveStop(object sender, EventArgs e)
	{
		// The path goes only when the army has none or stands on its destination; a stop before
		// the destination keeps it drawn.
		if (this.Army.WorldPath == null || this.Army.WorldPosition == this.Army.WorldPath.Destination)
		{
			this.RenderPath(null);
		}
	}
}
