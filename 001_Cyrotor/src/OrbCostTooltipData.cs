/*
 * Tooltip data that holds a class, title and description for an orb cost, along with the empire
 * involved. The constructor asserts that the empire is not null. The empire also serves as the
 * property effect context, and unlike the other properties it can be replaced after construction.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;

public class OrbCostTooltipData : IDescriptionFeatureProvider, ITitleFeatureProvider
{
    public OrbCostTooltipData(StaticString tooltipClass, Empire empire, string title, string description)
    {
        Diagnostics.Assert(empire != null);
        this.TooltipClass = tooltipClass;
        this.Empire = empire;
        this.Title = title;
        this.Description = description;
    }

    public StaticString TooltipClass { get; private set; }

    public Empire Empire { get; set; }

    public IPropertyEffectFeatureProvider Context { get { return Empire; } }

    public string Title { get; private set; }

    public string Description { get; private set; }
}
