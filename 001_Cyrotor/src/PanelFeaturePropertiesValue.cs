/*
 * Shows a row of property values from the simulation object of an IPropertyEffectFeatureProvider
 * context. The feature description fills paired lists of property names and symbols, and OnLoad
 * creates the string builder that every OnShow reuses. Each value is written followed by its
 * formatted symbol, with pairs after the first prefixed by two spaces: values 12 and 3 give 12,
 * its symbol, two spaces, 3, its symbol. A pair whose symbol can't be formatted is left out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;

public class PanelFeaturePropertiesValue : GuiPanelFeature
{
	public AgePrimitiveLabel Title;

	private StringBuilder stringBuilder;

	private List<StaticString> properties = new List<StaticString>();

	private List<StaticString> symbols = new List<StaticString>();

	protected override void DeserializeFeatureDescription(XmlElement featureDescription)
	{
		base.DeserializeFeatureDescription(featureDescription);
		// Each Property element with a name adds that name and a symbol, so the two lists stay in
		// step. When Symbol is absent, the name is used as the symbol.
		if (featureDescription.Name == "Property")
		{
			string attribute = featureDescription.GetAttribute("Name");
			if (!string.IsNullOrEmpty(attribute))
			{
				this.properties.Add(attribute);
				string attribute2 = featureDescription.GetAttribute("Symbol");
				if (!string.IsNullOrEmpty(attribute2))
				{
					this.symbols.Add(attribute2);
				}
				else
				{
					this.symbols.Add(attribute);
				}
			}
		}
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		this.stringBuilder = new StringBuilder();
		yield break;
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		this.Title.Text = string.Empty;
		SimulationObject simulationObject = null;
		IPropertyEffectFeatureProvider propertyEffectFeatureProvider;
		if (this.context is IPropertyEffectFeatureProvider)
		{
			propertyEffectFeatureProvider = (this.context as IPropertyEffectFeatureProvider);
			simulationObject = propertyEffectFeatureProvider.GetSimulationObject();
			// The builder is cleared only for a provider context; other contexts leave
			// simulationObject null and the title empty.
			this.stringBuilder.Length = 0;
		}
		if (simulationObject != null)
		{
			for (int i = 0; i < this.properties.Count; i++)
			{
				// Index i reads both lists, which the deserializer keeps the same length.
				float value = simulationObject.GetPropertyValue(this.properties[i]);
				string symbol;
				if (this.GuiService.TryFormatSymbol(this.symbols[i], out symbol, true))
				{
					if (i > 0)
					{
						this.stringBuilder.Append("  ");
					}
					this.stringBuilder.AppendFormat("{0} {1}", value, symbol);
				}
			}
			this.Title.Text = this.stringBuilder.ToString();
		}
		yield return base.OnShow(parameters);
		yield break;
	}
}
