/*
 * Announces a captured city. The constructor caches the game's entity repository. LoadEvent stores
 * the captured city's GUID, and FormatDescription looks the city up again by that GUID. The text
 * therefore uses the city's current name, together with the conqueror's name.
 */
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class GuiNotificationCityCaptured : GuiNotification
{
	private IGameEntityRepositoryService gameEntityRepositoryService;

	public GuiNotificationCityCaptured()
	{
		this.autoshow = Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationCityCaptured;
		base.Priority = GuiNotification.GuiNotificationPriority.HIGH;
		base.GuiNotificationPanelType = typeof(NotificationPanelCityCaptured);
		// The repository is resolved once at construction, so this needs a running game whose Game
		// object is available.
		IGameService service=Cyrotor.Unity.Framework.Services.GetService<IGameService>();
		Cyrotor.Diagnostics.Assert(service != null);
		gameEntityRepositoryService=((Cyrotor.Unity.Framework.IServiceProvider)service.Game.Services).GetService<IGameEntityRepositoryService>();
		Cyrotor.Diagnostics.Assert(gameEntityRepositoryService != null);
	}

	public GameEntityGUID CityGuid { get; private set; }

	public override string FormatDescription(string baseFormat, global::Cyrotor.Unity.Gui.IGuiService guiService)
	{
		EventCityCaptured eventCityCaptured = base.RaisedEvent as EventCityCaptured;
		City city = null;
		IGameEntity gameEntity;
		// An empty string is returned when the GUID is unset, the entity is gone or not a City, or
		// the event has no conqueror.
		if (this.CityGuid.IsValid && this.gameEntityRepositoryService.TryGetValue(this.CityGuid, out gameEntity))
		{
			city = (gameEntity as City);
		}
		if (city != null && eventCityCaptured != null && eventCityCaptured.Conqueror != null)
		{
			return string.Format(AgeLocalizer.Instance.LocalizeString(baseFormat), city.LocalizedName, eventCityCaptured.Conqueror.LocalizedName);
		}
		return string.Empty;
	}

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event raisedEvent)
	{
		EventCityCaptured eventCityCaptured;
		// The base load runs first, and the conqueror check then decides the result.
		if (raisedEvent is EventCityCaptured && base.LoadEvent(raisedEvent))
		{
			eventCityCaptured = (raisedEvent as EventCityCaptured);
			if (eventCityCaptured.Conqueror != null)
			{
				this.CityGuid = eventCityCaptured.City.GUID;
				return true;
			}
		}
		return false;
	}
}
