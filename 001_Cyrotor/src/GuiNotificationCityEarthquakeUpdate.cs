/*
 * Tracks a city under earthquake and removes the notification once that city leaves its owner's
 * city list. LoadEvent accepts only events whose city is currently under earthquake. It remembers
 * the city's GUID and subscribes to the owning empire's CitiesCollectionChanged, and ReleaseEvent
 * unsubscribes. Clicking the item looks the city up by GUID in the cached entity repository, then
 * selects it and centers the view on it.
 */
using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Framework;
using System;
using System.ComponentModel;

public class GuiNotificationCityEarthquakeUpdate : GuiNotification
{
	private IGameEntityRepositoryService gameEntityRepositoryService;
	private DepartmentOfTheInterior departmentOfTheInterior;

	public GuiNotificationCityEarthquakeUpdate()
	{
		base.Priority = GuiNotification.GuiNotificationPriority.HIGH;
		// The panel type here is the world screen type.
		base.GuiNotificationPanelType = typeof(GameWorldScreen);
		IGameService service=Cyrotor.Unity.Framework.Services.GetService<IGameService>();
		Cyrotor.Diagnostics.Assert(service != null);
		gameEntityRepositoryService=((Cyrotor.Unity.Framework.IServiceProvider)service.Game.Services).GetService<IGameEntityRepositoryService>();
		Cyrotor.Diagnostics.Assert(gameEntityRepositoryService != null);
	}

	public GameEntityGUID CityGuid { get; private set; }

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		EventCityEarthquakeUpdate eventCityEarthquakeUpdate;
		if (raisedEvent is EventCityEarthquakeUpdate && base.LoadEvent(raisedEvent))
		{
			eventCityEarthquakeUpdate = (raisedEvent as EventCityEarthquakeUpdate);
			// A city no longer under earthquake is refused, after the base load has already taken
			// the event.
			if(eventCityEarthquakeUpdate.City.IsUnderEarthquake)
			{
				this.CityGuid=eventCityEarthquakeUpdate.City.GUID;
				departmentOfTheInterior=eventCityEarthquakeUpdate.Empire.GetAgency<DepartmentOfTheInterior>();
				// This is paired with the removal in ReleaseEvent so that the department stops
				// calling back into a released notification.
				departmentOfTheInterior.CitiesCollectionChanged+=CitiesCollectionChanged;
				return true;
			}
			return false;
		}
		return false;
	}

	public override void OnItemClick(object itemData)
	{
		IGameEntity city;
		// The city may have been removed since the load; in that case the error is logged and
		// nothing is selected.
		if (!this.gameEntityRepositoryService.TryGetValue(this.CityGuid, out city))
		{
			Diagnostics.LogError("GuiNotificationCityEarthquakeUpdate.OnItemClick failed because the target game entity is not valid.");
			return;
		}
		if (!(city is City))
		{
			Diagnostics.LogError("GuiNotificationCityEarthquakeUpdate.OnItemClick failed because the target game entity is not a city.");
			return;
		}
		IViewService service = Cyrotor.Unity.Framework.Services.GetService<IViewService>();
		if (service != null)
		{
			service.SelectAndCenter(city as City, true);
		}
	}

	public override void ReleaseEvent()
	{
		base.ReleaseEvent();
		if(departmentOfTheInterior!=null)
		{
			departmentOfTheInterior.CitiesCollectionChanged-=CitiesCollectionChanged;
			departmentOfTheInterior=null;
		}
	}

	/// <summary>
	/// Any change to the empire's cities triggers a linear scan for the tracked GUID. If the GUID
	/// is absent, the notification destroys itself through the notification service.
	/// </summary>
	private void CitiesCollectionChanged(object sender, CollectionChangeEventArgs e)
	{
		bool found=false;
		for(int i=0;i<departmentOfTheInterior.Cities.Count;i++)
		{
			if(departmentOfTheInterior.Cities[i].GUID==this.CityGuid)
			{
				found=true;
				break;
			}
		}
		if(!found)
		{
			GuiNotificationService.DestroyNotification(this);
		}
	}
}
