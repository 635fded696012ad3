/*
 * Shows the region a bound Kaiju stands in: the region name, which empire has colonized it, the
 * region's minor faction and its villages, and the resource points whose visibility technology has
 * been researched. Bind stores the Kaiju, its empire and its region through property setters that
 * move event subscriptions, then calls RefreshContent, and Unbind clears them the same way. Game
 * events either refresh one part directly or set NeedRefresh for a later full refresh. OnLoadGame
 * must run before the tables are filled, because it fetches the positioning service and builds the
 * row delegates that RefreshContent passes on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using UnityEngine;

public class KaijuRegionPanel : GuiPanel
{
    public KaijuRegionPanel()
	{

	}

    public AgePrimitiveImage NoControlledEmpireImage;
    public AgePrimitiveImage ControllingEmpireImage;
    public AgePrimitiveLabel RegionName;
    public AgePrimitiveLabel MinorFactionTitle;
    public AgePrimitiveImage MinorFactionImage;
    public AgeTransform NoMinorFactionTitle;
    public AgeTransform MinorVillagesTable;
    public Transform MinorVillageOccurencePrefab;
    public AgeTransform ResourcesTable;
    public AgeTransform NoResourcesTitle;
    public Transform ResourceOccurencePrefab;

   private DepartmentOfScience departmentOfScience;
   private Empire empire;
   private Region region;
   private IEndTurnService endTurnService;
   /// <summary>
   /// Scratch value reused across UpdateVillage calls; each call first resets it to the unknown
   /// status and then tests the village.
   /// </summary>
   private string villageStatusName = string.Empty;
   private AgeTransform.RefreshTableItem<Village> updateVillageDelegate;
   private AgeTransform.RefreshTableItem<PointOfInterest> updateResourceDelegate;
   /// <summary>
   /// Whether the active player could send orders at the last check. OnShow sets it, and
   /// EndTurnService_GameClientStateChange compares against it so that only a change leads to any
   /// action.
   /// </summary>
   private bool interactionsAllowed = true;
   /// <summary>
   /// Holds the localized "%RegionControlOtherDescription" text before "$Empire" is replaced in it.
   /// </summary>
   private string controlDescriptionFormat = string.Empty;

    public Region Region
    {
        get { return this.region; }
        // The old region's handler is removed before the field changes, so a region that has been
        // replaced no longer renames this panel.
        private set
        {
            if (this.region != null)
            {
                this.region.UserDefinedNameChange -= new EventHandler(this.Region_UserDefinedNameChange);
            }

            this.region = value;

            if (this.region != null)
            {
                this.region.UserDefinedNameChange += new EventHandler(this.Region_UserDefinedNameChange);
            }
        }
    }

    public Empire Empire
    {
        get
        {
            return this.empire;
        }
        // Besides moving the Refreshed subscription, the setter keeps GuiEmpire in step: it is
        // null when there is no empire, and a new wrapper of the new empire otherwise.
        private set
        {
            if (this.empire != null)
            {
                ((SimulationObjectWrapper)this.empire).Refreshed -= new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Empire_Refreshed);
                this.GuiEmpire = null;
            }

            this.empire = value;

            if (this.empire != null)
            {
                ((SimulationObjectWrapper)this.empire).Refreshed += new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Empire_Refreshed);
                this.GuiEmpire = new GuiEmpire(this.empire);
            }
        }
    }

    public GuiEmpire GuiEmpire
    {
        get;
        private set;
    }

    private Kaiju Kaiju
    {
        get;
        set;
    }

    private DepartmentOfScience DepartmentOfScience
    {
        get { return this.departmentOfScience; }
        set
        {
            if (this.departmentOfScience != null)
                this.departmentOfScience.TechnologyUnlocked -= new DepartmentOfScience.ConstructibleElementEventHandler(this.DepartmentOfScience_TechnologyUnlocked);
            this.departmentOfScience = value;
            if (this.departmentOfScience != null)
                this.departmentOfScience.TechnologyUnlocked += new DepartmentOfScience.ConstructibleElementEventHandler(this.DepartmentOfScience_TechnologyUnlocked);
        }
    }

    private IEndTurnService EndTurnService
    {
        get { return this.endTurnService; }
        // Setting this to null, as OnUnloadGame does, detaches the client state handler.
        set
        {
            if (this.endTurnService != null)
                this.endTurnService.GameClientStateChange -= new EventHandler<GameClientStateChangeEventArgs>(this.EndTurnService_GameClientStateChange);
            this.endTurnService = value;
            if (this.endTurnService != null)
                this.endTurnService.GameClientStateChange += new EventHandler<GameClientStateChangeEventArgs>(this.EndTurnService_GameClientStateChange);
        }
    }

    private IWorldPositionningService WorldPositionningService
    {
        get;
        set;
    }

    /// <summary>
    /// A Kaiju with no region is treated like no Kaiju, and the panel is cleared instead of bound.
    /// A previously bound Kaiju is unbound first, so its OnRegionChanged handler is removed before
    /// the handler is added to the new one.
    /// </summary>
    public void Bind(Kaiju kaiju)
    {
        if (kaiju == null || kaiju.Region == null)
        {
            this.Unbind();
        }
        else
        {
            this.Unbind();
            this.Kaiju = kaiju;
            this.Empire = kaiju.Empire;
            this.Region = kaiju.Region;

            if (this.Kaiju != null)
                this.Kaiju.OnRegionChanged += new Kaiju.RegionChangedSignature(this.OnKaijuRegionChanged);

            // DepartmentOfScience comes from the Kaiju's major empire, and stays null (Unbind above)
            // when the Kaiju has none. GetVisibleResources then lists no gated resource.
            if (this.Kaiju.MajorEmpire != null)
                this.DepartmentOfScience = this.Kaiju.MajorEmpire.GetAgency<DepartmentOfScience>();

            this.RefreshContent();
        }
    }

    public void Unbind()
    {
        // The handler is removed while Kaiju still points at the old Kaiju; once Kaiju is cleared
        // there would be nothing to remove it from.
        if (this.Kaiju != null)
            this.Kaiju.OnRegionChanged -= new Kaiju.RegionChangedSignature(this.OnKaijuRegionChanged);

        this.Kaiju = null;
        // Clearing through the setters also drops the empire Refreshed, region rename and
        // technology unlock subscriptions.
        this.Empire = null;
        this.Region = null;
        this.DepartmentOfScience = null;
    }

    public override void RefreshContent()
    {
        base.RefreshContent();
        // If any of the three is unset, for example after Bind got a Kaiju without a region,
        // nothing past the base refresh runs and the widgets keep their last content.
        if (this.Region == null || this.Empire == null || this.Kaiju == null)
            return;
        this.RefreshRegionName();
        // The name is tinted with the hover color taken from its AgeModifierColorSwitch.
        this.RegionName.TintColor = this.RegionName.GetComponent<AgeModifierColorSwitch>().HoverColor;

        // Exactly one of the two empire images is shown; NoOverroll is set on the hidden one and
        // cleared on the shown one.
        if (!this.Region.IsRegionColonized())
        {
            this.NoControlledEmpireImage.AgeTransform.Alpha = 1.0f;
            this.ControllingEmpireImage.AgeTransform.Alpha = 0.0f;
            this.NoControlledEmpireImage.AgeTransform.NoOverroll = false;
            this.ControllingEmpireImage.AgeTransform.NoOverroll = true;
        }
        else
        {
            this.NoControlledEmpireImage.AgeTransform.Alpha = 0.0f;
            this.ControllingEmpireImage.AgeTransform.Alpha = 1.0f;
            this.NoControlledEmpireImage.AgeTransform.NoOverroll = true;
            this.ControllingEmpireImage.AgeTransform.NoOverroll = false;
            this.ControllingEmpireImage.TintColor = this.Region.Owner.Color;
            // The logo, the tint and the tooltip come from Region.Owner.
            this.ControllingEmpireImage.Image = new GuiEmpire(this.Region.Owner).GetImageTexture(IconSize.LogoSmall, this.Empire);
            IPlayerControllerRepositoryService playerControllerRepositoryService = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
            Diagnostics.Assert(playerControllerRepositoryService != null);
            Empire activeEmpire = playerControllerRepositoryService.ActivePlayerController.Empire as Empire;
            // The tooltip is chosen by comparing the owner with the active player's empire, not
            // with the Kaiju's empire.
            if (this.Region.BelongToEmpire(activeEmpire))
            {
                this.ControllingEmpireImage.AgeTransform.AgeTooltip.Content = "%RegionControlYouDescription";
            }
            else
            {
                controlDescriptionFormat = AgeLocalizer.Instance.LocalizeString("%RegionControlOtherDescription");
                // Example: a format "Held by $Empire" with faction name "F" and owner name "E"
                // gives "Held by F / E".
                this.ControllingEmpireImage.AgeTransform.AgeTooltip.Content = controlDescriptionFormat.Replace("$Empire", this.Region.Owner.Faction.LocalizedName + " / " + this.Region.Owner.LocalizedName);
            }
        }

        if (this.Region.MinorEmpire != null)
        {
            this.NoMinorFactionTitle.Alpha = 0f;
            this.MinorFactionImage.AgeTransform.Alpha = 1f;
            BarbarianCouncil barbarianCouncil = this.Region.MinorEmpire.GetAgency<BarbarianCouncil>();
            // A village counts as explored when the exploration bits of its tile share any bit
            // with the empire's Bits. One such village is enough to reveal the faction.
            bool villageExplored = false;
            for (int i = 0; i < barbarianCouncil.Villages.Count; i++)
            {
                if ((this.WorldPositionningService.GetExplorationBits(barbarianCouncil.Villages[i].WorldPosition) & this.Empire.Bits) > 0)
                {
                    villageExplored = true;
                    break;
                }
            }
            GuiElement element;
            if (villageExplored)
            {
                // If the faction has no GuiElement, the title, tooltip and image keep whatever the
                // previous refresh set.
                if (GuiService.GuiPanelHelper.TryGetGuiElement(this.Region.MinorEmpire.Faction.Name, out element))
                {
                    this.MinorFactionTitle.Text = element.Title;
                    this.MinorFactionTitle.AgeTransform.AgeTooltip.Class = string.Empty;
                    this.MinorFactionTitle.AgeTransform.AgeTooltip.Content = element.Description;
                    Texture2D textured;
                    if (GuiService.GuiPanelHelper.TryGetTextureFromIcon(element, IconSize.Small, out textured))
                    {
                        this.MinorFactionImage.Image = textured;
                        this.MinorFactionImage.AgeTransform.AgeTooltip.Copy(this.MinorFactionTitle.AgeTransform.AgeTooltip);
                    }
                }
            }
            else if (GuiService.GuiPanelHelper.TryGetGuiElement((StaticString)"MinorFactionUnknown", out element))
            {
                this.MinorFactionTitle.Text = element.Title;
                // The unknown-faction tooltip uses the "Simple" class, while the known one clears
                // the class.
                this.MinorFactionTitle.AgeTransform.AgeTooltip.Class = "Simple";
                this.MinorFactionTitle.AgeTransform.AgeTooltip.Content = element.Description;
                Texture2D textured;
                if (GuiService.GuiPanelHelper.TryGetTextureFromIcon(element, IconSize.Small, out textured))
                {
                    this.MinorFactionImage.Image = textured;
                    this.MinorFactionImage.AgeTransform.AgeTooltip.Copy(this.MinorFactionTitle.AgeTransform.AgeTooltip);
                }
            }

            // A row is reserved for every village, explored or not; UpdateVillage decides for each
            // row which status it shows.
            this.MinorVillagesTable.ReserveChildren<Village>(barbarianCouncil.Villages.Count, this.MinorVillageOccurencePrefab, "MinorVillage");
            this.MinorVillagesTable.RefreshChildrenIList<Village>(barbarianCouncil.Villages, this.updateVillageDelegate, false, false);
        }
        else
        {
            // With no minor empire the villages table is left as it was.
            this.MinorFactionTitle.Text = string.Empty;
            this.MinorFactionImage.AgeTransform.Alpha = 0f;
            this.NoMinorFactionTitle.Alpha = 1f;
        }

        this.RefreshResources();
        this.RefreshButtons();
        base.AgeTransform.ApplyDirtyStructure();
    }

    protected override IEnumerator OnShow(params object[] parameters)
    {
        yield return base.OnShow(parameters);
        IPlayerControllerRepositoryService playerControllerRepository = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
        Diagnostics.Assert(playerControllerRepository != null);
        // Sampled after the base show completes; later changes arrive through
        // EndTurnService_GameClientStateChange.
        this.interactionsAllowed = playerControllerRepository.ActivePlayerController.CanSendOrders();
        this.NeedRefresh = true;
    }

    protected override IEnumerator OnHide(bool instant)
    {
        this.NeedRefresh = false;
        return base.OnHide(instant);
    }

    protected override IEnumerator OnLoadGame()
    {
        yield return base.OnLoadGame();
        // Assigned through the property so that the client state handler gets subscribed.
        this.EndTurnService = Services.GetService<IEndTurnService>();
        this.WorldPositionningService = base.Game.Services.GetService<IWorldPositionningService>();
        GuiSimulation.Instance.Clear();
        // The delegates are built once per game and handed to RefreshChildrenIList by
        // RefreshContent and RefreshResources.
        this.updateVillageDelegate = new AgeTransform.RefreshTableItem<Village>(this.UpdateVillage);
        this.updateResourceDelegate = new AgeTransform.RefreshTableItem<PointOfInterest>(this.UpdateResource);
    }

    protected override void OnUnloadGame(IGame game)
    {
        // Unbind runs first, so every per-object subscription is dropped before the services and
        // delegates are cleared.
        this.Unbind();
        this.Hide(true);
        this.updateVillageDelegate = null;
        this.updateResourceDelegate = null;
        this.WorldPositionningService = null;
        this.EndTurnService = null;
        this.ResourcesTable.DestroyAllChildren();
        GuiSimulation.Instance.Clear();
        base.OnUnloadGame(game);
    }

    protected override IEnumerator OnLoad()
    {
        yield return base.OnLoad();
        this.UseRefreshLoop = true;
        // Sort in RefreshResources orders the rows with this comparer, so it must be set before
        // any resource refresh.
        this.ResourcesTable.ChildrenComparer = new ResourceOccurenceComparer();
    }

    protected override void OnUnload()
    {
        // Children are destroyed before the comparer is cleared.
        this.ResourcesTable.DestroyAllChildren();
        this.ResourcesTable.ChildrenComparer = null;
        base.OnUnload();
    }

    private List<PointOfInterest> GetVisibleResources()
    {
        List<PointOfInterest> points = new List<PointOfInterest>();
        var resources = GuiSimulation.Instance.FilterRegionResources(Region);
        for (int index = 0; index < resources.Count; index++)
        {
            string technology = string.Empty;
            // A point is kept only if its definition names a VisibilityTechnology that the
            // department reports as Researched. A point with no such entry is never listed.
            if (resources[index].PointOfInterestDefinition.TryGetValue((StaticString)"VisibilityTechnology", out technology))
                if (this.DepartmentOfScience != null && this.DepartmentOfScience.GetTechnologyState(technology) == DepartmentOfScience.ConstructibleElement.State.Researched)
                    points.Add(resources[index]);
        }
        return points;
    }

    private void RefreshResources()
    {
        var visibleResources = GetVisibleResources();
        if (visibleResources.Count > 0)
        {
            this.ResourcesTable.ReserveChildren<PointOfInterest>(visibleResources.Count, this.ResourceOccurencePrefab, "Resource");
            this.ResourcesTable.RefreshChildrenIList<PointOfInterest>(visibleResources, this.updateResourceDelegate, false, false);
            this.NoResourcesTitle.Alpha = 0f;
            // Sorting happens after the rows are filled, because the comparer reads each row's
            // ResourceOccurence.
            this.ResourcesTable.Sort();
            this.ResourcesTable.ArrangeChildren();
            this.ResourcesTable.ApplyDirtyStructure();
        }
        else
        {
            // Existing rows are hidden by setting alpha to zero rather than destroyed, so they
            // stay in the table.
            for (int index = 0; index < this.ResourcesTable.GetChildren().Count; index++)
                this.ResourcesTable.GetChildren()[index].Alpha = 0f;
            this.NoResourcesTitle.Alpha = 1f;
        }
    }

    private void RefreshRegionName()
    {
        this.RegionName.Text = this.Region.LocalizedName;
    }

    private void DepartmentOfScience_TechnologyUnlocked(object sender, ConstructibleElementEventArgs e)
    {
        // While the panel is hidden the update is skipped; OnShow flags a full refresh, and that
        // rebuilds the resources.
        if (!((GuiPanel)this).IsVisible)
            return;
        this.RefreshResources();
    }

    private void Region_UserDefinedNameChange(object sender, EventArgs e)
    {
        // Only the label is updated, from the region's LocalizedName, without a full refresh.
        this.RefreshRegionName();
    }

    private class ResourceOccurenceComparer : IComparer<AgeTransform>
    {
        public ResourceOccurenceComparer()
        {
        }

        /// <summary>
        /// The order is whatever ResourceOccurence.CompareTo gives for the components on the two
        /// rows.
        /// </summary>
        public int Compare(AgeTransform left, AgeTransform right)
        {
            ResourceOccurence leftOccurence = left.GetComponent<ResourceOccurence>();
            ResourceOccurence rightOccurence = right.GetComponent<ResourceOccurence>();
            return leftOccurence.CompareTo(rightOccurence);
        }
    }

    private void UpdateResource(AgeTransform tableitem, PointOfInterest resourcePoint, int index)
    {
        ResourceOccurence componentInChildren = tableitem.GetComponent<ResourceOccurence>();
        // Rows without a ResourceOccurence component are left untouched.
        if (!((UnityEngine.Object)componentInChildren != (UnityEngine.Object)null))
            return;
        componentInChildren.RefreshContent(resourcePoint, true, this.Empire, (Army)null);
        // The tooltip is anchored to the table rather than to the single row.
        componentInChildren.AgeTransform.AgeTooltip.Anchor = this.ResourcesTable;
    }

    private void UpdateVillage(AgeTransform tableitem, Village village, int index)
    {
        if (this.Empire == null)
            return;
        villageStatusName = "VillageStatusUnknown";
        // A village its empire has not explored stays "VillageStatusUnknown" whatever its real
        // state.
        if ((this.WorldPositionningService.GetExplorationBits(village.WorldPosition) & this.Empire.Bits) > 0)
        {
            // The checks run in order. A village with no improvement reads destroyed even if it
            // was converted, and a converted one reads converted even if it was never pacified.
            if (village.PointOfInterest.PointOfInterestImprovement == null)
                villageStatusName = "VillageStatusDestroyed";
            else if (village.HasBeenConverted)
                villageStatusName = "VillageStatusConverted";
            else if (!village.HasBeenPacified)
                villageStatusName = "VillageStatusHostile";
            else
                villageStatusName = "VillageStatusPacified";
        }

        GuiElement element;
        // With no GuiElement for the status, the row keeps its previous tooltip and image.
        if (!GuiService.GuiPanelHelper.TryGetGuiElement((StaticString)villageStatusName, out element))
         {
            return;
        }
        tableitem.AgeTooltip.Content = element.Description;
        // Anchored to ResourcesTable, as the resource rows are.
        tableitem.AgeTooltip.Anchor = this.ResourcesTable;
        AgePrimitiveImage component = tableitem.GetComponent<AgePrimitiveImage>();
        Texture2D textured;
        if (GuiService.GuiPanelHelper.TryGetTextureFromIcon(element, IconSize.Small, out textured))
            component.Image = textured;
        ExtendedGuiElement extendedGuiElement = element as ExtendedGuiElement;
        component.TintColor = extendedGuiElement.Color;
    }

    private void City_Refreshed(object sender)
    {
        this.NeedRefresh = true;
    }

    private void Collection_Refreshed(object sender, CollectionChangeEventArgs args)
    {
        this.NeedRefresh = true;
    }

    private void Empire_Refreshed(object sender)
    {
        this.NeedRefresh = true;
    }

    private void EndTurnService_GameClientStateChange(object sender, GameClientStateChangeEventArgs e)
    {
        if (!((GuiPanel)this).IsVisible)
            return;
        IPlayerControllerRepositoryService playerControllerRepositoryService = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
        Diagnostics.Assert(playerControllerRepositoryService != null);
        bool canSendOrders = playerControllerRepositoryService.ActivePlayerController.CanSendOrders();
        // Nothing happens unless the permission to send orders changed since the last check.
        if (this.interactionsAllowed == canSendOrders)
            return;
        this.interactionsAllowed = canSendOrders;
        // Only losing the permission to send orders closes a visible MessagePanel; regaining it
        // just records the new value.
        if (this.interactionsAllowed || !((GuiPanel)MessagePanel.Instance).IsVisible)
            return;
        MessagePanel.Instance.Hide(false);
    }

    private void OnKaijuRegionChanged(Region region)
    {
        // Region is updated even while hidden, so the rename subscription follows the Kaiju. A
        // redraw is flagged only when the panel is visible and bound.
        this.Region = region;
        if (!((GuiPanel)this).IsVisible || this.Kaiju == null || this.Empire == null)
            return;
        this.NeedRefresh = true;
    }

    private void RefreshButtons()
    {
    }
}
