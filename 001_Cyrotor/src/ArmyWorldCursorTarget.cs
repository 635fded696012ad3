/*
 * Makes a world army a cursor target: it tells the cursor layer when the army needs detection
 * before it can be highlighted or selected, what tooltip to show, and which mouse keys describe
 * it. While the army is highlighted but not selected, it carries keys that classify it relative to
 * the active player's empire. Selecting it clears those keys and switches the cursor service to
 * ArmyWorldCursor with this target and the army. If the army is deselected while still
 * highlighted, the keys come back. Destroying a selected target asks the cursor service to change
 * back with WorldCursor as the type.
 */
#region

using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.View;

#endregion

/// <summary>
///     Mono component facility attached on game object that represents a targetable army in the world.
/// </summary>
public class ArmyWorldCursorTarget : EntityWorldCursorTarget<WorldArmy>
{
    #region Static Fields

    /// <summary>
    /// Keys used by AddMouseKey. The first four are mutually exclusive for one highlight and are
    /// chosen from the army's owner relative to the active empire. InHisEmpireLand can only be
    /// added on top of OtherPlayerArmy.
    /// </summary>
    private static readonly StaticString PlayerArmyMouseCursorKey = "PlayerArmy";
    private static readonly StaticString MinorEmpireArmyMouseCursorKey = "MinorEmpireArmy";
    private static readonly StaticString PrivateersArmyMouseCursorKey = "PrivateersArmy";
    private static readonly StaticString OtherPlayerArmyMouseCursorKey = "OtherPlayerArmy";
    private static readonly StaticString InHisEmpireLandMouseCursorKey = "InHisEmpireLand";

    #endregion

    #region Public Properties

    public override bool HighlightRequiresDetection
    {
        get
        {
            // Only a camouflaged army needs detection to be highlighted. A missing WorldArmy or
            // Army gives false.
            return this.WorldArmy != null && this.WorldArmy.Army != null && this.WorldArmy.Army.IsCamouflaged;
        }
    }

    public override bool SelectionRequiresDetection
    {
        get
        {
            // Selection uses the same camouflage rule as highlighting.
            return this.WorldArmy != null && this.WorldArmy.Army != null && this.WorldArmy.Army.IsCamouflaged;
        }
    }

    public override StaticString TooltipClass
    {
        get { return "Army"; }
    }

    public override string TooltipContent
    {
        get
        {
            //Check whether army is to display in world cursor or not
            if (this.WorldArmy != null && this.WorldArmy.Army != null)
            {
                // A privateer army owned by another empire shows the localized %RoamingArmyTitle
                // instead of its own name. The active empire's own privateers keep their
                // LocalizedName.
                if (this.WorldArmy.Army.IsPrivateers)
                {
                    IGameService gameService = Services.GetService<IGameService>();
                    Diagnostics.Assert(gameService != null);
                    IPlayerControllerRepositoryService playerControllerRepositoryService =
                        gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
                    Diagnostics.Assert(playerControllerRepositoryService != null);
                    Empire currentEmpire = playerControllerRepositoryService.ActivePlayerController.Empire as Empire;
                    if (WorldArmy.Army.Empire.Index != currentEmpire.Index)
                    {
                        return AgeLocalizer.Instance.LocalizeString("%RoamingArmyTitle");
                    }
                }

                return this.WorldArmy.Army.LocalizedName;
            }

            // Until Start has resolved the sibling WorldArmy component, the base tooltip content
            // is used.
            return base.TooltipContent;
        }
    }

    public override object TooltipContext
    {
        // Gives the Army model as context rather than the world component, or null before the
        // entity is resolved.
        get { return this.WorldArmy != null ? this.WorldArmy.Army : null; }
    }
    public WorldArmy WorldArmy
    {
        get { return this.WorldEntity; }
    }
    #endregion

    #region Methods

    protected override void OnDestroy()
    {
        // A selected target had switched the cursor to ArmyWorldCursor, so destroying it asks the
        // cursor service to change back before the base teardown clears WorldEntity.
        if (this.Selected)
        {
            ICursorService cursorService = Services.GetService<ICursorService>();
            cursorService.ChangeCursorBack(typeof(WorldCursor));
        }

        base.OnDestroy();
    }

    protected override void OnHighlightChanged(bool previouslyHighlighted, bool highlighted)
    {
        if (highlighted)
        {
            // While selected, the army cursor is already active, so no highlight keys are added;
            // OnSelectionChanged restores them if the selection ends while the mouse is still over
            // the army.
            if (!this.Selected)
            {
                AddMouseKey();
            }
        }
        else
        {
            // Losing highlight removes every key this target added, whichever branch of
            // AddMouseKey chose them.
            RemoveMouseKeyAdded();
        }

        base.OnHighlightChanged(previouslyHighlighted, highlighted);
    }

    protected override void OnSelectionChanged(bool previouslySelected, bool selected)
    {
        base.OnSelectionChanged(previouslySelected, selected);
        if (selected)
        {
            // Highlight keys are dropped before switching to the dedicated army cursor.
            RemoveMouseKeyAdded();
            ICursorService cursorService = Services.GetService<ICursorService>();
            if (cursorService != null)
            {
                cursorService.ChangeCursor(typeof(ArmyWorldCursor), this, this.WorldArmy);
            }
        }
        else if (this.Highlighted)
        {
            // Deselected with the mouse still over the army: this restores the keys that
            // OnHighlightChanged skipped while the army was selected.
            AddMouseKey();
        }
    }

    /// <summary>
    /// Chooses the keys by ownership. Own empire gives PlayerArmy. A non-major owner gives
    /// MinorEmpireArmy. Major-empire privateers give PrivateersArmy. Any other major army gives
    /// OtherPlayerArmy, plus the diplomatic state name and possibly InHisEmpireLand. Nothing is
    /// added when the game service, WorldArmy or Army is missing.
    /// </summary>
    private void AddMouseKey()
    {
        IGameService gameService = Services.GetService<IGameService>();
        if ((gameService != null) && (this.WorldArmy != null) && (this.WorldArmy.Army != null))
        {
            Diagnostics.Assert(gameService.Game != null);
            IPlayerControllerRepositoryService playerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
            Diagnostics.Assert(playerControllerRepositoryService != null);
            Diagnostics.Assert(playerControllerRepositoryService.ActivePlayerController != null);
            Diagnostics.Assert(playerControllerRepositoryService.ActivePlayerController.Empire != null);
            Diagnostics.Assert(this.WorldArmy.Army.Empire != null);

            Cyrotor.Unity.Game.Empire currentEmpire = playerControllerRepositoryService.ActivePlayerController.Empire;
            Cyrotor.Unity.Game.Empire armyEmpire = this.WorldArmy.Army.Empire;

            //player unit
            if (currentEmpire.Index == armyEmpire.Index)
            {
                this.AddMouseKey(PlayerArmyMouseCursorKey);
            }
            else
            {
                //barbarian/minor empire army
                if (!(armyEmpire is MajorEmpire))
                {
                    this.AddMouseKey(MinorEmpireArmyMouseCursorKey);
                }
                else
                {
                    if (this.WorldArmy.Army.IsPrivateers)
                    {
                        this.AddMouseKey(PrivateersArmyMouseCursorKey);
                    }
                    else
                    {
                        this.AddMouseKey(OtherPlayerArmyMouseCursorKey);
                        DepartmentOfForeignAffairs departmentOfForeignAffairs = currentEmpire.GetAgency<DepartmentOfForeignAffairs>();
                        if (departmentOfForeignAffairs != null)
                        {
                            DiplomaticRelation relation = departmentOfForeignAffairs.GetDiplomaticRelation(this.WorldArmy.Army.Empire);
                            if (relation != null)
                            {
                                // The diplomatic state's name becomes a key itself, so the keys
                                // differ for each relation state.
                                this.AddMouseKey(relation.State.Name);
                            }
                        }

                        WorldPosition worldPosition = this.WorldArmy.WorldPosition;
                        Game game = gameService.Game as Game;
                        IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
                        // A negative region index means the position lies in no region, and the
                        // home-land check is skipped.
                        int regionIndex = worldPositionningService.GetRegionIndex(worldPosition);
                        if (regionIndex >= 0)
                        {
                            Region region = game.World.Regions[regionIndex];
                            // For example, an army of empire 2 standing in a colonized region
                            // owned by empire 2 adds InHisEmpireLand, while the same army in a
                            // region owned by empire 3 adds nothing more.
                            if (region.IsRegionColonized() && region.Owner.Index == armyEmpire.Index)
                            {
                                this.AddMouseKey(InHisEmpireLandMouseCursorKey);
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
}
