/// <summary>
/// The name of a fortress and of the empire that occupies it; it is bound to the fortress, the
/// first of its parameters.
/// </summary>
public class FortressInfoPanel : GuiPanel
{
	public AgePrimitiveLabel FortressName;

	public AgePrimitiveLabel OccupantName;

	public Fortress Fortress { get; private set; }

	public void Bind(params object[] parameters)
	{
		this.Fortress = parameters[0] as Fortress;
	}

	public void Unbind()
	{
		this.Fortress = null;
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (this.Fortress != null)
		{
			this.FortressName.Text = this.Fortress.LocalizedName;
			this.OccupantName.Text = this.Fortress.IsOccupied ? this.Fortress.Occupant.LocalizedName : string.Empty;
		}
	}
}
