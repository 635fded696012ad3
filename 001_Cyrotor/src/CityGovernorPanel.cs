/// <summary>
/// The city's governor: the hero assigned to its garrison, by its title; none leaves it empty.
/// </summary>
public class CityGovernorPanel : CityPanel
{
	public AgePrimitiveLabel GovernorName;

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (base.City != null)
		{
			this.GovernorName.Text = (base.City.Hero == null) ? string.Empty : new GuiHero(base.City.Hero, base.City.Empire).Title;
		}
	}
}
