using Cyrotor;

/// <summary>
/// Tooltip data of a property that the GUI shows: the property (its title) and the object whose
/// property it is (its context).
/// </summary>
public class SimulationPropertyTooltipData
{
	public SimulationPropertyTooltipData(StaticString title, StaticString total, IPropertyEffectFeatureProvider context)
	{
		this.Title = title;
		this.Total = total;
		this.Context = context;
	}

	public StaticString Title { get; private set; }

	/// <summary>
	/// Gets the property that the tooltip gives as the total.
	/// </summary>
	public StaticString Total { get; private set; }

	public IPropertyEffectFeatureProvider Context { get; set; }
}
