using Cyrotor;

/// <summary>
/// The data of a tooltip over a simulation property: the property, the property of its total,
/// and what holds them.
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

	public StaticString Total { get; private set; }

	public IPropertyEffectFeatureProvider Context { get; set; }
}
