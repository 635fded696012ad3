/*
 * Tooltip feature that breaks a city's workers into lines from population, from pacified villages
 * and, when the city has a camp, from improvements. For a property tooltip, it also shows that
 * property's formatted value with its symbol. The improvements count is read from the camp
 * district descriptor and subtracted from the population bonus to give the pacified-villages
 * figure.
 */
using System.Collections;
using System.Collections.Generic;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Framework;

public class PanelFeatureCityPopulation : PanelFeatureEffects
{
	protected override IEnumerator OnShow(params object[] parameters)
	{
		// Get SimulationObject from context
		IPropertyEffectFeatureProvider propertyEffectFeatureProvider = this.context as IPropertyEffectFeatureProvider;
		
		if (this.context is SimulationPropertyTooltipData)
		{
			// check its context
			propertyEffectFeatureProvider = (this.context as SimulationPropertyTooltipData).Context;
			this.Value.Text = string.Empty;
		}
		
		if (propertyEffectFeatureProvider != null)
		{
			SimulationObject simulationObject = propertyEffectFeatureProvider.GetSimulationObject();

			// Variables
			float currPop, currBonus, fromImprovements=0, NonPatified;
			string fromPop, fromBonus, focus; 

			// Get all values
			currPop = simulationObject.GetPropertyValue(SimulationProperties.Population);
			fromPop = string.Format(AgeLocalizer.Instance.LocalizeString("%FeaturePopulationWorkersFromPopulation"), GuiFormater.FormatGui(currPop));

			currBonus = simulationObject.GetPropertyValue(SimulationProperties.PopulationBonus);
			// The camp check looks at the second show parameter, not at the context; the length
			// check keeps a call with a single parameter from indexing out of range.
			if (parameters.Length > 1)
			{
				if (parameters[1] != null)
				{
					if (parameters[1] is SimulationPropertyTooltipData)
					{
						// check its context
						var proptt = parameters[1] as SimulationPropertyTooltipData;
						if (proptt.Context is City)
						{
							var context = proptt.Context as City;
							if (context != null && context.Camp != null)
							{
								// check city has a camp
								var simulationDescriptorDatabase = Databases.GetDatabase<SimulationDescriptor>(false);
								if (simulationDescriptorDatabase.ContainsKey(Camp.SimulationDescriptorDistricTypeCamp))
								{
									var simulationDescriptor = simulationDescriptorDatabase.GetValue(Camp.SimulationDescriptorDistricTypeCamp);
									if (simulationDescriptor != null && simulationDescriptor.SimulationModifierDescriptors.Length > 0) //You have a Camp
									{
										// Each camp modifier targeting PopulationBonus adds
										// exactly one, whatever its own value.
										for (int m = 0; m < simulationDescriptor.SimulationModifierDescriptors.Length; m++)
											if (simulationDescriptor.SimulationModifierDescriptors[m].TargetPropertyName == SimulationProperties.PopulationBonus)
												fromImprovements++;
									}
								}
                            }
						}
					}
				}
			}

			// Worked case: PopulationBonus 3 and two matching camp modifiers give 1 from pacified
			// villages and 2 from improvements; without a camp, all 3 count as pacified.
			NonPatified = currBonus - fromImprovements;
			fromBonus = string.Format(AgeLocalizer.Instance.LocalizeString("%FeaturePopulationWorkersFromPacifiedVillages"), GuiFormater.FormatGui(NonPatified));
		
			// Add all values to the list
			var effectDescrs = new List<SimulationEffect.EffectDescription>();
			effectDescrs.Add(new SimulationEffect.EffectDescription(fromPop));
            effectDescrs.Add(new SimulationEffect.EffectDescription(fromBonus));
            // The improvements line is added only when a camp contributed, so a city without one
            // shows two lines.
            if (fromImprovements > 0)
			{
				focus = string.Format(AgeLocalizer.Instance.LocalizeString("%FeaturePopulationWorkersFromImprovements"), GuiFormater.FormatGui(fromImprovements));
				effectDescrs.Add(new SimulationEffect.EffectDescription(focus));
			}
			this.EffectMapper.LoadEffects(effectDescrs, true);

			var value_format = "#####0.#"; string res = null;

			// Only tooltip data names a property to show; with the format below, 12.34 reads 12.3,
			// followed by a space and the property's symbol.
			if (this.context is SimulationPropertyTooltipData)
			{
				this.GuiService.TryFormatSymbol((this.context as SimulationPropertyTooltipData).Title, out res, true);
				this.Value.Text = simulationObject.GetPropertyValue((this.context as SimulationPropertyTooltipData).Title).ToString(value_format) + ' ' + res;
			}
		}
		yield return base.OnShow(parameters);
	}

	public AgePrimitiveLabel Value;
}
