/*
 * Makes a world point of interest a cursor target. On highlight it collects mouse keys from
 * several independent sources: the point's type and simulation tags; whether the active empire has
 * interacted with it; active-empire quest markers bound to it; and a barbarian village's
 * converter. When the matching downloadable content is shared, it also uses a pirate fortress's
 * occupant or a creeping node's owner. It ends by adding district keys for its position. Those
 * content checks can also replace the tooltip class, content and context. On selection it picks at
 * most one specialised cursor, trying a fortress, a creeping node, a village and then an own
 * district.
 */
#region

using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.View;

#endregion

/// <summary>
///     Mono component facility attached on game object that represents a targetable point of interest in the world.
/// </summary>
public class PointOfInterestCursorTarget : EntityWorldCursorTarget<WorldPointOfInterest>
{
    #region Static Fields

    /// <summary>
    /// Keys; PlayerConverted and OtherPlayerConverted are shared by villages, fortresses and
    /// creeping nodes.
    /// </summary>
    private static readonly StaticString Interacted = "Interacted";
    private static readonly StaticString QuestMarker = "QuestMarker";
    private static readonly StaticString PlayerConverted = "PlayerConverted";
    private static readonly StaticString OtherPlayerConverted = "OtherPlayerConverted";
    private static readonly StaticString InHisEmpireLandMouseCursorKey = "InHisEmpireLand";

    private static readonly StaticString CreepingNode = "CreepingNode";

    #endregion

    #region Public Properties

    public override bool HighlightRequiresVisibility
    {
        get
        {
            if (this.WorldPointOfInterest != null)
            {
                // Types are matched by their string form. The listed types can be highlighted
                // without visibility; any other type, or a missing entity, defers to the base
                // rule.
                switch (this.WorldPointOfInterest.PointOfInterest.Type.ToString())
                {
                    case "QuestLocation":
                    case "NavalQuestLocation":
                    case "ResourceDeposit":
                    case "Citadel":
                    case "Facility":
                    case "Village":
                        return false;
                }
            }

            return base.HighlightRequiresVisibility;
        }
    }

    public WorldPointOfInterest WorldPointOfInterest
    {
        get { return this.WorldEntity; }
    }
    #endregion

    #region Methods

    protected override void OnHighlightChanged(bool previouslyHighlighted, bool highlighted)
    {
        if (highlighted)
        {
            // The point's type is the first key.
            this.AddMouseKey(this.WorldPointOfInterest.PointOfInterest.Type);
            if (this.WorldPointOfInterest.PointOfInterest != null)
            {
                Tags tags;
                int index;

                if (this.WorldPointOfInterest.PointOfInterest.SimulationObject != null)
                {
                    if (this.WorldPointOfInterest.PointOfInterest.SimulationObject.Tags != null)
                    {
                        tags = this.WorldPointOfInterest.PointOfInterest.SimulationObject.Tags;
                        // Each simulation tag becomes its own key.
                        for (index = 0; index < tags.Length; index++)
                        {
                            this.AddMouseKey(tags[index]);
                        }
                    }
                }

                Cyrotor.Unity.Game.Empire activeEmpire = this.WorldPointOfInterest.PlayerControllerRepositoryService.ActivePlayerController.Empire;
                int empireBits = activeEmpire.Bits;
                int interactionBits;
                if (this.WorldPointOfInterest.PointOfInterest != null)
                {
                    // Both values are bit masks. A nonzero AND means the active empire's bit is
                    // set in the interaction bits: empire bits 0b0100 with interaction bits 0b0110
                    // give 0b0100, so Interacted is added.
                    interactionBits = this.WorldPointOfInterest.PointOfInterest.Interaction.Bits & empireBits;
                    if (interactionBits != 0)
                    {
                        this.AddMouseKey(PointOfInterestCursorTarget.Interacted);
                    }
                }

                IGameService gameService = Services.GetService<IGameService>();
                IQuestManagementService questManagementService = gameService.Game.Services.GetService<IQuestManagementService>();
                Diagnostics.Assert(questManagementService != null);

                IQuestRepositoryService questRepositoryService = gameService.Game.Services.GetService<IQuestRepositoryService>();
                Diagnostics.Assert(questManagementService != null);
                // QuestMarker is added once, for the first marker whose quest's EmpireBits exactly
                // equal the active empire's bits. A quest with bits 0b0110 does not match an
                // empire with 0b0100.
                foreach (QuestMarker questMarker in questManagementService.GetMarkersByBoundTargetGUID(this.WorldPointOfInterest.PointOfInterest.GUID))
                {
                    Quest quest;
                    if (questRepositoryService.TryGetValue(questMarker.QuestGUID, out quest))
                    {
                        if (quest.EmpireBits == empireBits)
                        {
                            this.AddMouseKey(PointOfInterestCursorTarget.QuestMarker);
                            break;
                        }
                    }
                }

                // Villages are found through the BarbarianCouncil of the region's minor empire. An
                // unconverted village, or no village at this position, adds no key.
                if (this.WorldPointOfInterest.PointOfInterest != null && this.WorldPointOfInterest.PointOfInterest.Region.MinorEmpire != null)
                {
                    BarbarianCouncil barbarianCouncil = this.WorldPointOfInterest.PointOfInterest.Region.MinorEmpire.GetAgency<BarbarianCouncil>();
                    WorldPosition worldPosition = this.WorldPointOfInterest.PointOfInterest.WorldPosition;
                    Village village = barbarianCouncil.GetVillageAt(worldPosition);
                    if (village != null && village.HasBeenConvertedBy != null)
                    {
                        // Converters are compared by empire index, like army owners.
                        if (village.HasBeenConvertedBy.Index == activeEmpire.Index)
                        {
                            this.AddMouseKey(PointOfInterestCursorTarget.PlayerConverted);
                        }
                        else
                        {
                            this.AddMouseKey(PointOfInterestCursorTarget.OtherPlayerConverted);
                            DepartmentOfForeignAffairs departmentOfForeignAffairs = activeEmpire.GetAgency<DepartmentOfForeignAffairs>();
                            if (departmentOfForeignAffairs != null)
                            {
                                DiplomaticRelation relation = departmentOfForeignAffairs.GetDiplomaticRelation(village.HasBeenConvertedBy);
                                if (relation != null)
                                {
                                    this.AddMouseKey(relation.State.Name);
                                }
                            }

                            Game game = gameService.Game as Game;
                            IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
                            // InHisEmpireLand is added when the converting empire owns the
                            // colonized region that contains the village.
                            int regionIndex = worldPositionningService.GetRegionIndex(worldPosition);
                            if (regionIndex >= 0)
                            {
                                Region region = game.World.Regions[regionIndex];
                                if (region.IsRegionColonized() && region.Owner != null && region.Owner.Index == village.HasBeenConvertedBy.Index)
                                {
                                    this.AddMouseKey(InHisEmpireLandMouseCursorKey);
                                }
                            }
                        }
                    }
                }

                IDownloadableContentService downloadableContentService = Services.GetService<IDownloadableContentService>();
                // Fortress keys need DownloadableContent16 to be shared. They follow the village
                // rules, using the fortress occupant in place of the converter.
                if (downloadableContentService.IsShared(DownloadableContent16.ReadOnlyName))
                {
                    if (this.WorldPointOfInterest.PointOfInterest != null && this.WorldPointOfInterest.PointOfInterest.Region.NavalEmpire != null)
                    {
                        PirateCouncil pirateCouncil = this.WorldPointOfInterest.PointOfInterest.Region.NavalEmpire.GetAgency<PirateCouncil>();
                        WorldPosition worldPosition = this.WorldPointOfInterest.PointOfInterest.WorldPosition;
                        Fortress fortress = pirateCouncil.GetFortressAt(worldPosition);
                        if (fortress != null && fortress.Occupant != null)
                        {
                            if (fortress.Occupant.Index == activeEmpire.Index)
                            {
                                this.AddMouseKey(PointOfInterestCursorTarget.PlayerConverted);
                            }
                            else
                            {
                                this.AddMouseKey(PointOfInterestCursorTarget.OtherPlayerConverted);
                                DepartmentOfForeignAffairs departmentOfForeignAffairs = activeEmpire.GetAgency<DepartmentOfForeignAffairs>();
                                if (departmentOfForeignAffairs != null)
                                {
                                    DiplomaticRelation relation = departmentOfForeignAffairs.GetDiplomaticRelation(fortress.Occupant);
                                    if (relation != null)
                                    {
                                        this.AddMouseKey(relation.State.Name);
                                    }
                                }

                                Game game = gameService.Game as Game;
                                IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
                                int regionIndex = worldPositionningService.GetRegionIndex(worldPosition);
                                if (regionIndex >= 0)
                                {
                                    Region region = game.World.Regions[regionIndex];
                                    if (region.IsRegionColonized() && region.Owner != null && region.Owner.Index == fortress.Occupant.Index)
                                    {
                                        this.AddMouseKey(InHisEmpireLandMouseCursorKey);
                                    }
                                }
                            }
                        }
                    }
                }

                // Improvement tooltips and creeping-node keys need DownloadableContent20 to be
                // shared.
                if (downloadableContentService.IsShared(DownloadableContent20.ReadOnlyName))
                {
                    if (this.WorldPointOfInterest.PointOfInterest != null && this.WorldPointOfInterest.PointOfInterest.PointOfInterestImprovement != null)
                    {
                        // An improvement on the point sets the tooltip to the PointOfInterest
                        // class, with the improvement's name and the point as context.
                        this.EditableTooltipClass = "PointOfInterest";
                        this.EditableTooltipContent = this.WorldPointOfInterest.PointOfInterest.PointOfInterestImprovement.Name;
                        this.EditableTooltipContext = this.WorldPointOfInterest.PointOfInterest;
                    }

                    // A CreepingNodeGUID different from GameEntityGUID.Zero marks a creeping node
                    // on this point.
                    if (this.WorldPointOfInterest.PointOfInterest != null && this.WorldPointOfInterest.PointOfInterest.CreepingNodeGUID != GameEntityGUID.Zero)
                    {
                        if (this.WorldPointOfInterest.PointOfInterest.Empire == null)
                        {
                            // An owner-less point with a creeping node is reported as an error.
                            Diagnostics.LogError("The Point of Interest with GUID {0} contains a creeping node GUID {1} but it's empire is null.", this.WorldPointOfInterest.PointOfInterest.GUID.ToString(), this.WorldPointOfInterest.PointOfInterest.CreepingNodeGUID.ToString());
                        }

                        IGameEntityRepositoryService gameEntityRepositoryService = gameService.Game.Services.GetService<IGameEntityRepositoryService>();
                        Diagnostics.Assert(gameEntityRepositoryService != null);
                        CreepingNode targetCreepingNode = null;
                        // A node that is found and no longer under construction overrides the
                        // improvement tooltip set above. It uses the CreepingNode class, the node
                        // improvement's name, and the node itself as context.
                        if (gameEntityRepositoryService.TryGetValue(this.WorldPointOfInterest.PointOfInterest.CreepingNodeGUID, out targetCreepingNode) && !targetCreepingNode.IsUnderConstruction)
                        {
                            this.EditableTooltipClass = "CreepingNode";
                            this.EditableTooltipContent = this.WorldPointOfInterest.PointOfInterest.CreepingNodeImprovement.Name;
                            this.EditableTooltipContext = targetCreepingNode;
                        }

                        // The node owner is compared with the active empire by index. CreepingNode
                        // is added after the ownership key in both cases.
                        if (this.WorldPointOfInterest.PointOfInterest.Empire.Index == activeEmpire.Index)
                        {
                            this.AddMouseKey(PointOfInterestCursorTarget.PlayerConverted);
                        }
                        else
                        {
                            this.AddMouseKey(PointOfInterestCursorTarget.OtherPlayerConverted);
                        }

                        this.AddMouseKey(PointOfInterestCursorTarget.CreepingNode);
                    }
                }

                // If a district lies at this position, its district keys are added as well.
                DistrictWorldCursorTarget.AddMouseCursorKeyForDistrictHighlightIFN(this, this.WorldPosition);
            }
        }
        else
        {
            RemoveMouseKeyAdded();
        }

        base.OnHighlightChanged(previouslyHighlighted, highlighted);
    }

    /// <summary>
    /// The cursor is chosen before base.OnSelectionChanged runs, whereas the other targets call the
    /// base first.
    /// </summary>
    protected override void OnSelectionChanged(bool previouslySelected, bool selected)
    {
        if (selected)
        {
            IGameService gameService = Services.GetService<IGameService>();
            ICursorService cursorService = Services.GetService<ICursorService>();
            IPlayerControllerRepositoryService playerControllerRepositoryService = null;
            if (playerControllerRepositoryService == null)
            {
                playerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
            }

            if (playerControllerRepositoryService != null)
            {
                Diagnostics.Assert(playerControllerRepositoryService.ActivePlayerController != null);
                Diagnostics.Assert(playerControllerRepositoryService.ActivePlayerController.Empire != null);
            }

            // The loop runs at most once and acts as a breakable block. Each successful
            // ChangeCursor breaks out so that later checks are skipped, and the final break ends
            // it when nothing matched. Nothing is tried without a game.
            while (gameService != null && gameService.Game != null)
            {
                // check for pirate fortress
                IDownloadableContentService downloadableContentService = Services.GetService<IDownloadableContentService>();
                if (downloadableContentService.IsShared(DownloadableContent16.ReadOnlyName))
                {
                    if (this.WorldPointOfInterest.PointOfInterest != null && this.WorldPointOfInterest.PointOfInterest.Region.NavalEmpire != null)
                    {
                        PirateCouncil pirateCouncil = this.WorldPointOfInterest.PointOfInterest.Region.NavalEmpire.GetAgency<PirateCouncil>();
                        Fortress fortress = pirateCouncil.GetFortressAt(this.WorldPointOfInterest.PointOfInterest.WorldPosition);
                        // The fortress cursor is used only when FortressWorldCursor allows the
                        // active empire to select this fortress and a cursor service exists;
                        // otherwise the later checks still run.
                        if (fortress != null && FortressWorldCursor.CheckWhetherCanSelectOccupiedFortress((Empire)playerControllerRepositoryService.ActivePlayerController.Empire, fortress) && cursorService != null)
                        {
                            cursorService.ChangeCursor(typeof(FortressWorldCursor), this, this.WorldPointOfInterest, fortress);
                            break;
                        }
                    }
                }

                if (downloadableContentService.IsShared(DownloadableContent20.ReadOnlyName))
                {
                    // Check for creeping node  
                    if (this.WorldPointOfInterest.PointOfInterest != null && this.WorldPointOfInterest.PointOfInterest.CreepingNodeGUID != GameEntityGUID.Zero)
                    {
                        IGameEntityRepositoryService gameEntityRepositoryService = gameService.Game.Services.GetService<IGameEntityRepositoryService>();
                        Diagnostics.Assert(gameEntityRepositoryService != null);
                        IGameEntity targetEntity;
                        if (gameEntityRepositoryService.TryGetValue(this.WorldPointOfInterest.PointOfInterest.CreepingNodeGUID, out targetEntity))
                        {
                            CreepingNode targetCreepingNode = targetEntity as CreepingNode;
                            // A creeping node that the active empire may select opens
                            // DistrictWorldCursor on the node owner's main city, targeting the
                            // district returned by GetValidDistrictToTarget(null).
                            if (CreepingNodeWorldCursor.CheckWhetherCanSelectCreepingNode((Empire)playerControllerRepositoryService.ActivePlayerController.Empire, targetCreepingNode))
                            {
                                DepartmentOfTheInterior departmentOfTheInterior = targetCreepingNode.Empire.GetAgency<DepartmentOfTheInterior>();
                                // An owner without an interior department or main city ends the
                                // search without any cursor change.
                                if (departmentOfTheInterior == null || departmentOfTheInterior.MainCity == null) break;
                                if (cursorService != null)
                                {
                                    cursorService.ChangeCursor(typeof(DistrictWorldCursor), this, departmentOfTheInterior.MainCity.GetValidDistrictToTarget(null), departmentOfTheInterior.MainCity);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Check for barbarian village
                if (this.WorldPointOfInterest.PointOfInterest != null && this.WorldPointOfInterest.PointOfInterest.Region.MinorEmpire != null)
                {
                    BarbarianCouncil barbarianCouncil = this.WorldPointOfInterest.PointOfInterest.Region.MinorEmpire.GetAgency<BarbarianCouncil>();
                    Village village = barbarianCouncil.GetVillageAt(this.WorldPointOfInterest.PointOfInterest.WorldPosition);
                    // A village that VillageWorldCursor allows the active empire to select opens
                    // the village cursor with the world point and the village.
                    if (village != null && VillageWorldCursor.CheckWhetherCanSelectVillage((Empire)playerControllerRepositoryService.ActivePlayerController.Empire, village) && cursorService != null)
                    {
                        cursorService.ChangeCursor(typeof(VillageWorldCursor), this, this.WorldPointOfInterest, village);
                        break;
                    }

                    // Still inside a region with a minor empire: a district at this position owned
                    // by the active empire opens DistrictWorldCursor on that district and its
                    // city. Districts in other regions are not checked here.
                    IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
                    if (worldPositionningService != null)
                    {
                        District district = worldPositionningService.GetDistrict(this.WorldPosition);
                        if (district != null && playerControllerRepositoryService.ActivePlayerController.Empire.Index == district.Empire.Index && cursorService != null)
                        {
                            cursorService.ChangeCursor(typeof(DistrictWorldCursor), this, district, district.City);
                            break;
                        }
                    }
                }

                break;
            }
        }

        base.OnSelectionChanged(previouslySelected, selected);
    }

    protected override void Awake()
    {
        base.Awake();
        // Default tooltip class; highlighting may replace it with CreepingNode.
        this.EditableTooltipClass = "PointOfInterest";
    }

    #endregion
}
