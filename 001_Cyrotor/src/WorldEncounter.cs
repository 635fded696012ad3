using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.View;

/// <summary>
/// Shows an encounter in the world: it stands on the defender's tile, the battle's centre, and
/// holds a world battle unit for each unit of its contenders. While an encounter of the active
/// player's empire goes on, the battle cursor is the current cursor and the GUI service shows the
/// battle screen bound to it.
/// </summary>
public class WorldEncounter : WorldEntity
{
	private readonly List<WorldBattleUnit> worldBattleUnits = new List<WorldBattleUnit>();

	private IWorldEntityFactoryService worldEntityFactoryService;

	public Encounter Encounter { get; private set; }

	public ReadOnlyCollection<WorldBattleUnit> WorldBattleUnits
	{
		get
		{
			return this.worldBattleUnits.AsReadOnly();
		}
	}

	/// <summary>
	/// Gets whether the active player's empire takes part in the encounter.
	/// </summary>
	public bool IsActivePlayerEncounter
	{
		get
		{
			IPlayerControllerRepositoryService playerControllerRepositoryService = Services.GetService<IGameService>().Game.Services.GetService<IPlayerControllerRepositoryService>();
			return playerControllerRepositoryService.ActivePlayerController != null && this.Encounter.Garrisons.Any((IGarrison garrison) => garrison.Empire == playerControllerRepositoryService.ActivePlayerController.Empire);
		}
	}

	public override IEnumerator Ignite(IGameEntity gameEntity, Cyrotor.Unity.Framework.IServiceProvider serviceProvider)
	{
		yield return base.Ignite(gameEntity, serviceProvider);
		this.Encounter = gameEntity as Encounter;
		if (this.Encounter == null)
		{
			throw new InvalidOperationException("The game entity is not an encounter.");
		}
		// The encounter may have been fought and let go during the frame waited for.
		if (!this)
		{
			yield break;
		}
		IGlobalPositionningService globalPositionningService = serviceProvider.GetService<IGlobalPositionningService>();
		IWorldPositionable defender = this.Encounter.Garrisons.Skip(1).FirstOrDefault() as IWorldPositionable;
		if (defender != null)
		{
			this.WorldPosition = defender.WorldPosition;
			base.transform.position = globalPositionningService.Get3DPosition(this.WorldPosition);
		}
		this.worldEntityFactoryService = serviceProvider.GetService<IWorldEntityFactoryService>();
		foreach (EncounterUnit encounterUnit in this.Encounter.Contenders.SelectMany((Contender contender) => contender.EncounterUnits))
		{
			WorldBattleUnit worldBattleUnit = this.worldEntityFactoryService.Create<WorldBattleUnit>(encounterUnit.Unit.GUID, base.transform);
			worldBattleUnit.Bind(this, encounterUnit, serviceProvider);
			this.worldBattleUnits.Add(worldBattleUnit);
		}
		if (this.IsActivePlayerEncounter)
		{
			Services.GetService<ICursorService>().ChangeCursor(typeof(EncounterBattleWorldCursor), this);
			IGuiService guiService = Services.GetService<IGuiService>();
			guiService.GetGuiPanel<MetaPanelBattle>().ParentObject = base.gameObject;
			guiService.Show(typeof(MetaPanelBattle), this.Encounter, this.WorldPosition, this);
		}
	}

	/// <summary>
	/// The battle screen asks, once the battle is over, that the battle be shut down: it hides.
	/// </summary>
	private void OnShutdownBattle()
	{
		Services.GetService<IGuiService>().Hide(typeof(MetaPanelBattle));
	}

	public override void Release()
	{
		foreach (WorldBattleUnit worldBattleUnit in this.worldBattleUnits)
		{
			worldBattleUnit.Unbind();
			this.worldEntityFactoryService.Release(worldBattleUnit.Unit.GUID);
		}
		this.worldBattleUnits.Clear();
		ICursorService cursorService = Services.GetService<ICursorService>();
		if (cursorService.CurrentCursor is EncounterBattleWorldCursor)
		{
			cursorService.ChangeCursorBack(typeof(WorldCursor));
		}
		this.Encounter = null;
		base.Release();
	}
}
