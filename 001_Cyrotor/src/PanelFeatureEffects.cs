using System.Collections;

/// <summary>
/// A feature that shows a list of effects under its title.
/// </summary>
public class PanelFeatureEffects : GuiPanelFeature
{
	public AgePrimitiveLabel Title;

	public EffectMapper EffectMapper;

	/// <summary>
	/// The title of the effects, when the feature has one.
	/// </summary>
	protected string defaultEffects;

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		if (!string.IsNullOrEmpty(this.defaultEffects))
		{
			this.Title.Text = this.defaultEffects;
		}
	}
}
