/// <summary>
/// What the city may build: the constructibles of its empire's industry whose prerequisites the
/// empire meets, a line each.
/// </summary>
public class CityOptionsPanel : CityPanel
{
	public AgeTransform OptionsTable;

	public AgePrimitiveLabel OptionLinePrefab;

	/// <summary>
	/// Gets or sets whether the player may expand the panel to see more options.
	/// </summary>
	public bool AuthorizeExpand { get; set; }

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (base.City != null)
		{
			base.RefreshConstructibleTable(this.OptionsTable, this.OptionLinePrefab, base.City.Empire.GetAgency<DepartmentOfIndustry>().GetAvailableConstructibleElements());
		}
	}
}
