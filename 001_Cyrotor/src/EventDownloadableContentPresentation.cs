/*
 * Announces a downloadable content item. It derives straight from Event rather than GameEvent, so
 * it carries no empire, only the event name and the content.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventDownloadableContentPresentation : Event
{
	public static Cyrotor.StaticString Name = "EventDownloadableContentPresentation";

	public EventDownloadableContentPresentation(DownloadableContent downloadableContent) : base(Name)
	{
		DownloadableContent = downloadableContent;
	}

	public DownloadableContent DownloadableContent { get; private set; }
}
