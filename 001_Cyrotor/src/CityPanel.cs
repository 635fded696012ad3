/// <summary>
/// A panel of the city screen, bound to the city that the screen shows; the screen refreshes it
/// when the city changes.
/// </summary>
public class CityPanel : GuiPanel
{
	public City City { get; private set; }

	public virtual void Bind(City city)
	{
		this.City = city;
	}

	public virtual void Unbind()
	{
		this.City = null;
	}

	/// <summary>
	/// Shows a line of the table for each constructible, with its title, and hides the others.
	/// </summary>
	protected void RefreshConstructibleTable(AgeTransform table, AgePrimitiveLabel linePrefab, ConstructibleElement[] constructibleElements)
	{
		table.ReserveChildren(constructibleElements.Length, linePrefab.transform, linePrefab.name);
		table.RefreshChildrenIList(constructibleElements, (AgeTransform tableItem, ConstructibleElement constructibleElement, int index) => tableItem.GetComponent<AgePrimitiveLabel>().Text = new ConstructibleTooltipData(this.City.Empire, this.City, constructibleElement).Title, true, false);
	}
}
