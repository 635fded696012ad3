/*
 * Shows how many creeping nodes the player's empire has, the main city's net growth, and a button
 * that toggles the creeping-node label layer. Bind subscribes to node and city collection changes
 * and to empire refreshes, each of which reruns RefreshContent; Unbind removes the same handlers.
 * OnLoadGame binds to the player's empire and routes event-service events through a map keyed by
 * event name, whose single entry refreshes the panel when a node upgrade finishes for this empire.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;

public class CreepingNodesPanel : GuiPlayerControllerPanel
{
	/// <summary>
	/// Handler type for the name-keyed map that EventService_EventRaise dispatches through.
	/// </summary>
	private delegate void EventHandler(Cyrotor.Unity.Event.Event raisedEvent);

	public AgeControlButton ShowNodesButton;

	public AgePrimitiveLabel FoodConsumptionValue;

	public AgePrimitiveLabel CreepingNodesCount;

	private DepartmentOfTheInterior departmentOfTheInterior;

	private DepartmentOfCreepingNodes departmentOfCreepingNodes;

	private IEventService eventService;

	private Dictionary<StaticString, CreepingNodesPanel.EventHandler> eventHandlers;

	public override void Bind(Empire empire)
	{
		base.Bind(empire);
		this.departmentOfTheInterior = base.Empire.GetAgency<DepartmentOfTheInterior>();
		this.departmentOfCreepingNodes = base.Empire.GetAgency<DepartmentOfCreepingNodes>();
		if (this.departmentOfCreepingNodes != null)
		{
			// Handlers are attached only when the agency exists, and Unbind checks the same fields
			// before detaching them.
			this.departmentOfCreepingNodes.CollectionChanged += new CollectionChangeEventHandler(this.OnCreepingNodesCollectionChanged);
		}
		if (this.departmentOfTheInterior != null)
		{
			this.departmentOfTheInterior.CitiesCollectionChanged += new CollectionChangeEventHandler(this.OnCitiesCollectionChanged);
		}
		base.Empire.Refreshed += new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Simulation_Refreshed);
		// A hidden panel is not refreshed here; OnShow refreshes it when it appears.
		if (base.IsVisible)
		{
			this.RefreshContent();
		}
	}

	public override void Unbind()
	{
		if (this.departmentOfCreepingNodes != null)
		{
			// Removing a new delegate instance works because delegates compare equal by target and
			// method.
			this.departmentOfCreepingNodes.CollectionChanged -= new CollectionChangeEventHandler(this.OnCreepingNodesCollectionChanged);
			this.departmentOfCreepingNodes = null;
		}
		if (this.departmentOfTheInterior != null)
		{
			this.departmentOfTheInterior.CitiesCollectionChanged -= new CollectionChangeEventHandler(this.OnCitiesCollectionChanged);
			this.departmentOfTheInterior = null;
		}
		if (base.Empire != null)
		{
			base.Empire.Refreshed -= new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Simulation_Refreshed);
		}
		base.Unbind();
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (this.departmentOfCreepingNodes != null)
		{
			int count = this.departmentOfCreepingNodes.Nodes.Count;
			int underConstructionCount = this.departmentOfCreepingNodes.GetNodesUnderConstruction().Length;
			// Built nodes first, then those under construction, e.g. 5 nodes with 2 under
			// construction show "3 (+2)".
			this.CreepingNodesCount.Text = (count - underConstructionCount).ToString() + " (+" + underConstructionCount.ToString() + ")";
			int netCityGrowth = 0;
			// Without a main city the growth shows 0 and the toggle button is disabled.
			if (this.departmentOfTheInterior.MainCity != null)
			{
				// The cast to int drops the fraction, e.g. 3.7 becomes 3 and -2.5 becomes -2.
				netCityGrowth = (int)this.departmentOfTheInterior.MainCity.GetPropertyValue(SimulationProperties.NetCityGrowth);
				this.ShowNodesButton.AgeTransform.Enable = true;
			}
			else
			{
				this.ShowNodesButton.AgeTransform.Enable = false;
			}
			this.FoodConsumptionValue.Text = netCityGrowth.ToString();
		}
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		this.RefreshContent();
		yield break;
	}

	protected override IEnumerator OnHide(bool instant)
	{
		yield return base.OnHide(instant);
		yield break;
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		this.Bind(base.PlayerController.Empire as Empire);
		// The map is built once per game load; OnUnloadGame sets it to null, so the next load
		// builds it again.
		if (this.eventHandlers == null)
		{
			this.RegisterEventHandlers();
		}
		this.eventService = Services.GetService<IEventService>();
		Diagnostics.Assert(this.eventService != null);
		this.eventService.EventRaise += new EventHandler<EventRaiseEventArgs>(this.EventService_EventRaise);
		yield break;
	}

	protected override void OnUnloadGame(IGame game)
	{
		base.Hide(true);
		if (this.eventService != null)
		{
			this.eventService.EventRaise -= new EventHandler<EventRaiseEventArgs>(this.EventService_EventRaise);
		}
		if (this.eventHandlers != null)
		{
			this.eventHandlers.Clear();
			this.eventHandlers = null;
		}
		base.OnUnloadGame(game);
	}

	private void RegisterEventHandlers()
	{
		this.eventHandlers = new Dictionary<StaticString, CreepingNodesPanel.EventHandler>();
		this.eventHandlers.Add(EventCreepingNodeUpgradeComplete.Name, new CreepingNodesPanel.EventHandler(this.OnEventCreepingNodeUpgradeComplete));
	}

	private void EventService_EventRaise(object sender, EventRaiseEventArgs e)
	{
		CreepingNodesPanel.EventHandler eventHandler;
		// Events with no entry in the map, or arriving after the map was cleared, are ignored.
		if (this.eventHandlers != null && e.RaisedEvent != null && this.eventHandlers.TryGetValue(e.RaisedEvent.EventName, out eventHandler))
		{
			eventHandler(e.RaisedEvent);
		}
	}

	public void OnToggleCreepingNodes()
	{
		// Shows the layer only when a main city exists and the layer is hidden; in every other
		// case, including no main city, it hides the layer.
		if (this.departmentOfTheInterior.MainCity != null && base.GuiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().IsHidden)
		{
			base.GuiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().IsHidden = false;
			base.GuiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().Show(new object[0]);
		}
		else
		{
			base.GuiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().IsHidden = true;
			base.GuiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().Hide(true);
		}
	}

	/// <summary>
	/// Any change to the node collection reruns the whole refresh, as do the two handlers below.
	/// </summary>
	protected void OnCreepingNodesCollectionChanged(object sender, CollectionChangeEventArgs e)
	{
		this.RefreshContent();
	}

	protected void OnCitiesCollectionChanged(object sender, CollectionChangeEventArgs e)
	{
		this.RefreshContent();
	}

	private void Simulation_Refreshed(object sender)
	{
		this.RefreshContent();
	}

	private void OnEventCreepingNodeUpgradeComplete(Cyrotor.Unity.Event.Event eventRaised)
	{
		EventCreepingNodeUpgradeComplete eventCreepingNodeUpgradeComplete = eventRaised as EventCreepingNodeUpgradeComplete;
		// Upgrades of other empires are ignored; for this empire the simulation is refreshed
		// before the panel reads its values.
		if (eventCreepingNodeUpgradeComplete != null && eventCreepingNodeUpgradeComplete.Empire.Index == base.Empire.Index)
		{
			base.Empire.Refresh(false);
			this.RefreshContent();
		}
	}
}
