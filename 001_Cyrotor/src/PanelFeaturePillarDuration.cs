/*
 * Shows how many turns a pillar lasts: the remaining time of a placed pillar, or the duration a
 * definition gives for the active empire. The panel is hidden when that value is zero or less.
 */
using System.Collections;
using Cyrotor.Unity.Framework;

public class PanelFeaturePillarDuration : GuiPanelFeature
{
	public AgePrimitiveLabel Title;

	protected override IEnumerator OnShow(params object[] parameters)
	{
		this.Title.Text = string.Empty;
		int duration = 0;
		PillarDefinition pillarDefinition = null;
		if (this.context is PillarDefinition)
		{
			pillarDefinition = (this.context as PillarDefinition);
		}
		else if (this.context is Pillar)
		{
			// pillarDefinition stays null here, so the remaining time is not replaced by the
			// definition's full duration below.
			Pillar pillar = this.context as Pillar;
			duration = (int)pillar.RemainingTime;
		}
		else if (this.context is ConstructibleTooltipData)
		{
			pillarDefinition = ((this.context as ConstructibleTooltipData).Constructible as PillarDefinition);
		}
		if (pillarDefinition != null)
		{
			IPlayerControllerRepositoryService playerControllerRepositoryService = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
			Empire empire = playerControllerRepositoryService.ActivePlayerController.Empire as Empire;
			duration = (int)pillarDefinition.GetDuration(empire);
		}
		if (duration > 0)
		{
			string format = string.Empty;
			// The wording depends on the count: 1 takes the single form, multiples of ten such as
			// 20 take their own form, and others such as 15 take the plural. $(Input) is then
			// replaced with the number.
			if (duration < 2)
			{
				format = AgeLocalizer.Instance.LocalizeString("%FeatureDurationSingle");
			}
			else if (duration % 10 == 0)
			{
				format = AgeLocalizer.Instance.LocalizeString("%FeatureDurationTen");
			}
			else
			{
				format = AgeLocalizer.Instance.LocalizeString("%FeatureDurationPlural");
			}
			this.Title.Text = format.Replace("$(Input)", duration.ToString());
		}
		yield return base.OnShow(parameters);
		if (duration <= 0)
		{
			base.AgeTransform.Visible = false;
		}
		yield break;
	}
}
