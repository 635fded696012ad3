/*
 * Lists the world effects of a pillar, taken from a pillar definition, a placed pillar, or a
 * constructible tooltip whose constructible is a pillar definition. TurnDuration comes from the
 * definition's duration for the active empire or, for a placed pillar, its remaining time,
 * truncated to an int. Only effects whose prerequisites the active empire meets are parsed into
 * descriptions and loaded into the effect mapper. With no definition, the title and effect list
 * are cleared and the panel is hidden after the base show.
 */
using System.Collections;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using UnityEngine;

public class PanelFeaturePillar : PanelFeatureEffects
{
	public AgeTransform EffectsGroup;

	public override StaticString InternalName
	{
		get
		{
			return "Pillar";
		}
		protected set
		{
		}
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		IPlayerControllerRepositoryService playerControllerRepositoryService = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
		Empire empire = playerControllerRepositoryService.ActivePlayerController.Empire as Empire;
		PillarDefinition pillarDefinition = null;
		if (this.context is PillarDefinition)
		{
			pillarDefinition = (this.context as PillarDefinition);
			this.TurnDuration = (int)pillarDefinition.GetDuration(empire);
		}
		else if (this.context is Pillar)
		{
			Pillar pillar = this.context as Pillar;
			pillarDefinition = pillar.PillarDefinition;
			this.TurnDuration = (int)pillar.RemainingTime;
		}
		else if (this.context is ConstructibleTooltipData)
		{
			// A constructible that is not a pillar definition yields null, which gives a zero
			// duration and leads to the empty branch below.
			pillarDefinition = ((this.context as ConstructibleTooltipData).Constructible as PillarDefinition);
			this.TurnDuration = (pillarDefinition == null) ? 0 : (int)pillarDefinition.GetDuration(empire);
		}
		if (pillarDefinition != null)
		{
			IWorldEffectProvider provider = pillarDefinition as IWorldEffectProvider;
			IEnumerable<WorldEffectDefinition> worldEffectDefinitions = provider.GetWorldEffects();
			List<Cyrotor.Unity.Gui.SimulationEffect.EffectDescription> effectDescriptions = new List<Cyrotor.Unity.Gui.SimulationEffect.EffectDescription>();
			using (IEnumerator<WorldEffectDefinition> enumerator = worldEffectDefinitions.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					WorldEffectDefinition worldEffectDefinition = enumerator.Current;
					if (worldEffectDefinition.CheckPrerequisites(empire))
					{
						this.simulationEffectParser.ParseWorldEffectDefinition(worldEffectDefinition, effectDescriptions, provider.DefaultClass);
					}
				}
			}
			EffectMapper.LoadEffects(effectDescriptions, true);
			// The group is sized to the effect list's height plus its top and bottom margins and
			// offsets, so that it fits the loaded effects.
			this.EffectsGroup.Height = EffectMapper.EffectsList.Height + EffectMapper.EffectsList.PixelMarginTop + EffectMapper.EffectsList.PixelOffsetTop + EffectMapper.EffectsList.PixelMarginBottom + EffectMapper.EffectsList.PixelOffsetBottom;
		}
		else
		{
			this.Title.Text = string.Empty;
			EffectMapper.LoadEffects(null, true);
		}
		yield return base.OnShow(parameters);
		base.AgeTransform.Visible = (pillarDefinition != null);
		yield break;
	}
}
