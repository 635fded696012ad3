using System.Linq;
using Cyrotor;

/// <summary>
/// The panel of an overgrown city, which can be razed through its construction queue: it says
/// whether the raze is queued.
/// </summary>
public class OvergrownCityPanel : CityPanel
{
	/// <summary>
	/// The constructible that razes an overgrown city: the one the infected cities' lines queue.
	/// </summary>
	public static readonly StaticString CityConstructibleActionInfectedRaze = InfectedCityLine.CityConstructibleActionInfectedRaze;

	public AgePrimitiveLabel RazeDescription;

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (base.City != null)
		{
			bool razeQueued = base.City.Empire.GetAgency<DepartmentOfIndustry>().GetConstructionQueue(base.City).PendingConstructions.Any((Construction construction) => construction.ConstructibleElement.Name == OvergrownCityPanel.CityConstructibleActionInfectedRaze);
			this.RazeDescription.Text = AgeLocalizer.Instance.LocalizeString(razeQueued ? InfectedCityLine.RazeOvergrownCityQueuedDescriptionString : InfectedCityLine.RazeOvergrownCityDescriptionString);
		}
	}
}
