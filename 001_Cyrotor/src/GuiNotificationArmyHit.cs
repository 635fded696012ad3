/*
 * Collects hit armies into one stacking notification, keeping at most one ArmyHitInfo per army
 * GUID in ArmyHitList. LoadEvent routes through AddEvent, so the first event and later ones pass
 * the same filter.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using System.Collections.Generic;

public class GuiNotificationArmyHit : GuiStackableNotification
{
    private List<ArmyHitInfo> armyHitList = new List<ArmyHitInfo>();

    public GuiNotificationArmyHit()
    {
        this.autoshow = Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationArmyHit;
        base.GuiNotificationPanelType = typeof(NotificationPanelArmyHit);
    }

     public List<ArmyHitInfo> ArmyHitList
    {
        get
        {
            return this.armyHitList;
        }
    }
    
    public override bool AddEvent(global::Cyrotor.Unity.Event.Event notification)
    {
        EventArmyHit eventArmyHit;
        // Silent hits, and events whose ArmyInfo is not ArmyHitInfo, are refused.
        if (notification is EventArmyHit && (eventArmyHit = notification as EventArmyHit).ArmyInfo is ArmyHitInfo && !eventArmyHit.Silent)
        {
            ArmyHitInfo armyInfo = (ArmyHitInfo)eventArmyHit.ArmyInfo;
            
            // The flag becomes true when an entry with the same ArmyGUID is already listed. For
            // example, with armies A and B listed, a second hit on A leaves two entries, but the
            // event still reaches the base stack.
            bool isNew = false;
            for(int i=0;i<armyHitList.Count;i++)
            {
                if(armyHitList[i].ArmyGUID == armyInfo.ArmyGUID)
                {
                    isNew = true;
                    break;
                }
            }
            
            if(!isNew)
            {
                ArmyHitList.Add(armyInfo);
            }

            return base.AddEvent(notification);
        }
        
        return false;
    }

    public override bool LoadEvent(global::Cyrotor.Unity.Event.Event notification)
    {
        return this.AddEvent(notification);
    }
}
