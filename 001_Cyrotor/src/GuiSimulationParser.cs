using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Gui.SimulationEffect;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;

/// <summary>
/// Writes the effects of the simulation's descriptors for the GUI: one line per modifier, its
/// change ("+3", "+50%", "=2"), the symbol of the property it changes, and, when it is not the
/// default class, the objects it reaches. A formula is worked out on the context when there is
/// one; without one, a formula with variables is written as it stands. A modifier that changes
/// nothing is left out unless forced on.
/// </summary>
public class GuiSimulationParser : IGuiSimulationParser
{
	private readonly IGuiService guiService;

	public GuiSimulationParser(IGuiService guiService)
	{
		this.guiService = guiService;
		this.LocalDescriptorTypeException = new List<StaticString>();
	}

	/// <summary>
	/// Gets or sets the types of the descriptors whose effects are written without their scope.
	/// </summary>
	public List<StaticString> LocalDescriptorTypeException { get; set; }

	/// <summary>
	/// Gives the tags of the path's last step: the objects that its modifiers reach.
	/// </summary>
	public void GetScope(SimulationPath path, out string to)
	{
		to = string.Empty;
		if (path != null)
		{
			to = path.Path.Split('/').LastOrDefault((string segment) => segment.Length > 0 && !segment.StartsWith(".")) ?? string.Empty;
		}
	}

	public void ParseSimulationDescriptor(IDescriptorEffectProvider descriptorEffectProvider, List<EffectDescription> effectDescriptions, SimulationObject source = null, bool forceOn = false, bool parseTitle = false)
	{
		IEnumerable<SimulationDescriptor> descriptors = descriptorEffectProvider.GetDescriptors();
		if (descriptors == null)
		{
			return;
		}
		foreach (SimulationDescriptor descriptor in descriptors)
		{
			this.ParseSimulationDescriptor(descriptor, effectDescriptions, descriptorEffectProvider.DefaultClass, false, source, true, forceOn, parseTitle);
		}
	}

	public void ParseSimulationDescriptor(SimulationDescriptor descriptor, List<EffectDescription> effectDescriptions, StaticString defaultClass, bool displayEmptyDescriptors = false, SimulationObject context = null, bool contextIsTheSource = true, bool forceOn = false, bool parseTitle = false)
	{
		SimulationModifierDescriptor[] modifiers = descriptor.SimulationModifierDescriptors ?? new SimulationModifierDescriptor[0];
		if (parseTitle || (displayEmptyDescriptors && modifiers.Length == 0))
		{
			GuiElement guiElement;
			effectDescriptions.Add(new EffectDescription(this.guiService.GuiPanelHelper.TryGetGuiElement(descriptor.Name, out guiElement) ? guiElement.Title : descriptor.Name.ToString()));
		}
		bool local = this.LocalDescriptorTypeException.Contains(descriptor.Type);
		foreach (SimulationModifierDescriptor modifier in modifiers)
		{
			this.ParseModifier(modifier, effectDescriptions, local ? StaticString.Empty : defaultClass, contextIsTheSource ? context : null, forceOn, false);
		}
	}

	public void ParseSimulationDescriptor(StaticString descriptorName, List<EffectDescription> effectDescriptions, StaticString defaultClass, SimulationObject source = null, bool isContextTheSource = true, bool isForceOn = false, bool parseTitle = false)
	{
		SimulationDescriptor descriptor;
		IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>(false);
		if (database == null || !database.TryGetValue(descriptorName, out descriptor))
		{
			Diagnostics.LogWarning("There is no simulation descriptor named '{0}'.", descriptorName);
			return;
		}
		this.ParseSimulationDescriptor(descriptor, effectDescriptions, defaultClass, false, source, isContextTheSource, isForceOn, parseTitle);
	}

	/// <summary>
	/// Writes the modifiers that reach a property of the object: those of its own descriptors, and
	/// those of its ancestors' whose path names one of its tags; inverted, each is written as the
	/// change that undoes it.
	/// </summary>
	public void ParseSimulationPropertyModifiers(SimulationObject propertySource, StaticString propertyName, List<EffectDescription> effectDescriptions, bool invertOperation = false)
	{
		for (SimulationObject holder = propertySource; holder != null; holder = holder.Parent)
		{
			foreach (SimulationModifierDescriptor modifier in holder.Descriptors.Where((SimulationDescriptor descriptor) => descriptor.SimulationModifierDescriptors != null).SelectMany((SimulationDescriptor descriptor) => descriptor.SimulationModifierDescriptors))
			{
				bool reaches = (holder == propertySource) ? string.IsNullOrEmpty(modifier.Path) : (!string.IsNullOrEmpty(modifier.Path) && propertySource.Tags.Contains(modifier.Path));
				if (reaches && modifier.TargetPropertyName == propertyName)
				{
					this.ParseModifier(modifier, effectDescriptions, StaticString.Empty, propertySource, false, invertOperation);
				}
			}
		}
	}

	/// <summary>
	/// Writes the effects of the descriptors that a world effect brings.
	/// </summary>
	public void ParseWorldEffectDefinition(WorldEffectDefinition worldEffectDefinition, List<EffectDescription> effectDescriptions, StaticString defaultClass)
	{
		if (worldEffectDefinition.SimulationDescriptorReferences == null)
		{
			return;
		}
		foreach (StaticString descriptorName in worldEffectDefinition.SimulationDescriptorReferences)
		{
			this.ParseSimulationDescriptor(descriptorName, effectDescriptions, defaultClass, null, true, false, false);
		}
	}

	private void ParseModifier(SimulationModifierDescriptor modifier, List<EffectDescription> effectDescriptions, StaticString defaultClass, SimulationObject context, bool forceOn, bool invertOperation)
	{
		float value;
		string valueText;
		if (float.TryParse(modifier.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || context != null)
		{
			if (context != null)
			{
				value = System.Convert.ToSingle(Interpreter.Execute(Interpreter.InfixTransform(modifier.Value), new InterpreterContext(context)) ?? 0f);
			}
			bool changesNothing = (modifier.Operation == SimulationModifierOperation.Addition) ? (value == 0f) : (modifier.Operation == SimulationModifierOperation.Multiplication && value == 1f);
			if (changesNothing && !forceOn)
			{
				return;
			}
			switch (modifier.Operation)
			{
			case SimulationModifierOperation.Addition:
				valueText = GuiFormater.FormatGui(invertOperation ? -value : value, false, true, true, 1);
				break;
			case SimulationModifierOperation.Multiplication:
				valueText = GuiFormater.FormatGui((invertOperation ? 1f / value : value) - 1f, true, true, true, 0);
				break;
			default:
				valueText = "=" + GuiFormater.FormatGui(value, false, true, false, 1);
				break;
			}
		}
		else
		{
			valueText = ((modifier.Operation == SimulationModifierOperation.Multiplication) ? "x" : (modifier.Operation == SimulationModifierOperation.Force ? "=" : "+")) + "(" + modifier.Value + ")";
		}
		string description = valueText + " " + this.guiService.FormatSymbol(modifier.TargetPropertyName);
		string scope = defaultClass;
		if (!string.IsNullOrEmpty(modifier.Path))
		{
			this.GetScope(new SimulationPath(modifier.Path), out scope);
		}
		if (!string.IsNullOrEmpty(scope) && scope != defaultClass)
		{
			description += " (" + scope + ")";
		}
		effectDescriptions.Add(new EffectDescription(description));
	}
}
