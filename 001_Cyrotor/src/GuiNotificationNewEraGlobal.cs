using System.Collections.Generic;

/// <summary>
/// Notification for an era that every empire enters, with what it unlocks. No event of the game
/// announces an era yet, so none is made.
/// </summary>
public class GuiNotificationNewEraGlobal : GuiNotification
{
	public List<Unlock> Unlocks { get; protected set; }

	/// <summary>
	/// One thing that the era unlocks: its category, the name of its definition, and its quest.
	/// </summary>
	public class Unlock
	{
		public string Category { get; set; }

		public StaticString Definition { get; set; }

		public Quest Quest { get; set; }
	}
}
