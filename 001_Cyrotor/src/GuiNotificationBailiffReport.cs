/*
 * Shows the bailiff report as a high-priority notification. LoadEvent takes the event's auction
 * instructions and sorts them by ascending Priority value before the base load, so the panel reads
 * them in that order.
 */
using System;
using System.Collections.Generic;
using Cyrotor.Unity.Gui;

public class GuiNotificationBailiffReport : GuiNotification
{
	public GuiNotificationBailiffReport()
	{
		base.Priority = GuiNotification.GuiNotificationPriority.HIGH;
		this.autoshow = Cyrotor.Unity.Framework.Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationBailiffReport;
		base.GuiNotificationPanelType = typeof(NotificationPanelBailiffReport);
	}

	public List<AuctionInstruction> Instructions { get; private set; }

	public override bool LoadEvent(global::Cyrotor.Unity.Event.Event notification)
	{
		EventBailiffReport eventBailiffReport = notification as EventBailiffReport;
		bool result;
		if (eventBailiffReport != null)
		{
			this.Instructions = eventBailiffReport.AuctionInstructions;
			// The list is taken by reference and sorted in place, so the event's own list is
			// reordered as well. A null list would throw here.
			this.Instructions.Sort((AuctionInstruction left, AuctionInstruction right) => ((int)left.Priority).CompareTo((int)right.Priority));
			result = base.LoadEvent(notification);
		}
		else
		{
			result = false;
		}
		return result;
	}
}
