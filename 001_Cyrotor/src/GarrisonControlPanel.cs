/// <summary>
/// The column of a garrison's controls, beside the list of its units whose selection they act
/// on; it is bound to the garrison, the first of its parameters.
/// </summary>
public class GarrisonControlPanel : GuiPanel
{
	public UnitListPanel UnitListPanel { get; set; }

	public Garrison Garrison { get; private set; }

	public void Bind(params object[] parameters)
	{
		this.Garrison = parameters[0] as Garrison;
	}

	public void Unbind()
	{
		this.Garrison = null;
	}
}
