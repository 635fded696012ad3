/*
 * Lists a city's pending constructions and keeps that list current. Bind finds the city's queue
 * through its empire's industry and listens to it. Every add or remove redraws the table, but only
 * while the panel is visible. Unbind stops listening before it clears the city.
 */
using System.ComponentModel;
using System.Linq;

/// <summary>
/// The city's construction queue: its constructions, first first, a line each. It refreshes as
/// constructions come and go.
/// </summary>
public class CityQueuePanel : CityPanel
{
	public AgeTransform QueueTable;

	public AgePrimitiveLabel ConstructionLinePrefab;

	private ConstructionQueue constructionQueue;

	public override void Bind(City city)
	{
		base.Bind(city);
		// The city must not be null, as its empire is read to find the queue.
		this.constructionQueue = city.Empire.GetAgency<DepartmentOfIndustry>().GetConstructionQueue(city);
		this.constructionQueue.CollectionChanged += this.ConstructionQueue_CollectionChanged;
	}

	public override void Unbind()
	{
		if (this.constructionQueue != null)
		{
			this.constructionQueue.CollectionChanged -= this.ConstructionQueue_CollectionChanged;
			this.constructionQueue = null;
		}
		base.Unbind();
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (this.constructionQueue != null)
		{
			base.RefreshConstructibleTable(this.QueueTable, this.ConstructionLinePrefab, this.constructionQueue.PendingConstructions.Select((Construction construction) => construction.ConstructibleElement).ToArray());
		}
	}

	private void ConstructionQueue_CollectionChanged(object sender, CollectionChangeEventArgs e)
	{
		if (base.IsVisible)
		{
			this.RefreshContent();
		}
	}
}
