/*
 * Reports a camouflaged army detected in a region. LoadEvent requires the detected empire, the
 * event's empire and the region. It stores the detected empire wrapped as OtherGuiEmpire, along
 * with the region. FormatDescription uses them as format arguments 0 and 1, colorizing the name
 * relative to the player. No panel type is set in this constructor.
 */
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class GuiNotificationCamouflagedArmyDetected : GuiNotification
{
	public GuiNotificationCamouflagedArmyDetected()
	{
		this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationCamouflagedArmyDetected;
	}

	public GuiEmpire OtherGuiEmpire { get; protected set; }

	public Region Region { get; protected set; }

	public override string FormatDescription(string baseFormat, global::Cyrotor.Unity.Gui.IGuiService guiService)
	{
		return string.Format(AgeLocalizer.Instance.LocalizeString(baseFormat), this.OtherGuiEmpire.GetColorizedLocalizedNameAndFaction(this.PlayerEmpire, false), this.Region);
	}

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event notification)
	{
		EventCamouflagedArmyDetected eventCamouflagedArmyDetected = notification as EventCamouflagedArmyDetected;
		// Any missing piece refuses the event before anything is stored, so FormatDescription
		// never sees partial data from this load.
		if (eventCamouflagedArmyDetected == null || eventCamouflagedArmyDetected.DetectedEmpire == null || eventCamouflagedArmyDetected.Empire == null || eventCamouflagedArmyDetected.Region == null)
		{
			return false;
		}
		this.OtherGuiEmpire = new GuiEmpire(eventCamouflagedArmyDetected.DetectedEmpire);
		this.Region = eventCamouflagedArmyDetected.Region;
		return base.LoadEvent(notification);
	}
}
