/// <summary>
/// The city's name, its population and growth (the growth stock, the stock the next inhabitant
/// needs, and the net growth a turn adds) and its defence. The region panel beside it shows the
/// city's ownership.
/// </summary>
public class CityInfoPanel : CityPanel
{
	public AgePrimitiveLabel CityName;

	public AgePrimitiveLabel PopulationValue;

	public AgePrimitiveLabel GrowthValue;

	public AgePrimitiveLabel DefenseValue;

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (base.City == null)
		{
			return;
		}
		float population = base.City.GetPropertyValue(SimulationProperties.Population);
		this.CityName.Text = base.City.LocalizedName;
		this.PopulationValue.Text = GuiFormater.FormatGui(population);
		this.GrowthValue.Text = string.Format("{0}/{1} ({2})", GuiFormater.FormatGui(base.City.GetPropertyValue(SimulationProperties.CityGrowthStock)), GuiFormater.FormatGui(DepartmentOfTheInterior.ComputeGrowthLimit(base.City.SimulationObject, population + 1f)), GuiFormater.FormatGui(base.City.GetPropertyValue(SimulationProperties.NetCityGrowth), false, true, true, 1));
		this.DefenseValue.Text = string.Format("{0}/{1}", GuiFormater.FormatGui(base.City.GetPropertyValue(SimulationProperties.CityDefensePoint)), GuiFormater.FormatGui(base.City.GetPropertyValue(SimulationProperties.MaximumCityDefensePoint)));
	}
}
