/*
 * Stacks ended boosters into one notification that lists each distinct booster definition once.
 * LoadEvent and AddEvent share one filter. Only boosters whose first cost is a strategic or luxury
 * resource are kept.
 */
using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;

public class GuiNotificationBoosterEnded : GuiStackableNotification
{
	private List<BoosterDefinition> endedBoosterList = new List<BoosterDefinition>();

	public GuiNotificationBoosterEnded()
	{
		this.autoshow = Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationBoosterEnded;
		base.GuiNotificationPanelType = typeof(NotificationPanelBoosterEnded);
	}

	public List<BoosterDefinition> EndedBoosterList
	{
		get
		{
			return this.endedBoosterList;
		}
	}

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event notification)
	{
		return this.AddEvent(notification);
	}

	public override bool AddEvent(global::Cyrotor.Unity.Event.Event notification)
	{
		EventBoosterEnded eventBoosterEnded;
		// Boosters with no costs are refused, and only the first cost is checked. For example, a
		// first cost whose name starts with Strategic passes, while a name with any other prefix
		// is refused even if later costs would qualify.
		if (notification is EventBoosterEnded && (eventBoosterEnded = (notification as EventBoosterEnded)).BoosterDefinition.Costs != null && eventBoosterEnded.BoosterDefinition.Costs.Length > 0)
		{
			string text = (string)eventBoosterEnded.BoosterDefinition.Costs[0].ResourceName;
			if (!text.StartsWith("Strategic") && !text.StartsWith("Luxury"))
			{
				return false;
			}
			// A definition that is already listed is refused and is not forwarded to the base
			// stack.
			if (!this.endedBoosterList.Contains(eventBoosterEnded.BoosterDefinition))
			{
				this.endedBoosterList.Add(eventBoosterEnded.BoosterDefinition);
				return base.AddEvent(notification);
			}
		}
		return false;
	}
}
