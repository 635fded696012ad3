/*
 * Shows one garrison action as either a clickable button or a toggle, keeps its enabled state,
 * icon alpha, progress sector and tooltip in step with whether the action can run, and runs the
 * action when clicked. Bind stores the garrison, action, services and unit list panel, subscribes
 * to season changes and, for unit-selection actions, to selection changes, then does a first
 * refresh. RefreshCanExecute is the shared update path: it is called by those events, by the
 * ticket callback given to Execute, after every click, and from Update at RefreshRate times per
 * second. Click either hands the action to a world placement cursor or checks CanExecute and calls
 * Execute with targets or selected units. Unbind, also run from OnDestroy, detaches the handlers
 * and clears the references.
 */
using System;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Runtime;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.View;

using UnityEngine;

public class GarrisonActionButton : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// The AgeTransform component to control.
    /// </summary>
    public AgeTransform AgeTransform;

    /// <summary>
    /// The PrimitiveImage to contain the icon.
    /// </summary>
    public AgePrimitiveImage ActionImage;

    /// <summary>
    /// The AgeControlButton component to control.
    /// </summary>
    public AgeControlButton ActionButton;

    /// <summary>
    /// The AgeControlToggle component to control.
    /// </summary>
    public AgeControlToggle ActionToggle;

    /// <summary>
    /// The barbarian raid modifier
    /// </summary>
    /// <remarks>
    /// Mannually controlled
    /// </remarks>
    public AgeModifierSector ModifierSector;

    /// <summary>
    /// Refreshes per second done by Update; the interval is 1 / RefreshRate seconds, and a value of
    /// zero or below turns the periodic refresh off.
    /// </summary>
    public float RefreshRate = 15f;
    /// <summary>
    /// Time.time of the last periodic refresh; starting at 0, the first refresh happens once
    /// Time.time reaches 1 / RefreshRate.
    /// </summary>
    private float lastRefreshedTime;

    /// <summary>
    /// Reused scratch list that FillTargets writes into; it is cleared before each fill so targets
    /// from an earlier evaluation never carry over.
    /// </summary>
    private List<IGameEntity> garrisonActionTargets = new List<IGameEntity>();
    /// <summary>
    /// Failure reasons that FillTargets and CanExecute append to by reference; it is cleared before
    /// each evaluation, and its first entry picks the failure text in the tooltip.
    /// </summary>
    private List<StaticString> failure = new List<StaticString>();
    private UnitListPanel unitListPanel = null;

    #endregion Fields

    #region Properties

    /// <summary>
    /// The Garrison linked to the GarrisonAction.
    /// </summary>
    public Garrison Garrison { get; private set; }

    /// <summary>
    /// The GarrisonAction exposed by this GarrisonActionButton.
    /// </summary>
    public GarrisonAction GarrisonAction { get; private set; }

    /// <summary>
    /// The current IPlayerControllerRepositoryService.
    /// </summary>
    public IPlayerControllerRepositoryService PlayerControllerRepositoryService { get; private set; }

    /// <summary>
    /// Unused. The reference to the GameObject that contain a mannually created object client.
    /// </summary>
    public GameObject Client { get; private set; }

    /// <summary>
    /// The season service of the current game.
    /// </summary>
    [Service]
    private ISeasonService SeasonService { get; set; }

    /// <summary>
    /// The cursor service.
    /// </summary>
    [Service]
    private ICursorService CursorService { get; set; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Bind a new IGarrisonActionInfo to this GarrisonActionButton with the specified players resources.
    /// </summary>
    /// <param name="garrison">Garrison of this GarrisonActionButton's entity.</param>
    /// <param name="garrisonAction">The GarrisonAction of this GarrisonActionButton.</param>
    /// <param name="anchor">The reference AgeTransform to anchor to.</param>
    /// <param name="index">The GarrisonActionButton's index.</param>
    public void Bind(IPlayerControllerRepositoryService playerControllerRepositoryService, Garrison garrison, GarrisonAction garrisonAction, AgeTransform anchor, GameObject client, int index, UnitListPanel unitListPanel)
    {
        // Bind reads the game's own service container below, so it needs a running game.
        IGameService gameService = Services.GetService<IGameService>();
        // Any state left from an earlier binding triggers Unbind first, so the old season and
        // selection handlers are removed before new ones are added and events do not refresh this
        // button twice.
        if (gameService == null || gameService.Game == null || this.PlayerControllerRepositoryService != null || this.Garrison != null || this.GarrisonAction != null || this.SeasonService != null)
        {
            this.Unbind();
        }

        // Stored before the selection subscription and the first refresh, both of which use it.
        this.unitListPanel = unitListPanel;

        this.SeasonService = gameService.Game.Services.GetService<ISeasonService>();
        if (this.SeasonService != null)
        {
            // A season change re-evaluates the action; Unbind removes this handler.
            this.SeasonService.SeasonChange += this.SeasonService_SeasonChange;
        }

        this.CursorService = Services.GetService<ICursorService>();

        this.PlayerControllerRepositoryService = playerControllerRepositoryService;
        this.Garrison = garrison;
        this.GarrisonAction = garrisonAction;
        this.Client = client;

        // Exactly one of the toggle and the button is visible, chosen by whether the action
        // implements IGarrisonActionWithToggle.
        this.ActionToggle.AgeTransform.Visible = this.GarrisonAction is IGarrisonActionWithToggle;
        this.ActionButton.AgeTransform.Visible = !(this.GarrisonAction is IGarrisonActionWithToggle);

        // The progress sector is reset with a zero MaxAngle and the old icon cleared, so nothing
        // from a previous binding shows if the icon lookup below fails.
        this.ModifierSector.Reset();
        this.ModifierSector.GetComponent<AgePrimitiveSector>().MaxAngle = 0f;
        this.ActionImage.Image = null;
        this.ModifierSector.Reset();

        IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
        Diagnostics.Assert(guiPanelHelper != null, "Unable to access GuiPanelHelper");
        // The icon comes from the GUI element named after the action, in small size; both lookups
        // must succeed or the image stays empty.
        if (guiPanelHelper.TryGetGuiElement(garrisonAction.Name, out GuiElement guiElement) && guiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out Texture2D icon))
        {
            this.ActionImage.Image = icon;
        }

        this.AgeTransform.AgeTooltip.Anchor = anchor;

        if (this.GarrisonAction is IGarrisonActionWithUnitSelection)
        {
            // Only unit-selection actions listen to the panel, since only they pass the selected
            // units to CanExecute.
            this.unitListPanel.SelectionChange += UnitListPanel_SelectionChange;
        }

        // Initial evaluation so the controls and tooltip are correct as soon as the button is
        // bound.
        this.RefreshCanExecute();
    }

    /// <summary>
    /// Evaluates the bound action and rebuilds the control state and tooltip text from the result.
    /// </summary>
    public void RefreshCanExecute()
    {
        // With no action bound or an empty garrison, nothing is evaluated and the controls keep
        // whatever state they last had.
        if (this.GarrisonAction != null && !this.Garrison.IsEmpty)
        {
            bool canExecute = false;
            this.failure.Clear();
            // An action with both target and unit selection is checked against the filled targets
            // and the currently selected units together.
            if (this.GarrisonAction is IGarrisonActionWithTargetSelection withTargetAction && this.GarrisonAction is IGarrisonActionWithUnitSelection withUnitAction)
            {
                this.garrisonActionTargets.Clear();
                // FillTargets can already add failures, which stay in the list alongside those
                // from CanExecute.
                withTargetAction.FillTargets(this.Garrison, this.garrisonActionTargets, ref this.failure);
                canExecute = this.GarrisonAction.CanExecute(this.Garrison, ref this.failure, this.unitListPanel.SelectUnits, garrisonActionTargets);
            }
            else if (this.GarrisonAction is IGarrisonActionWithTargetSelection)
            {
                this.garrisonActionTargets.Clear();
                (this.GarrisonAction as IGarrisonActionWithTargetSelection).FillTargets(this.Garrison, this.garrisonActionTargets, ref this.failure);
                // Target-only actions get just the filled target list.
                canExecute = this.GarrisonAction.CanExecute(this.Garrison, ref this.failure, this.garrisonActionTargets);
            }
            else if (this.GarrisonAction is IGarrisonActionWithUnitSelection unitSelectionAction)
            {
                canExecute = this.GarrisonAction.CanExecute(this.Garrison, ref failure, this.unitListPanel.SelectUnits);
            }
            else
            {
                canExecute = this.GarrisonAction.CanExecute(this.Garrison, ref failure);
            }

            // The tutorial failure disables the control even when CanExecute returned true.
            canExecute = canExecute && !this.failure.Contains(GarrisonAction.NoCanDoWhileTutorial);

            // With the hidden failure, the title, description, enable state, alpha and toggle
            // state below are left untouched; only the cost lines after this block still run.
            if (this.failure.Contains(GarrisonAction.NoCanDoWhileHidden))
            {
            }
            else
            {
                // The tooltip is rebuilt from empty on each refresh that reaches this branch.
                this.AgeTransform.AgeTooltip.Content = string.Empty;
                IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
                if (guiPanelHelper.TryGetGuiElement(this.GarrisonAction.Name, out GuiElement guiElement))
                {
                    // The title is green when no failures were reported and red otherwise;
                    // #REVERT# ends the color run.
                    if (this.failure.Count == 0)
                    {
                        this.AgeTransform.AgeTooltip.Content = "#50FF50#" + AgeLocalizer.Instance.LocalizeString(guiElement.Title).ToUpper() + "#REVERT#";
                    }
                    else
                    {
                        this.AgeTransform.AgeTooltip.Content = "#FF5050#" + AgeLocalizer.Instance.LocalizeString(guiElement.Title).ToUpper() + "#REVERT#";
                    }
                }

                if (this.GarrisonAction is IGarrisonActionWithToggle)
                {
                    // NoCanDoWhileToggledOn marks a toggle that is currently on; it is removed so
                    // it is not shown as the failure text, but the title color above was already
                    // chosen with it still in the list.
                    bool toggleActionIsToggled = this.failure.Contains(GarrisonAction.NoCanDoWhileToggledOn);
                    if (toggleActionIsToggled)
                    {
                        this.failure.RemoveAll((StaticString failureFlag) => failureFlag.Equals(GarrisonAction.NoCanDoWhileToggledOn));
                    }

                    IGarrisonActionWithToggle toggleAction = this.GarrisonAction as IGarrisonActionWithToggle;

                    // The toggle is only clickable when the action can run.
                    this.ActionToggle.AgeTransform.Enable = canExecute;
                    // The icon is drawn at full alpha only when the toggle is enabled and not
                    // already on, so a toggled-on action shows at 0.5.
                    this.ActionImage.AgeTransform.Alpha = this.ActionToggle.AgeTransform.Enable && !toggleActionIsToggled ? 1f : 0.5f;

                    // When the action cannot run and is not on, the toggle shows off; otherwise it
                    // mirrors IsToggled for the garrison.
                    this.ActionToggle.State = canExecute || toggleActionIsToggled ? toggleAction.IsToggled(this.Garrison) : false;
                    // IsStarted is checked so that the sector animation starts once when the
                    // toggle turns on and is not restarted on every refresh, and is reset once
                    // when it turns off.
                    if (this.ActionToggle.State && !this.ModifierSector.IsStarted())
                    {
                        this.ModifierSector.StartAnimation();
                    }
                    else if (!this.ActionToggle.State && this.ModifierSector.IsStarted())
                    {
                        this.ModifierSector.Reset();
                    }

                    // The description is only added when no failures remain after the toggled-on
                    // flag was removed.
                    if (this.failure.Count == 0)
                    {
                        if (this.ActionToggle.State)
                        {
                            // An override description is used when set; otherwise the key is built
                            // from the action name, e.g. an action named X uses "%XOffDescription"
                            // while toggled on.
                            var description = toggleAction.ToggledOnDescriptionOverride;
                            if (!StaticString.IsNullOrEmpty(description))
                            {
                                this.AgeTransform.AgeTooltip.Content += " : " + AgeLocalizer.Instance.LocalizeString("%" + description);
                            }
                            else
                            {
                                this.AgeTransform.AgeTooltip.Content += " : " + AgeLocalizer.Instance.LocalizeString(this.GarrisonAction.FormatDescription("%" + this.GarrisonAction.Name + "OffDescription"));
                            }
                        }
                        else
                        {
                            // While toggled off the override for that state is used, otherwise the
                            // key "%" + name + "OnDescription".
                            var description = toggleAction.ToggledOffDescriptionOverride;
                            if (!StaticString.IsNullOrEmpty(description))
                            {
                                this.AgeTransform.AgeTooltip.Content += " : " + AgeLocalizer.Instance.LocalizeString("%" + description);
                            }
                            else
                            {
                                this.AgeTransform.AgeTooltip.Content += " : " + AgeLocalizer.Instance.LocalizeString(this.GarrisonAction.FormatDescription("%" + this.GarrisonAction.Name + "OnDescription"));
                            }
                        }
                    }
                }
                else
                {
                    // Plain button path: enabled only when the action can run, with the icon at
                    // 0.5 alpha when disabled.
                    this.ActionButton.AgeTransform.Enable = canExecute;
                    this.ActionImage.AgeTransform.Alpha = this.ActionButton.AgeTransform.Enable ? 1f : 0.5f;

                    if (this.failure.Count == 0)
                    {
                        // Description key is "%" + action name + "Description", passed through the
                        // action's FormatDescription.
                        this.AgeTransform.AgeTooltip.Content += " : " + AgeLocalizer.Instance.LocalizeString(this.GarrisonAction.FormatDescription("%" + this.GarrisonAction.Name + "Description"));

                        if (this.GarrisonAction is GarrisonActionWithCooldown)
                        {
                            var cooldownDuration = (this.GarrisonAction as GarrisonActionWithCooldown).ComputeCooldownDuration(this.Garrison);
                            // The $CooldownDuration placeholder in the text is replaced with the
                            // computed cooldown for this garrison.
                            this.AgeTransform.AgeTooltip.Content = this.AgeTransform.AgeTooltip.Content.Replace("$CooldownDuration", cooldownDuration.ToString());
                        }
                    }
                }

                // Only the first failure is described, with key "%" + failure name +
                // "Description".
                if (this.failure.Count > 0)
                {
                    this.AgeTransform.AgeTooltip.Content += " : " + AgeLocalizer.Instance.LocalizeString(this.GarrisonAction.FormatDescription("%" + this.failure[0] + "Description"));

                    if (this.GarrisonAction is GarrisonActionWithCooldown)
                    {
                        var remainingCooldownDuration = (this.GarrisonAction as GarrisonActionWithCooldown).ComputeRemainingCooldownDuration(this.Garrison);
                        // For actions with a cooldown, $RemainingCooldownDuration is replaced with
                        // the turns left for this garrison.
                        this.AgeTransform.AgeTooltip.Content = this.AgeTransform.AgeTooltip.Content.Replace("$RemainingCooldownDuration", remainingCooldownDuration.ToString());
                    }
                }
            }

            // The action point cost line is added after a blank line whenever the cost is above
            // zero, whatever the failures.
            var actionPointCost = this.GarrisonAction.GetCostInActionPoints();
            if (actionPointCost > 0)
            {
                this.AgeTransform.AgeTooltip.Content += "\n \n" + AgeLocalizer.Instance.LocalizeString("%GarrisonActionPointRequirementFormat").Replace("$Value", actionPointCost.ToString());
            }

            var downloadableContentService = Services.GetService<IDownloadableContentService>();
            // Resource cost lines are only added when IsShared returns true for
            // DownloadableContent19.ReadOnlyName.
            if (downloadableContentService.IsShared(DownloadableContent19.ReadOnlyName))
            {
                for (int i = 0; i < this.GarrisonAction.Costs.Length; i++)
                {
                    IConstructionCost construction = this.GarrisonAction.Costs[i];
                    string resourceName = construction.ResourceName;
                    // Costs with no resource name are skipped, as are action points, which already
                    // have their own line above.
                    if (string.IsNullOrEmpty(resourceName) || resourceName.Equals(DepartmentOfTheTreasury.Resources.ActionPoint))
                    {
                        continue;
                    }

                    // A zero cost adds no line.
                    float value = this.GarrisonAction.GetCostForResource(resourceName);
                    if (value == 0)
                    {
                        continue;
                    }

                    DepartmentOfTheTreasury treasury = this.Garrison.Empire.GetAgency<DepartmentOfTheTreasury>();
                    // The stock is read for the garrison's empire; a resource with no stock value
                    // is skipped without a line.
                    if (!treasury.TryGetResourceStockValue(this.Garrison.Empire.SimulationObject, resourceName, out float stockValue, false))
                    {
                        continue;
                    }

                    IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
                    // The line needs the resource's extended GUI element for its title and symbol;
                    // otherwise an error is logged and the resource is skipped.
                    if (guiPanelHelper.TryGetGuiElement(resourceName, out GuiElement guiElement) && guiElement is ExtendedGuiElement extendedGuiElement)
                    {
                        ExtendedGuiElement resourceGuiElement = guiElement as ExtendedGuiElement;
                        if (resourceGuiElement == null)
                        {
                            Diagnostics.LogError("Resource extended gui is 'null'.");
                        }

                        string title = AgeLocalizer.Instance.LocalizeString(resourceGuiElement.Title);
                        string symbolString = resourceGuiElement.SymbolString;
                        // Format arguments are {0} the cost, {1} the localized title, {2} the
                        // symbol and {3} the stock rounded up, so a stock of 12.3 shows as 13.
                        string missingResourceLabel = string.Format(AgeLocalizer.Instance.LocalizeString("%GarrisonActionResourceRequirementFormat")
                                                                                , value
                                                                                , title
                                                                                , symbolString
                                                                                , Mathf.Ceil(stockValue));

                        // Each resource line is appended after two blank lines.
                        this.AgeTransform.AgeTooltip.Content = string.Format("{0}\n\n\n{1}", this.AgeTransform.AgeTooltip.Content, missingResourceLabel);
                    }
                    else
                    {
                        Diagnostics.LogError("Could not retrieve the resource gui element.");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unbind the Garrison and the GarrisonAction from this GarrisonActionButton.
    /// </summary>
    public void Unbind()
    {
        // Clears every bound reference so RefreshCanExecute returns early until the next Bind.
        if (this.Client != null)
        {
            this.Client = null;
        }

        if (this.Garrison != null)
        {
            this.Garrison = null;
        }

        if (this.GarrisonAction != null)
        {
            this.GarrisonAction = null;
        }

        if (this.PlayerControllerRepositoryService != null)
        {
            this.PlayerControllerRepositoryService = null;
        }

        if (this.SeasonService != null)
        {
            // Detaching here matches the subscription in Bind; clearing SeasonService also stops a
            // later Bind from calling Unbind again.
            this.SeasonService.SeasonChange -= this.SeasonService_SeasonChange;
            this.SeasonService = null;
        }

        if (this.unitListPanel != null)
        {
            // Removed whether or not Bind subscribed it; removing a handler that was never added
            // has no effect on a C# event.
            this.unitListPanel.SelectionChange -= UnitListPanel_SelectionChange;
            this.unitListPanel = null;
        }
    }

    #endregion Methods

    /// <summary>
    /// Passed to Execute so the controls are re-evaluated when the action's ticket is raised.
    /// </summary>
    private void GarrisonAction_TicketRaised(object sender, TicketRaisedEventArgs e)
    {
        this.RefreshCanExecute();
    }

    /// <summary>
    /// Shared click handler for both the button and the toggle.
    /// </summary>
    private void Click()
    {
        if (this.GarrisonAction == null)
        {
            return;
        }

        // First, check if we trying to start its cursor action.
        bool startCursorAction = false;
        // Actions marked with WorldPlacementCursorAttribute, including through inheritance, are
        // started through a placement cursor instead of running right away.
        object[] searchWorldPlacementCursor = this.GarrisonAction.GetType().GetCustomAttributes(typeof(WorldPlacementCursorAttribute), true);
        if (searchWorldPlacementCursor != null && searchWorldPlacementCursor.Length > 0)
        {
            startCursorAction = true;
            // A toggle that is already on skips the cursor and goes down the direct execute path.
            if (this.GarrisonAction is IGarrisonActionWithToggle && (this.GarrisonAction as IGarrisonActionWithToggle).IsToggled(this.Garrison))
            {
                startCursorAction = false;
            }
        }

        if (startCursorAction)
        {
            if (this.CursorService != null)
            {
                // The current cursor is backed up before switching to the placement cursor.
                this.CursorService.Backup();
                // Exactly one placement cursor attribute is expected; its Type names the cursor to
                // switch to.
                Diagnostics.Assert(searchWorldPlacementCursor.Length == 1);
                WorldPlacementCursorAttribute cursorAttribute = searchWorldPlacementCursor[0] as WorldPlacementCursorAttribute;
                System.Type type = cursorAttribute.Type;
                if (this.GarrisonAction is IGarrisonActionWithUnitSelection)
                {
                    // Unit-selection actions also hand the cursor a snapshot array of the selected
                    // units.
                    this.CursorService.ChangeCursor(type, new object[] { this.Garrison, this.GarrisonAction, unitListPanel.SelectUnits.ToArray() });
                }
                else
                {
                    this.CursorService.ChangeCursor(type, new object[] { this.Garrison, this.GarrisonAction });
                }
            }
        }
        else
        {
            // Cleared because CanExecute and FillTargets append to this list.
            this.failure.Clear();
            if (this.GarrisonAction != null)
            {
                // If not, check with which click arguments.
                if (this.GarrisonAction is IGarrisonActionWithUnitSelection)
                {
                    // The selected units are checked and executed as a snapshot taken at click
                    // time.
                    if (this.GarrisonAction.CanExecute(this.Garrison, ref failure, unitListPanel.SelectUnits.ToArray()))
                    {
                        // Execute runs for the active player controller, with the ticket handler
                        // that refreshes this button.
                        this.GarrisonAction.Execute(this.Garrison, this.PlayerControllerRepositoryService.ActivePlayerController, out Ticket ticket, new EventHandler<TicketRaisedEventArgs>(this.GarrisonAction_TicketRaised), unitListPanel.SelectUnits.ToArray());
                    }
                }
                else if (this.GarrisonAction is IGarrisonActionWithTargetSelection)
                {
                    // Targets are refilled at click time rather than reused from the last refresh.
                    this.garrisonActionTargets.Clear();
                    (this.GarrisonAction as IGarrisonActionWithTargetSelection).FillTargets(this.Garrison, this.garrisonActionTargets, ref this.failure);
                    if (this.GarrisonAction.CanExecute(this.Garrison, ref this.failure, garrisonActionTargets))
                    {
                        this.GarrisonAction.Execute(this.Garrison, this.PlayerControllerRepositoryService.ActivePlayerController, out Ticket ticket, new EventHandler<TicketRaisedEventArgs>(this.GarrisonAction_TicketRaised), garrisonActionTargets.ToArray());
                    }
                }
                else if (this.GarrisonAction.CanExecute(this.Garrison, ref failure))
                {
                    // Actions with neither selection kind run with only the garrison.
                    this.GarrisonAction.Execute(this.Garrison, this.PlayerControllerRepositoryService.ActivePlayerController, out Ticket ticket, new EventHandler<TicketRaisedEventArgs>(this.GarrisonAction_TicketRaised));
                }
            }
        }

        // Refreshes after every click, whether the action ran, a cursor started, or nothing
        // happened.
        this.RefreshCanExecute();
    }

    /// <summary>
    /// Callback of OnGarrisonActionButtonCB in the .age
    /// </summary>
    /// <param name="context">Not used</param>
    private void OnGarrisonActionButtonCB(object context)
    {
        // Button callback; same path as the toggle callback.
        this.Click();
    }

    /// <summary>
    /// Callback of OnGarrisonActionSwitchCB in the .age
    /// </summary>
    /// <param name="context">Not used</param>
    private void OnGarrisonActionSwitchCB(object context)
    {
        // Toggle callback; same path as the button callback.
        this.Click();
    }

    /// <summary>
    /// Called when the end of this component's lifetime occurs. Mostly used in conjunction with Instantiate and Destroy.
    /// </summary>
    private void OnDestroy()
    {
        // Zero turns off the periodic refresh in Update before the references are cleared.
        this.RefreshRate = 0f;
        this.Unbind();
    }

    /// <summary>
    /// Callback for the SeasonChanged event.
    /// </summary>
    /// <param name="sender">The ISeasonService raising the event.</param>
    /// <param name="e">The SeasonChangedEventArgs.</param>
    private void SeasonService_SeasonChange(object sender, SeasonChangeEventArgs e)
    {
        // Season changes can alter whether the action can run.
        this.RefreshCanExecute();
    }

    private void UnitListPanel_SelectionChange(object sender, System.EventArgs e)
    {
        // A new unit selection changes what CanExecute is given.
        this.RefreshCanExecute();
    }

    /// <summary>
    /// Called every frame.
    /// </summary>
    private void Update()
    {
        // With RefreshRate 15 the interval is 1/15 ≈ 0.067 s, so after a refresh at 10.0 s the
        // next happens on the first frame at or after 10.067 s.
        if (this.RefreshRate > 0f && Time.time >= lastRefreshedTime + 1f / this.RefreshRate)
        {
            this.RefreshCanExecute();
            this.lastRefreshedTime = Time.time;
        }
    }
}
