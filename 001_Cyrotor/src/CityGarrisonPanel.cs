/// <summary>
/// The units of the city's garrison: "n units of max".
/// </summary>
public class CityGarrisonPanel : UnitListPanel
{
	public void Bind(City city)
	{
		base.Bind(city, null, null);
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (base.Garrison != null)
		{
			base.Title.Text = AgeLocalizer.Instance.LocalizeString((base.Garrison.CurrentUnitSlot == 1) ? "%GarrisonUnitsFormatSingle" : "%GarrisonUnitsFormatPlural").Replace("$Number", base.Garrison.CurrentUnitSlot.ToString()).Replace("$Max", base.Garrison.MaximumUnitSlot.ToString());
		}
	}
}
