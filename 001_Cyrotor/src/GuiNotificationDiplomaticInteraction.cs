/// <summary>
/// A notification of what another empire did in diplomacy. It names that empire, and gives the
/// localization key of the interaction's own text.
/// </summary>
public abstract class GuiNotificationDiplomaticInteraction : GuiNotification
{
	public GuiEmpire OtherGuiEmpire { get; protected set; }

	public abstract string GetSpecificLocalizationKey();
}
