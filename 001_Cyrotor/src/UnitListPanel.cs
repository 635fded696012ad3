using System;
using System.Collections.Generic;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using UnityEngine;

/// <summary>
/// A panel that lists the units of a garrison, of which the player selects some; the actions on
/// selected units follow the selection.
/// </summary>
public class UnitListPanel : GuiPanel
{
	public AgePrimitiveLabel Title;

	/// <summary>
	/// The units that the player has selected.
	/// </summary>
	protected List<Unit> selectedUnits;

	/// <summary>
	/// Whether the active player may send orders, as it was at the last refresh.
	/// </summary>
	protected bool interactionsAllowed;

	public UnitListPanel()
	{
		this.selectedUnits = new List<Unit>();
	}

	public event EventHandler SelectionChange;

	/// <summary>
	/// Gets the units that the player has selected.
	/// </summary>
	public List<Unit> SelectUnits
	{
		get
		{
			return this.selectedUnits;
		}
	}

	public Garrison Garrison { get; private set; }

	/// <summary>
	/// Gets whether the garrison belongs to another empire than the one that looks.
	/// </summary>
	public bool IsOtherEmpire { get; private set; }

	protected IGameService GameService
	{
		get
		{
			return Services.GetService<IGameService>();
		}
	}

	/// <summary>
	/// Binds the panel to a garrison, as the observer sees it (the active player's empire when
	/// none is given).
	/// </summary>
	public void Bind(Garrison garrison, Empire observer, GameObject client)
	{
		this.Garrison = garrison;
		if (observer == null)
		{
			observer = this.GameService.Game.Services.GetService<IPlayerControllerRepositoryService>().ActivePlayerController.Empire as Empire;
		}
		this.IsOtherEmpire = garrison.Empire != observer;
		this.selectedUnits.Clear();
	}

	public virtual void Unbind()
	{
		this.Garrison = null;
		this.selectedUnits.Clear();
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		this.interactionsAllowed = this.GameService.Game.Services.GetService<IPlayerControllerRepositoryService>().ActivePlayerController.CanSendOrders();
		this.RefreshButtons();
	}

	/// <summary>
	/// Clears the selection.
	/// </summary>
	public void UnselectAll()
	{
		this.selectedUnits.Clear();
		if (this.SelectionChange != null)
		{
			this.SelectionChange(this, EventArgs.Empty);
		}
		this.RefreshButtons();
	}

	protected virtual void RefreshButtons()
	{
	}

	/// <summary>
	/// The answer to an order the panel posted: the panel takes input again.
	/// </summary>
	protected void OnOrderResponse(object sender, TicketRaisedEventArgs args)
	{
		base.AgeTransform.Enable = true;
		if (base.IsVisible)
		{
			this.RefreshContent();
		}
	}
}
