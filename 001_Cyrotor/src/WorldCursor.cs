using System;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.View;
using UnityEngine;

/// <summary>
/// Base of the world view's cursors: what a click on the world map does. The tile under the
/// mouse is the highlighted world position, shared by the cursors; the cursor targets that stand
/// on it are the highlighted ones. A cursor learns the running game and the world view's
/// technique as it is activated, and the cursor target service; it keeps the cursor target that
/// is selected.
/// </summary>
public class WorldCursor : Cyrotor.Unity.View.Cursor
{
	private static WorldPosition highlightedWorldPosition = WorldPosition.Invalid;

	private readonly HashSet<StaticString> mouseCursorKeys = new HashSet<StaticString>();

	private IGame game;

	private WorldViewTechnique worldViewTechnique;

	protected IGuiTooltipService guiTooltipService;

	public WorldCursor()
	{
		this.IsAbleToBackOnLeftClick = true;
	}

	public static event EventHandler<HighlightedWorldPositionChangeEventArgs> HighlightedWorldPositionChange;

	/// <summary>
	/// Gets or sets the tile under the mouse (the engine's picking is not rebuilt: the player or a
	/// test sets it, as it sets the input); the cursor targets on that tile become the highlighted
	/// ones, an army's first, as the picking hits what stands on the ground before the ground
	/// (a district, a point of interest, a kaiju's garrison); then the change goes out.
	/// </summary>
	public static WorldPosition HighlightedWorldPosition
	{
		get
		{
			return WorldCursor.highlightedWorldPosition;
		}
		set
		{
			if (value == WorldCursor.highlightedWorldPosition)
			{
				return;
			}
			WorldCursor.highlightedWorldPosition = value;
			ICursorTargetService cursorTargetService = Services.GetService<ICursorTargetService>();
			if (cursorTargetService != null)
			{
				cursorTargetService.Highlight(UnityEngine.Object.FindObjectsOfType<CursorTarget>().Where((CursorTarget cursorTarget) => value.IsValid && cursorTarget.gameObject.activeInHierarchy && cursorTarget is IWorldPositionable && ((IWorldPositionable)cursorTarget).WorldPosition == value).OrderBy((CursorTarget cursorTarget) => (cursorTarget is ArmyWorldCursorTarget) ? 0 : 1).ToArray());
			}
			if (WorldCursor.HighlightedWorldPositionChange != null)
			{
				WorldCursor.HighlightedWorldPositionChange(null, new HighlightedWorldPositionChangeEventArgs(value));
			}
		}
	}

	/// <summary>
	/// Gets or sets the region that the world cursors show as selected, if any.
	/// </summary>
	public static Region SelectedRegion { get; set; }

	/// <summary>
	/// Gets whether a left click that picks nothing takes the cursor back.
	/// </summary>
	public bool IsAbleToBackOnLeftClick { get; protected set; }

	/// <summary>
	/// Gets whether the camera stays where it is while the cursor is active.
	/// </summary>
	public bool IsStatic { get; protected set; }

	/// <summary>
	/// Gets the layers that the cursor picks in.
	/// </summary>
	public LayerMask LayerMask { get; protected set; }

	protected IGameService GameService
	{
		get
		{
			return Services.GetService<IGameService>();
		}
	}

	protected ICursorTargetService CursorTargetService { get; private set; }

	protected IGlobalPositionningService GlobalPositionningService { get; private set; }

	protected IVisibilityService VisibilityService { get; private set; }

	protected IViewService ViewService
	{
		get
		{
			return Services.GetService<IViewService>();
		}
	}

	protected CursorTarget Selection { get; set; }

	protected override void OnCursorActivate(bool activate, params object[] parameters)
	{
		base.OnCursorActivate(activate, parameters);
		// A placement cursor with a caption has the placement screen show it while it is active.
		IGuiService guiService = Services.GetService<IGuiService>();
		if (this is IWorldPlacementCursorWithCaption && guiService != null)
		{
			if (activate)
			{
				guiService.Show(typeof(MetaPanelPlacement), this);
			}
			else
			{
				guiService.Hide(typeof(MetaPanelPlacement));
			}
		}
		if (!activate)
		{
			return;
		}
		this.CursorTargetService = Services.GetService<ICursorTargetService>();
		IGame currentGame = (this.GameService == null) ? null : this.GameService.Game;
		if (currentGame != this.game)
		{
			this.game = currentGame;
			this.GameChange(currentGame);
		}
		WorldView worldView = (this.ViewService == null) ? null : (this.ViewService.FindByType(typeof(WorldView)) as WorldView);
		WorldViewTechnique currentTechnique = (worldView == null) ? null : worldView.CurrentWorldViewTechnique;
		if (currentTechnique != this.worldViewTechnique)
		{
			this.worldViewTechnique = currentTechnique;
			this.WorldViewTechniqueChange(currentTechnique);
		}
	}

	/// <summary>
	/// A left click that picks nothing takes the cursor back, where the cursor is able to: the
	/// selection is dropped.
	/// </summary>
	protected override void OnCursorClick(MouseButton mouseButton, CursorTarget[] cursorTargets)
	{
		base.OnCursorClick(mouseButton, cursorTargets);
		if (mouseButton == MouseButton.Left && this.IsAbleToBackOnLeftClick && !cursorTargets.Any((CursorTarget cursorTarget) => cursorTarget.ValidateSelection()))
		{
			this.CursorTargetService.Select(null);
			this.Back();
		}
	}

	protected override void OnSelectionChanged(CursorTarget[] cursorTargets, List<CursorTarget> selectedCursorTargets)
	{
		base.OnSelectionChanged(cursorTargets, selectedCursorTargets);
		this.Selection = selectedCursorTargets.FirstOrDefault();
	}

	protected virtual void GameChange(IGame game)
	{
		this.VisibilityService = (game == null) ? null : game.Services.GetService<IVisibilityService>();
		this.guiTooltipService = Services.GetService<IGuiTooltipService>();
	}

	protected virtual void WorldViewTechniqueChange(WorldViewTechnique technique)
	{
		this.GlobalPositionningService = (technique == null) ? null : technique.GetService<IGlobalPositionningService>();
	}

	/// <summary>
	/// Centres the view on a target and, if asked, selects it.
	/// </summary>
	protected void Focus(object target, bool select)
	{
		if (this.ViewService != null)
		{
			this.ViewService.SelectAndCenter(target, select);
		}
	}

	/// <summary>
	/// Adds or removes a key of the mouse cursor's look.
	/// </summary>
	protected void SetMouseCursorKeyStatus(StaticString key, bool status)
	{
		if (status)
		{
			this.AddMouseCursorKey(key);
		}
		else
		{
			this.RemoveMouseCursorKeyIFN(key);
		}
	}

	protected void AddMouseCursorKey(StaticString key)
	{
		IMouseCursorService mouseCursorService = Services.GetService<IMouseCursorService>();
		if (this.mouseCursorKeys.Add(key) && mouseCursorService != null)
		{
			mouseCursorService.AddKey(key);
		}
	}

	/// <summary>
	/// Removes a key of the mouse cursor's look, if the cursor added it.
	/// </summary>
	protected void RemoveMouseCursorKeyIFN(StaticString key)
	{
		IMouseCursorService mouseCursorService = Services.GetService<IMouseCursorService>();
		if (this.mouseCursorKeys.Remove(key) && mouseCursorService != null)
		{
			mouseCursorService.RemoveKey(key);
		}
	}

	/// <summary>
	/// Shows the tooltip of a tile; the world cursor has none of its own.
	/// </summary>
	protected virtual void ShowTooltip(WorldPosition worldPosition)
	{
	}
}
