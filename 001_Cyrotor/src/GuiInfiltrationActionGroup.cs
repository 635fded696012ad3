using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.Gui;

/// <summary>
/// The levels of an infiltration action, as the espionage panel shows them, with what each level
/// costs the empire.
/// </summary>
public class GuiInfiltrationActionGroup
{
	public GuiInfiltrationActionGroup(Empire empire, IEnumerable<InfiltrationAction> infiltrationActions)
	{
		this.InfiltrationActions = infiltrationActions.OrderBy((InfiltrationAction action) => action.Level).ToList();
		this.InfiltrationActionCostString = this.InfiltrationActions.Select((InfiltrationAction action) => (action.Costs == null) ? string.Empty : string.Join(" ", action.Costs.Select((IConstructionCost cost) => GuiFormater.FormatGui(cost.GetValue(empire.SimulationObject)) + " " + cost.ResourceName))).ToArray();
	}

	public List<InfiltrationAction> InfiltrationActions { get; private set; }

	public string[] InfiltrationActionCostString { get; private set; }

	/// <summary>
	/// Finds the GUI element of an action: the levels of an action share the one of their first
	/// name.
	/// </summary>
	public static void ComputeInfiltrationActionGuiElement(IGuiService guiService, InfiltrationAction infiltrationAction, out GuiElement element)
	{
		guiService.GuiPanelHelper.TryGetGuiElement(infiltrationAction.FirstName, out element);
	}

	/// <summary>
	/// Gives the description of an action's level: its element's, where $Amount is what it brings.
	/// </summary>
	public static string GenerateInfiltrationElementDescription(Empire empire, InfiltrationAction infiltrationAction, GuiElement element)
	{
		string description = (element == null) ? string.Empty : AgeLocalizer.Instance.LocalizeString(element.Description);
		InfiltrationAction_TransferResources transferResources = infiltrationAction as InfiltrationAction_TransferResources;
		return (transferResources == null) ? description : description.Replace("$Amount", GuiFormater.FormatGui(transferResources.Amount) + " " + transferResources.ResourceName);
	}
}
