/// <summary>
/// The units of a fortress's garrison; it is bound to the fortress, the first of its parameters.
/// </summary>
public class FortressGarrisonPanel : UnitListPanel
{
	public void Bind(params object[] parameters)
	{
		base.Bind(parameters[0] as Fortress, null, null);
	}
}
