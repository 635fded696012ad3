/// <summary>
/// Notification for the player's empire entering a new technology era. No event of the game
/// announces an era yet, so none is made.
/// </summary>
public class GuiNotificationNewEra : GuiNotification
{
	public TechnologyEraDefinition TechnologyEraDefinition { get; protected set; }
}
