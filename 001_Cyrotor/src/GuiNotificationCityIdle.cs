/*
 * Gathers idle cities into one stacking notification and drops them as they get work or are lost.
 * Each accepted event lists the city's GUID once and subscribes to that city's construction queue,
 * and LoadEvent also hooks the empire's city collection. A queue change drops every listed city
 * whose queue is no longer empty, and a city removal drops that city. When the list empties, the
 * notification destroys itself. ReleaseEvent detaches every handler and clears the list.
 */
using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Framework;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

public class GuiNotificationCityIdle : GuiStackableNotification
{
	private DepartmentOfTheInterior departmentOfTheInterior;
	private DepartmentOfIndustry departmentOfIndustry;
	private IGameEntityRepositoryService gameEntityRepositoryService;
	private List<GameEntityGUID> idleCities = new List<GameEntityGUID>();

	public System.Collections.Generic.List<GameEntityGUID> IdleCities
	{
	  get
	  {
		return this.idleCities;
	  }
	}

	public GuiNotificationCityIdle()
	{
		this.autoshow = Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationCityIdle;
		base.GuiNotificationPanelType = typeof(NotificationPanelCityIdle);
		base.Priority = GuiNotification.GuiNotificationPriority.HIGH;
		IGameService service=Cyrotor.Unity.Framework.Services.GetService<IGameService>();
		Cyrotor.Diagnostics.Assert(service != null);
		gameEntityRepositoryService=((Cyrotor.Unity.Framework.IServiceProvider)service.Game.Services).GetService<IGameEntityRepositoryService>();
		Cyrotor.Diagnostics.Assert(gameEntityRepositoryService != null);
	}

  /// <summary>
  /// Blocks the end of turn only while the notification is unread and still lists idle cities.
  /// </summary>
  public override bool CanProcessEndTurn()
  {
	return !this.Unread || this.idleCities.Count == 0;
  }

  public override bool LoadEvent(global::Cyrotor.Unity.Event.Event notification)
  {
	EventCityIdle eventCityIdle = notification as EventCityIdle;
	if (eventCityIdle != null)
	{
		// The agencies are stored before AddEvent runs, because AddEvent uses departmentOfIndustry
		// to reach the city's construction queue.
		this.departmentOfTheInterior = eventCityIdle.Empire.GetAgency<DepartmentOfTheInterior>();
		this.departmentOfTheInterior.CitiesCollectionChanged += DepartmentOfTheInterior_CitiesCollectionChanged;
		this.departmentOfIndustry = eventCityIdle.Empire.GetAgency<DepartmentOfIndustry>();
		return this.AddEvent(notification);
	}
	else
	{
		return false;
	}
  }

  public override bool AddEvent(global::Cyrotor.Unity.Event.Event notification)
  {
	EventCityIdle eventCityIdle = notification as EventCityIdle;
	if (eventCityIdle != null)
	{
		// A city that is already listed is not subscribed again, so each listed city has exactly
		// one queue handler; the event still reaches the base stack.
		if (!this.idleCities.Contains(eventCityIdle.City.GUID))
		{
			this.idleCities.Add(eventCityIdle.City.GUID);
			ConstructionQueue constructionQueue = departmentOfIndustry.GetConstructionQueue(eventCityIdle.City);
			constructionQueue.CollectionChanged += Queue_CollectionChanged;
		}
		return base.AddEvent(notification);
	}
	else
	{
		return false;
	}
  }

  public override void ReleaseEvent()
  {
	base.ReleaseEvent();
	// Unsubscribing happens before the list is cleared, because the loop needs the listed GUIDs to
	// find each queue.
	if (this.departmentOfIndustry != null)
	{
		for (int i = 0; i < this.IdleCities.Count; i++)
		{
			ConstructionQueue constructionQueue = this.departmentOfIndustry.GetConstructionQueue(this.IdleCities[i]);
			constructionQueue.CollectionChanged -= Queue_CollectionChanged;
		}
		this.departmentOfIndustry = null;
	}
	if (this.departmentOfTheInterior != null)
	{
		this.departmentOfTheInterior.CitiesCollectionChanged -= DepartmentOfTheInterior_CitiesCollectionChanged;
		this.departmentOfTheInterior = null;
	}
	this.IdleCities.Clear();
  }

  private void DepartmentOfTheInterior_CitiesCollectionChanged(object sender, CollectionChangeEventArgs e)
  {
	// Only removals are handled; other actions fall through to the empty check.
	if (e.Action == CollectionChangeAction.Remove)
	{
		City city = e.Element as City;
		// The queue handler is removed only when the removed city was actually listed.
		if (this.IdleCities.Remove(city.GUID))
		{
			ConstructionQueue constructionQueue = departmentOfIndustry.GetConstructionQueue(city.GUID);
			constructionQueue.CollectionChanged -= Queue_CollectionChanged;
		}
	}
	// The notification destroys itself once no idle city remains, for example after the last
	// listed city is removed.
	if (this.idleCities.Count == 0)
	{
		base.GuiNotificationService.DestroyNotification(this);
	}
  }

  private void Queue_CollectionChanged(object sender, CollectionChangeEventArgs e)
  {
	// The loop walks backwards so that RemoveAt does not shift unvisited entries. Any queue change
	// rechecks every listed city; for example, with three listed and one given a build order, only
	// that one is dropped.
	for (int i = this.IdleCities.Count - 1; i >= 0; i--)
	{
		ConstructionQueue constructionQueue = this.departmentOfIndustry.GetConstructionQueue(this.IdleCities[i]);
		if (constructionQueue.Length != 0)
		{
			constructionQueue.CollectionChanged -= Queue_CollectionChanged;
			this.idleCities.RemoveAt(i);
		}
	}
	if (this.idleCities.Count == 0)
	{
		base.GuiNotificationService.DestroyNotification(this);
	}
  }
}
