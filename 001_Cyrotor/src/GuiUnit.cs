/// <summary>
/// A unit as the GUI shows it.
/// </summary>
public class GuiUnit
{
	public GuiUnit(Unit unit)
	{
		this.Unit = unit;
	}

	public Unit Unit { get; private set; }
}
