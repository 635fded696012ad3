using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;

/// <summary>
/// The notification service of a game. For each event of the event service that concerns the
/// active player (an event of no empire concerns every player) and has a notification class
/// (GuiNotification, or GuiGlobalNotification for a global event, followed by the event type's
/// name without "Event"), it makes the notification, which loads the event or refuses it;
/// formats the title and description of the event's GUI element; lists it by priority, and pops
/// its panel up when its auto-popup option is on. A stackable notification still listed takes
/// the later events of its type. The turn ends only when every listed notification lets it.
/// </summary>
public class GuiNotificationManager : GameAncillary, IGuiNotificationService
{
	private readonly List<GuiNotification> notifications = new List<GuiNotification>();

	private IEventService eventService;

	private IEndTurnService endTurnService;

	private IPlayerControllerRepositoryService playerControllerRepositoryService;

	public ReadOnlyCollection<GuiNotification> Notifications
	{
		get
		{
			return this.notifications.AsReadOnly();
		}
	}

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		yield return base.BindService<IEndTurnService>(serviceContainer, (IEndTurnService service) => this.endTurnService = service);
		yield return base.BindService<IPlayerControllerRepositoryService>(serviceContainer, (IPlayerControllerRepositoryService service) => this.playerControllerRepositoryService = service);
		this.eventService = Services.GetService<IEventService>();
		this.eventService.EventRaise += this.EventService_EventRaise;
		this.endTurnService.RegisterCanExecuteValidator(this.CanProcessEndTurn);
		serviceContainer.AddService<IGuiNotificationService>(this);
	}

	public void DestroyNotification(Cyrotor.Unity.Gui.GuiNotification guiNotification)
	{
		if (this.notifications.Remove(guiNotification as GuiNotification))
		{
			guiNotification.ReleaseEvent();
		}
	}

	protected override void Releasing()
	{
		base.Releasing();
		this.eventService.EventRaise -= this.EventService_EventRaise;
		this.endTurnService.UnregisterCanExecuteValidator(this.CanProcessEndTurn);
		foreach (GuiNotification guiNotification in this.notifications)
		{
			guiNotification.ReleaseEvent();
		}
		this.notifications.Clear();
	}

	private bool CanProcessEndTurn()
	{
		return this.notifications.All((GuiNotification guiNotification) => guiNotification.CanProcessEndTurn());
	}

	private void EventService_EventRaise(object sender, EventRaiseEventArgs e)
	{
		GameEvent gameEvent = e.RaisedEvent as GameEvent;
		PlayerController playerController = this.playerControllerRepositoryService.ActivePlayerController;
		if (playerController == null || (gameEvent != null && gameEvent.Empire != playerController.Empire))
		{
			return;
		}
		string eventTypeName = e.RaisedEvent.GetType().Name;
		int index = eventTypeName.IndexOf("Event", StringComparison.Ordinal);
		Type type = (index < 0) ? null : typeof(GuiNotificationManager).Assembly.GetType("Gui" + eventTypeName.Remove(index, "Event".Length).Insert(index, "Notification"));
		if (type == null || !typeof(GuiNotification).IsAssignableFrom(type) || type.IsAbstract)
		{
			return;
		}
		GuiStackableNotification stack = this.notifications.OfType<GuiStackableNotification>().FirstOrDefault((GuiStackableNotification item) => item.GetType() == type);
		GuiNotification guiNotification = stack;
		if (stack != null)
		{
			if (!stack.AddEvent(e.RaisedEvent))
			{
				return;
			}
		}
		else
		{
			guiNotification = (GuiNotification)Activator.CreateInstance(type);
			guiNotification.GuiNotificationService = this;
			if (!guiNotification.LoadEvent(e.RaisedEvent))
			{
				guiNotification.ReleaseEvent();
				return;
			}
			int position = this.notifications.FindIndex((GuiNotification item) => item.Priority < guiNotification.Priority);
			this.notifications.Insert((position < 0) ? this.notifications.Count : position, guiNotification);
		}
		IGuiService guiService = Services.GetService<IGuiService>();
		GuiElement guiElement;
		if (guiService.GuiPanelHelper.TryGetGuiElement(e.RaisedEvent.EventName, out guiElement))
		{
			guiNotification.Title = guiNotification.FormatNotificationItemTitle(guiElement.Title, guiService);
			guiNotification.Description = guiNotification.FormatDescription(guiElement.Description, guiService);
		}
		if (guiNotification.AutoShow && guiNotification.GuiNotificationPanelType != null)
		{
			guiService.Show(guiNotification.GuiNotificationPanelType, guiNotification, guiElement);
		}
	}
}
