/*
 * Tooltip feature that lists a city's growth stock and the growth limits around its current
 * population as effect lines. For a property tooltip, it also shows that property's formatted
 * value with its symbol. The context is either the effect provider itself or tooltip data wrapping
 * it, and both paths read the same simulation object.
 */
using System.Collections;
using System.Collections.Generic;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Framework;

public class PanelFeatureCityGrowth : PanelFeatureEffects
{
	protected override IEnumerator OnShow(params object[] parameters)
	{
		// Get SimulationObject from context
		IPropertyEffectFeatureProvider propertyEffectFeatureProvider = this.context as IPropertyEffectFeatureProvider;
		// Tooltip data wraps the real provider in its Context; the value label is cleared first,
		// so it stays empty if that provider is null.
		if (this.context is SimulationPropertyTooltipData)
		{
			propertyEffectFeatureProvider = (this.context as SimulationPropertyTooltipData).Context;
			this.Value.Text = string.Empty;
		}
		
		if (propertyEffectFeatureProvider != null)
		{
			SimulationObject simulationObject = propertyEffectFeatureProvider.GetSimulationObject();

			// Variables
			float population;float currGrowthStock; float currLimit; float nextLimit;
			var effectDescrs = new List<SimulationEffect.EffectDescription>();

			// Add title
			this.Title.Text = "City growth limits";

			// Get all values
			currGrowthStock = simulationObject.GetPropertyValue(SimulationProperties.CityGrowthStock);
			population = simulationObject.GetPropertyValue(SimulationProperties.Population);
			// The upper limit is the one for the next population point and the lower limit the one
			// for the current population; with population 3, they come from ComputeGrowthLimit at
			// 4 and at 3.
			nextLimit = DepartmentOfTheInterior.ComputeGrowthLimit(simulationObject, population + 1);
			currLimit = DepartmentOfTheInterior.ComputeGrowthLimit(simulationObject, population);

			// Add all values to the list
			effectDescrs.Add(new SimulationEffect.EffectDescription(string.Format(AgeLocalizer.Instance.LocalizeString("%PanelFeatureCityGrowthStockFormat"), GuiFormater.FormatGui(currGrowthStock))));
			effectDescrs.Add(new SimulationEffect.EffectDescription(string.Format(AgeLocalizer.Instance.LocalizeString("%PanelFeatureCityGrowthUpperLimitFormat"), GuiFormater.FormatGui(nextLimit))));
			effectDescrs.Add(new SimulationEffect.EffectDescription(string.Format(AgeLocalizer.Instance.LocalizeString("%PanelFeatureCityGrowthLowerLimitFormat"), GuiFormater.FormatGui(currLimit))));
			this.EffectMapper.LoadEffects(effectDescrs, true);

			// With this format, 12.34 shows as 12.3 and 7 shows as 7, because the optional decimal
			// digit drops the point.
			var value_format = "#####0.#"; string res = null;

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
