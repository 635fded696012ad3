/*
 * Builds the popup text for a global kaiju-tamed event. LoadEvent stores the event's Kaiju and
 * ReleaseEvent clears it. Both format methods read that Kaiju, so they only work between a
 * successful load and the release. When the kaiju is tamed, the title and description are replaced
 * by fixed localized strings. The description is filled with the kaiju's design name and an owner
 * name chosen by KaijuOwnerFactionName.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using System.Linq;

public class GuiGlobalNotificationKaijuTamed : GuiNotification
{
    public GuiGlobalNotificationKaijuTamed()
    {
        this.autoshow = Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationKaijuTamed;
        base.Priority = GuiNotificationPriority.HIGH;
        base.GuiNotificationPanelType = typeof(NotificationPanelKaijuTamed);
    }

    public Kaiju Kaiju { get; protected set; }

    /// <summary>
    /// Starts from the localized base title and swaps in the fixed tamed title when the kaiju is
    /// tamed; it dereferences Kaiju, so it needs a loaded event.
    /// </summary>
    public override string FormatNotificationItemTitle(string baseFormat, global::Cyrotor.Unity.Gui.IGuiService guiService)
    {
        string baseString = AgeLocalizer.Instance.LocalizeString(baseFormat);
        if (this.Kaiju.IsTamed())
        {
            baseString = AgeLocalizer.Instance.LocalizeString("%GlobalEventKaijuStatusChangeTamedTitle");
        }
        return baseString;
    }

    public override string FormatDescription(string baseFormat, global::Cyrotor.Unity.Gui.IGuiService guiService)
    {
        string baseString = AgeLocalizer.Instance.LocalizeString(baseFormat);
        if (this.Kaiju.IsTamed())
        {
            baseString = GenerateLocalizatedDescription();
        }

        return baseString;
    }

    public override bool LoadEvent(global::Cyrotor.Unity.Event.Event eventRise)
    {
        GlobalEventKaijuTamed kaijuEvent;
        // Any other event type, or a kaiju event with no Kaiju, is refused, so Kaiju is non-null
        // whenever the base load runs.
        if (eventRise is GlobalEventKaijuTamed && (kaijuEvent = eventRise as GlobalEventKaijuTamed).Kaiju != null)
        {
            this.Kaiju = kaijuEvent.Kaiju;
            return base.LoadEvent(kaijuEvent);
        }

        return false;
    }

    public override void ReleaseEvent()
    {
        base.ReleaseEvent();
        this.Kaiju = null;
    }

    private IGameEntityRepositoryService gameEntityRepositoryService;
    private DepartmentOfTheInterior departmentOfTheInterior;

    /// <summary>
    /// The kaiju's design name fills format argument 0 and the owner text fills argument 1.
    /// </summary>
    public string GenerateLocalizatedDescription()
    {
        string kaijuOwner = KaijuOwnerFactionName(this.Kaiju);

        string alertMessage = string.Format(AgeLocalizer.Instance.LocalizeString("%GlobalEventKaijuStatusChangeTamedDescription"), this.Kaiju.GetMonsterUnitDesignLocalizedName(), kaijuOwner);

        return alertMessage;
    }

    /// <summary>
    /// The unknown-relation text is returned when the kaiju has no major empire. The player's own
    /// faction name is returned when the kaiju is the player's. Another empire's faction name is
    /// returned only if foreign affairs reports symmetric discovery; otherwise the unknown text is
    /// kept.
    /// </summary>
    private string KaijuOwnerFactionName(Kaiju kaiju)
    {
        string alertText = AgeLocalizer.Instance.LocalizeString("%DiplomaticRelationUnknownTitle");
        if (kaiju.MajorEmpire == null)
        {
            return alertText;
        }

        // Ownership is decided by comparing empire indices, not object references.
        if (kaiju.MajorEmpire.Index == this.PlayerEmpire.Index) //Is Mine
        {
            alertText = this.Kaiju.MajorEmpire.Faction.LocalizedName;
        }
        else
        {
            DepartmentOfForeignAffairs agency = this.PlayerEmpire.GetAgency<DepartmentOfForeignAffairs>();
            if (agency != null && agency.IsSymetricallyDiscovered(kaiju.MajorEmpire)) //Is Discovered
            {
                alertText = this.Kaiju.MajorEmpire.Faction.LocalizedName;
            }
        }

        return alertText;
    }
}
