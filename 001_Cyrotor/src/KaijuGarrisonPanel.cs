/*
 * Lists the units of a kaiju garrison and lets the player split the selected ones off into a new
 * army. Bind attaches the garrison and subscribes to its Refreshed event, and RefreshContent
 * rewrites the title with the current and maximum slot counts. CanCreateAndExplain decides whether
 * the create button is enabled and writes the reason into its tooltip. OnCreateCB posts an
 * OrderTransferGarrisonToNewArmy at the nearest usable tile, using the player-controller service
 * fetched in OnLoadGame. When that order is processed, OnCreateResponse finds the new army and,
 * one frame later, DeferredCreateArmy selects it and centres the view on it.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class KaijuGarrisonPanel : UnitListPanel
{
	/// <summary>
	/// Button that splits the selected units into a new army; Bind sets whether it is visible, and
	/// CanCreateAndExplain sets whether it is enabled, sets its tooltip and can hide it again.
	/// </summary>
	public AgeTransform CreateButton;

	private IPlayerControllerRepositoryService playerControllerRepositoryService;

	/// <summary>
	/// Set by Bind and cleared by Unbind; RefreshContent and CanCreateAndExplain read it without a
	/// null check, so the panel must be bound before they run.
	/// </summary>
	public KaijuGarrison KaijuGarrison { get; private set; }

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		Diagnostics.Assert(base.Game != null);
		// Kept for OnCreateCB, which posts the transfer order through the active player
		// controller; it is cleared again in OnUnloadGame.
		playerControllerRepositoryService = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
		Diagnostics.Assert(playerControllerRepositoryService != null);
	}

	protected override void OnUnloadGame(IGame game)
	{
		playerControllerRepositoryService = null;
		base.OnUnloadGame(game);
	}

	public void Bind(KaijuGarrison kaijuGarrison)
	{
		base.Bind(kaijuGarrison, null, null);
		KaijuGarrison = kaijuGarrison;
		// Garrison changes re-run RefreshContent through Kaiju_Refreshed; Unbind removes this
		// handler.
		KaijuGarrison.Refreshed += Kaiju_Refreshed;
		if (base.IsVisible)
		{
			RefreshContent();
		}
		// Shown only for the player's own empire once the technology is researched;
		// CanCreateAndExplain may still hide it when a kaiju unit is among the selection.
		CreateButton.Visible = !base.IsOtherEmpire && DepartmentOfScience.IsTechnologyResearched(KaijuGarrison.Empire, "TechnologyDefinitionMimics1");
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		// OnShow can run before any Bind, and RefreshContent needs a bound garrison, so the
		// refresh is skipped until then.
		if (KaijuGarrison != null)
		{
			RefreshContent();
		}
	}

	protected override void RefreshButtons()
	{
		base.RefreshButtons();
		if (CreateButton != null)
		{
			// CanCreateAndExplain is evaluated first, so the tooltip reason is updated even when
			// the base class currently blocks interactions.
			CreateButton.Enable = (CanCreateAndExplain() && base.interactionsAllowed);
		}
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		int currentUnitSlot = KaijuGarrison.CurrentUnitSlot;
		int maximumUnitSlot = KaijuGarrison.MaximumUnitSlot;
		// Exactly one unit uses the singular text; for example, 1 of 4 fills $Number=1 and $Max=4
		// into the singular format, while 0 or 3 of 4 use the plural one.
		if (currentUnitSlot == 1)
		{
			base.Title.Text = AgeLocalizer.Instance.LocalizeString("%GarrisonUnitsFormatSingle").Replace("$Number", currentUnitSlot.ToString()).Replace("$Max", maximumUnitSlot.ToString());
		}
		else
		{
			base.Title.Text = AgeLocalizer.Instance.LocalizeString("%GarrisonUnitsFormatPlural").Replace("$Number", currentUnitSlot.ToString()).Replace("$Max", maximumUnitSlot.ToString());
		}
	}

	public override void Unbind()
	{
		base.Unbind();
		// The null guard lets Unbind run on an unbound panel, as happens when it is called twice.
		if (KaijuGarrison != null)
		{
			KaijuGarrison.Refreshed -= Kaiju_Refreshed;
			KaijuGarrison = null;
		}
	}

	private void Kaiju_Refreshed(object sender)
	{
		RefreshContent();
	}

	protected void OnCreateResponse(object sender, TicketRaisedEventArgs args)
	{
		OnOrderResponse(sender, args);
		// Only a processed transfer whose order carries a valid new army GUID goes on to select
		// that army; other responses get only the base handling above.
		if (args.Result == PostOrderResponse.Processed && args.Order is OrderTransferGarrisonToNewArmy orderTransferGarrisonToNewArmy && orderTransferGarrisonToNewArmy.ArmyGuid.IsValid)
		{
			IGameEntityRepositoryService gameEntityRepositoryService = base.Game.Services.GetService<IGameEntityRepositoryService>();
			if (gameEntityRepositoryService != null && gameEntityRepositoryService.TryGetValue(orderTransferGarrisonToNewArmy.ArmyGuid, out IGameEntity gameEntity) && gameEntity is Army army)
			{
				// The coroutine is started by name, so this string must match the
				// DeferredCreateArmy method.
				base.StartCoroutine("DeferredCreateArmy", army);
			}
		}
	}

	private bool CanCreateAndExplain()
	{
		// The checks run in a fixed order, and the first one that fails sets the tooltip; for
		// example, a foreign garrison reports the enemy-units text even when nothing is selected.
		if (base.IsOtherEmpire)
		{
			CreateButton.AgeTooltip.Content = "%CreateTabEnemyUnitsDescription";
			return false;
		}
		if (Garrison.IsInEncounter)
		{
			CreateButton.AgeTooltip.Content = "%CityLockedInBattleDescription";
			return false;
		}
		if (selectedUnits.Count == 0)
		{
			CreateButton.AgeTooltip.Content = "%ArmyEmptySelectionDescription";
			return false;
		}
		if (!DepartmentOfScience.IsTechnologyResearched(KaijuGarrison.Empire, "TechnologyDefinitionMimics1"))
		{
			CreateButton.AgeTooltip.Content = "%CreateTabMissingTechnologyDescription";
			return false;
		}
		// Makes the button visible again before the unit loop, because an earlier call may have
		// hidden it for a kaiju unit.
		CreateButton.Visible = true;
		for (int i = 0; i < selectedUnits.Count; i++)
		{
			if (selectedUnits[i].GetPropertyValue(SimulationProperties.Movement) <= 0f)
			{
				CreateButton.AgeTooltip.Content = "%ArmyActionNotEnoughMovementToTransferDescription";
				return false;
			}
			// A kaiju unit in the selection hides the button instead of disabling it, and the
			// tooltip keeps whatever text it had.
			if (selectedUnits[i].SimulationObject.Tags.Contains("UnitTypeKaijus") || selectedUnits[i].SimulationObject.Tags.Contains("UnitTypeKaijusMilitia"))
			{
				CreateButton.Visible = false;
				return false;
			}
		}
		// The tile check runs last, after all the cheaper checks have passed.
		if (ComputeAvailablePositionsToSpawnSelectedUnits().Count == 0)
		{
			CreateButton.AgeTooltip.Content = "%NoPositionAvailableToCreateNewArmy";
			return false;
		}
		CreateButton.AgeTooltip.Content = "%CreateTabOKDescription";
		return true;
	}

	private void OnCreateCB(GameObject obj)
	{
		List<WorldPosition> availablePositions = ComputeAvailablePositionsToSpawnSelectedUnits();
		if (availablePositions != null && availablePositions.Count > 0)
		{
			// Disables the panel's input before the order is posted.
			base.AgeTransform.Enable = false;
			// Uses the first remaining position, which is the nearest one because the list is
			// sorted by distance from the garrison.
			OrderTransferGarrisonToNewArmy order = new OrderTransferGarrisonToNewArmy(KaijuGarrison.Empire.Index, KaijuGarrison.GUID, (from unit in selectedUnits
			select unit.GUID).ToArray(), availablePositions[0], StaticString.Empty, false, true, true);
			playerControllerRepositoryService.ActivePlayerController.PostOrder(order, out var _, OnCreateResponse);
		}
		// The selection is cleared whether or not an order was posted.
		UnselectAll();
	}

	/// <summary>
	/// Takes the candidate tiles around the garrison, keeps those the empire may move onto and
	/// sorts them nearest first. It then drops any tile that some selected unit cannot use. A tile
	/// survives only if, for every selected unit, the transition cost is finite, the unit has
	/// movement left, and the tile is stoppable and the step passable.
	/// </summary>
	private List<WorldPosition> ComputeAvailablePositionsToSpawnSelectedUnits()
	{
		IWorldPositionningService worldPositionningService = base.GameService.Game.Services.GetService<IWorldPositionningService>();
		IPathfindingService pathfindingService = base.GameService.Game.Services.GetService<IPathfindingService>();
		DepartmentOfForeignAffairs departmentOfForeignAffairs = KaijuGarrison.Empire.GetAgency<DepartmentOfForeignAffairs>();
		List<WorldPosition> availablePositions = DepartmentOfDefense.GetAvailablePositionsForArmyCreation(KaijuGarrison).Where((WorldPosition pos) => departmentOfForeignAffairs.CanMoveOn(pos, false, false)).OrderBy((WorldPosition position) => worldPositionningService.GetDistance(position, KaijuGarrison.WorldPosition)).ToList();
		for (int i = 0; i < selectedUnits.Count; i++)
		{
			Unit unit = selectedUnits[i];
			// Walking backward means a removal at index j shifts only the entries already checked,
			// so j-1 still points at the next unchecked tile.
			for (int j = availablePositions.Count - 1; j >= 0; j--)
			{
				WorldPosition worldPosition = availablePositions[j];
				float transitionCost = pathfindingService.GetTransitionCost(KaijuGarrison.WorldPosition, worldPosition, unit, PathfindingFlags.IgnoreFogOfWar, null);
				if (float.IsInfinity(transitionCost))
				{
					availablePositions.Remove(worldPosition);
				}
				else if (unit.GetPropertyValue(SimulationProperties.Movement) <= 0f)
				{
					availablePositions.Remove(worldPosition);
				}
				if (!pathfindingService.IsTileStopable(worldPosition, unit, PathfindingFlags.IgnoreFogOfWar, null) || !pathfindingService.IsTransitionPassable(KaijuGarrison.WorldPosition, worldPosition, unit, PathfindingFlags.IgnoreFogOfWar, null))
				{
					availablePositions.Remove(worldPosition);
				}
			}
		}
		return availablePositions;
	}

	private IEnumerator DeferredCreateArmy(Army army)
	{
		// Yields one frame, so the army is selected and centred only after the current response
		// handling has returned.
		yield return null;
		if (army != null)
		{
			IViewService viewService = Services.GetService<IViewService>();
			if (viewService != null)
			{
				viewService.SelectAndCenter(army, true);
			}
		}
	}
}
