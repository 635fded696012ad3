using System.Collections;

/// <summary>
/// Base of the tooltip features that list effects: a title and an effect mapper, which the
/// feature fills with the descriptions it makes, with the GUI's simulation parser.
/// </summary>
public class PanelFeatureEffects : GuiPanelFeature
{
	public AgePrimitiveLabel Title;

	public GuiEffectMapper EffectMapper;

	protected IGuiSimulationParser simulationEffectParser;

	/// <summary>
	/// The title of the effects, when the feature gives one.
	/// </summary>
	protected string defaultEffects;

	/// <summary>
	/// Gets or sets how many turns the listed effects last.
	/// </summary>
	public int TurnDuration { get; set; }

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		this.simulationEffectParser = base.GuiService.GuiSimulationParser;
		this.EffectMapper.Initialize(base.GuiService, true);
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		if (!string.IsNullOrEmpty(this.defaultEffects))
		{
			this.Title.Text = this.defaultEffects;
		}
	}
}
