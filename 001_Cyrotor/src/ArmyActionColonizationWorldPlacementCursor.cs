using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.View;

/// <summary>
/// Base of the cursors that place a city with an army: the path from the army to the tile under
/// the mouse is drawn as the mouse moves; a left click validates the placement (which each cursor
/// does in its own way) and the cursor goes back.
/// </summary>
public abstract class ArmyActionColonizationWorldPlacementCursor : ArmyActionWorldCursor
{
	protected DepartmentOfTheInterior departmentOfTheInterior;

	protected ArmyActionColonizationWorldPlacementCursor()
	{
		base.AllowSelection = false;
		base.IsStatic = true;
		this.IsAbleToBackOnLeftClick = false;
		base.LayerMask = 1 << UnityEngine.LayerMask.NameToLayer(WorldPlacementCursor.LayerName);
	}

	protected IPathfindingService PathfindingService { get; private set; }

	protected IPathRendererService PathRendererService { get; private set; }

	protected IPlayerControllerRepositoryService PlayerControllerRepositoryService { get; private set; }

	protected IWorldPositionningService WorldPositionningService { get; private set; }

	protected WorldPosition LastHighlightedWorldPosition { get; set; }

	protected WorldPath TemporaryWorldPath { get; set; }

	protected override void GameChange(IGame game)
	{
		base.GameChange(game);
		this.PathfindingService = (game == null) ? null : game.Services.GetService<IPathfindingService>();
		this.PlayerControllerRepositoryService = (game == null) ? null : game.Services.GetService<IPlayerControllerRepositoryService>();
		this.WorldPositionningService = (game == null) ? null : game.Services.GetService<IWorldPositionningService>();
	}

	protected override void WorldViewTechniqueChange(WorldViewTechnique technique)
	{
		base.WorldViewTechniqueChange(technique);
		this.PathRendererService = (technique == null) ? null : technique.GetService<IPathRendererService>();
	}

	protected override void OnCursorActivate(params object[] parameters)
	{
		base.OnCursorActivate(parameters);
		if (this.Army == null || this.ArmyAction == null)
		{
			this.Back();
			return;
		}
		this.departmentOfTheInterior = this.Army.Empire.GetAgency<DepartmentOfTheInterior>();
		this.TemporaryWorldPath = new WorldPath();
		this.LastHighlightedWorldPosition = WorldPosition.Invalid;
		WorldCursor.HighlightedWorldPositionChange += this.WorldCursor_HighlightedWorldPositionChange;
	}

	protected override void OnCursorDeactivate()
	{
		WorldCursor.HighlightedWorldPositionChange -= this.WorldCursor_HighlightedWorldPositionChange;
		if (this.TemporaryWorldPath != null && this.PathRendererService != null)
		{
			this.PathRendererService.RemovePath(this.TemporaryWorldPath);
		}
		this.TemporaryWorldPath = null;
		base.OnCursorDeactivate();
	}

	protected override void OnCursorClick(MouseButton mouseButton, CursorTarget[] cursorTargets)
	{
		base.OnCursorClick(mouseButton, cursorTargets);
		if (mouseButton != MouseButton.Left || this.Army == null)
		{
			return;
		}
		this.GeneratePath(WorldCursor.HighlightedWorldPosition);
		this.ValidatePath();
		this.Back();
	}

	/// <summary>
	/// Gets whether a city's centre may stand on the tile: a valid land tile that no district
	/// holds; and whether the empire has explored it, and whether a construction may stand there.
	/// </summary>
	protected bool AcceptDistrictTypeCenter(WorldPosition worldPosition, out bool isExplored, out bool isConstructible)
	{
		isExplored = worldPosition.IsValid && base.VisibilityService != null && base.VisibilityService.IsWorldPositionExploredFor(worldPosition, (Empire)this.Army.Empire);
		isConstructible = worldPosition.IsValid && this.WorldPositionningService.IsConstructible(worldPosition, 0);
		return worldPosition.IsValid && this.WorldPositionningService.GetRegion(worldPosition) != null && this.WorldPositionningService.GetDistrict(worldPosition) == null && !this.WorldPositionningService.IsWaterTile(worldPosition);
	}

	protected abstract void ValidatePath();

	private void WorldCursor_HighlightedWorldPositionChange(object sender, HighlightedWorldPositionChangeEventArgs e)
	{
		this.GeneratePath(e.WorldPosition);
	}

	/// <summary>
	/// Finds and draws the path from the army to the tile; none is kept when there is no way.
	/// </summary>
	private void GeneratePath(WorldPosition worldPosition)
	{
		if (this.TemporaryWorldPath == null || worldPosition == this.LastHighlightedWorldPosition)
		{
			return;
		}
		this.LastHighlightedWorldPosition = worldPosition;
		if (this.PathRendererService != null)
		{
			this.PathRendererService.RemovePath(this.TemporaryWorldPath);
		}
		this.TemporaryWorldPath.Clear();
		PathfindingResult pathfindingResult = worldPosition.IsValid ? this.PathfindingService.FindPath(this.Army, this.Army.WorldPosition, worldPosition, PathfindingManager.RequestMode.Default, null, PathfindingFlags.IgnoreArmies, null) : null;
		if (pathfindingResult != null)
		{
			this.TemporaryWorldPath.Build(pathfindingResult, this.Army.GetPropertyValue(SimulationProperties.MovementRatio), int.MaxValue, false);
			if (this.PathRendererService != null)
			{
				this.PathRendererService.RenderPath(this.TemporaryWorldPath, this.Army.WorldPosition);
			}
		}
	}
}
