/// <summary>
/// The city's defence against spies: its anti-spy value. The city screen shows it where
/// espionage's pack is shared.
/// </summary>
public class CityEspionagePanel : CityPanel
{
	public AgePrimitiveLabel AntiSpyValue;

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (base.City != null)
		{
			this.AntiSpyValue.Text = GuiFormater.FormatGui(base.City.GetPropertyValue(SimulationProperties.CityAntiSpy));
		}
	}
}
