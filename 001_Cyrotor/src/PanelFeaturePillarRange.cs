/*
 * Shows a pillar's range as the largest Range among its world effects whose prerequisites the
 * active empire meets. The pillar is found from a definition, a placed pillar or a constructible
 * tooltip. After the base show, the panel is hidden when no such effect has a positive range.
 */
using System.Collections;
using System.Collections.Generic;
using Cyrotor.Unity.Framework;
using UnityEngine;

public class PanelFeaturePillarRange : GuiPanelFeature
{
	public AgePrimitiveLabel Title;

	protected override IEnumerator OnShow(params object[] parameters)
	{
		this.Title.Text = string.Empty;
		PillarDefinition pillarDefinition = null;
		if (this.context is PillarDefinition)
		{
			pillarDefinition = (this.context as PillarDefinition);
		}
		else if (this.context is Pillar)
		{
			Pillar pillar = this.context as Pillar;
			pillarDefinition = pillar.PillarDefinition;
		}
		else if (this.context is ConstructibleTooltipData)
		{
			pillarDefinition = ((this.context as ConstructibleTooltipData).Constructible as PillarDefinition);
		}
		int range = 0;
		if (pillarDefinition != null)
		{
			IPlayerControllerRepositoryService playerControllerRepositoryService = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
			Empire empire = playerControllerRepositoryService.ActivePlayerController.Empire as Empire;
			IWorldEffectProvider provider = pillarDefinition as IWorldEffectProvider;
			IEnumerable<WorldEffectDefinition> worldEffectDefinitions = provider.GetWorldEffects();
			if (worldEffectDefinitions != null)
			{
				foreach (WorldEffectDefinition worldEffectDefinition in worldEffectDefinitions)
				{
					if (worldEffectDefinition.CheckPrerequisites(empire))
					{
						// Passing effects with ranges 2 and 4 give 4; effects that fail their
						// prerequisites don't count.
						range = Mathf.Max(range, worldEffectDefinition.Range);
					}
				}
			}
			if (range > 0)
			{
				this.Title.Text = AgeLocalizer.Instance.LocalizeString("%PanelFeaturePillarRange");
				// The $(Input) placeholder in the localized text takes the range.
				this.Title.Text = this.Title.Text.Replace("$(Input)", range.ToString());
			}
		}
		yield return base.OnShow(parameters);
		if (range <= 0)
		{
			base.AgeTransform.Visible = false;
		}
		yield break;
	}
}
