/*
 * Marks a technology as a kaiju constructible through its tooltip class. It also lets the resource
 * paid for the inherited kaiju unlock cost be set and logged.
 */
using System.Xml.Serialization;

public class KaijuTechnologyDefinition : TechnologyDefinition
{
	public static readonly string ReadOnlyTooltipClass = "KaijuTechnologyConstructible";

	public KaijuTechnologyDefinition()
	{
		this.TooltipClass = ReadOnlyTooltipClass;
	}

	public void SetKaijuUnlockCostResourceName(string resourceName)
	{
		// Does nothing when no unlock cost is defined; the string converts to a StaticString for
		// the call.
		if (KaijuUnlockCost != null)
		{
			KaijuUnlockCost.SetResourceName(resourceName);
			Cyrotor.Diagnostics.Log($"Kaiju Unlock {Name} set to require {resourceName}.");
		}
	}
}
