/*
 * Collects drowned armies into one stacking notification. LoadEvent and AddEvent share a single
 * path. Each accepted event appends its ArmyHitInfo to ArmyDrownedList and is then passed to the
 * base stack, so the list grows by one per accepted event.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using System.Collections.Generic;

public class GuiNotificationArmyDrowned : GuiStackableNotification
{
    private List<ArmyHitInfo> armyDrownedList = new List<ArmyHitInfo>();

    public GuiNotificationArmyDrowned()
    {
        this.autoshow = Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationArmyDrowned;
        base.GuiNotificationPanelType = typeof(NotificationPanelArmyDrowned);
    }

    public List<ArmyHitInfo> ArmyDrownedList
    {
        get
        {
            return this.armyDrownedList;
        }
    }

    public override bool AddEvent(global::Cyrotor.Unity.Event.Event notification)
    {
        EventArmyDrowned eventArmyDrowned;
        // Silent events, and events whose ArmyInfo is not ArmyHitInfo, are refused and not listed.
        // Nothing checks for repeats, so an army reported twice is listed twice.
        if (notification is EventArmyDrowned && (eventArmyDrowned = notification as EventArmyDrowned).ArmyInfo is ArmyHitInfo && !eventArmyDrowned.Silent)
        {
            ArmyHitInfo armyInfo = (ArmyHitInfo)eventArmyDrowned.ArmyInfo;

            ArmyDrownedList.Add(armyInfo);
            
            return base.AddEvent(notification);
        }

        return false;
    }

    public override bool LoadEvent(global::Cyrotor.Unity.Event.Event notification)
    {
        return this.AddEvent(notification);
    }
}
