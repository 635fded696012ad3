// Framework replacement: Cyrotor.Unity.Gui.GuiNotification, what the GUI makes of a game event:
// it loads the event, formats the title and description of the event's GUI element, names the
// panel that shows it and says whether that panel pops up by itself; the notification service
// lists the notifications.
namespace Cyrotor.Unity.Gui
{
    using System;

    using Cyrotor.Unity.Event;
    using Cyrotor.Unity.Framework;

    /// <summary>
    /// The notification service: it lists the notifications made from the game's events.
    /// </summary>
    public interface IGuiNotificationService : IService
    {
        /// <summary>
        /// Takes the notification out of the list and releases its event.
        /// </summary>
        void DestroyNotification(GuiNotification guiNotification);
    }

    /// <summary>
    /// A notification of one event. A derived notification refuses the events it cannot show.
    /// </summary>
    public class GuiNotification
    {
        /// <summary>
        /// Whether the notification's panel pops up by itself, rather than waiting in the list.
        /// </summary>
        protected bool autoshow;

        /// <summary>
        /// How high a notification stands in the list.
        /// </summary>
        public enum GuiNotificationPriority
        {
            LOW,
            HIGH,
        }

        public GuiNotificationPriority Priority { get; protected set; }

        /// <summary>
        /// Gets the type of the panel that shows the notification; null when it has none.
        /// </summary>
        public Type GuiNotificationPanelType { get; protected set; }

        public bool AutoShow
        {
            get
            {
                return this.autoshow;
            }
        }

        public Event RaisedEvent { get; private set; }

        /// <summary>
        /// Gets or sets whether the player has not opened the notification since its last event.
        /// </summary>
        public bool Unread { get; set; }

        public IGuiNotificationService GuiNotificationService { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public virtual bool LoadEvent(Event raisedEvent)
        {
            this.RaisedEvent = raisedEvent;
            this.Unread = true;
            return true;
        }

        public virtual void ReleaseEvent()
        {
            this.RaisedEvent = null;
        }

        public virtual string FormatNotificationItemTitle(string baseFormat, IGuiService guiService)
        {
            return AgeLocalizer.Instance.LocalizeString(baseFormat);
        }

        public virtual string FormatDescription(string baseFormat, IGuiService guiService)
        {
            return AgeLocalizer.Instance.LocalizeString(baseFormat);
        }

        /// <summary>
        /// Answers a click on the notification's item in the list.
        /// </summary>
        public virtual void OnItemClick(object itemData)
        {
        }

        /// <summary>
        /// Gets whether the turn may end while this notification is listed.
        /// </summary>
        public virtual bool CanProcessEndTurn()
        {
            return true;
        }
    }
}
