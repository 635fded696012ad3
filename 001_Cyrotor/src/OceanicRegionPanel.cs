/// <summary>
/// The panel of a region of the sea, where a fortress stands; it is bound to the fortress, the
/// first of its parameters, and shows its region's name.
/// </summary>
public class OceanicRegionPanel : GuiPanel
{
	public AgePrimitiveLabel RegionName;

	public Region Region { get; private set; }

	public void Bind(params object[] parameters)
	{
		Fortress fortress = parameters[0] as Fortress;
		this.Region = (fortress == null) ? null : fortress.Region;
	}

	public void Unbind()
	{
		this.Region = null;
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (this.Region != null)
		{
			this.RegionName.Text = this.Region.LocalizedName;
		}
	}
}
