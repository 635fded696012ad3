/*
 * Makes a world district a cursor target. Highlighting adds mouse keys naming the district type
 * and whether the district belongs to the active player's empire, with the diplomatic state name
 * for foreign districts. Two public static helpers expose this key logic so that other targets can
 * reuse it for a district at a world position. ValidateSelection accepts the active empire's own
 * districts, and foreign districts only when the empire has an infiltrated spy in the city.
 * Selection switches the cursor to DistrictWorldCursor with the district and its city. Tooltips
 * show the district, or the city's camp for a camp district.
 */
#region

using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.View;

#endregion

/// <summary>
///     Mono component facility attached on game object that represents a targetable district in the world.
/// </summary>
public class DistrictWorldCursorTarget : EntityWorldCursorTarget<WorldDistrict>
{
    #region Static Fields

    /// <summary>
    /// Ownership keys; exactly one of the two is added on each highlight that has a game service.
    /// </summary>
    private static readonly StaticString PlayerWorldDistrictMouseKey = "PlayerWorldDistrict";
    private static readonly StaticString OtherPlayerWorldDistrictMouseKey = "OtherPlayerWorldDistrict";

    #endregion

    #region Public Properties

    public override bool HighlightRequiresVisibility
    {
        // Districts can be highlighted regardless of visibility.
        get { return false; }
    }

    public override object TooltipContext
    {
        get
        {
            // WorldDistrict stays null until Start has found the sibling component, and no tooltip
            // context is given then.
            if (this.WorldDistrict == null)
            {
                return null;
            }

            // in the case of a camp, we want to display the info on the city (which is stored in District.City.Camp)
            // otherwise, we display the info on the district
            return this.WorldDistrict.District.Type != DistrictType.Camp
                       ? (object) this.WorldDistrict.District
                       : this.WorldDistrict.District.City.Camp;
        }
    }

    public WorldDistrict WorldDistrict
    {
        get { return this.WorldEntity; }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Resolves the district at a world position and, if there is one, adds its highlight keys to
    /// the given target. A missing game, positioning service or district adds nothing.
    /// PointOfInterestCursorTarget calls this for the position of a point of interest.
    /// </summary>
    public static void AddMouseCursorKeyForDistrictHighlightIFN(CursorTarget cursorTarget, WorldPosition worldPosition)
    {
        IGameService gameService = Services.GetService<IGameService>();
        if (gameService != null && gameService.Game != null)
        {
            IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
            if (worldPositionningService != null)
            {
                District district = worldPositionningService.GetDistrict(worldPosition);
                if (district != null)
                {
                    DistrictWorldCursorTarget.AddMouseCursorKeyForDistrictHighlight(cursorTarget, district);
                }
            }
        }
    }

    /// <summary>
    /// Adds keys to any cursor target, in this order: the district type, then PlayerWorldDistrict
    /// when the district's empire index equals the active empire's. Otherwise it adds
    /// OtherPlayerWorldDistrict and the diplomatic state name. Without a game service, no key is
    /// added.
    /// </summary>
    public static void AddMouseCursorKeyForDistrictHighlight(CursorTarget cursorTarget, District district)
    {
        bool isPlayer = false;

        IGameService gameService = Services.GetService<IGameService>();
        if (gameService != null)
        {
            Diagnostics.Assert(gameService.Game != null);
            IPlayerControllerRepositoryService localPlayerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
            Diagnostics.Assert(localPlayerControllerRepositoryService != null);
            Diagnostics.Assert(localPlayerControllerRepositoryService.ActivePlayerController != null);
            Diagnostics.Assert(localPlayerControllerRepositoryService.ActivePlayerController.Empire != null);
            Cyrotor.Unity.Game.Empire empire = localPlayerControllerRepositoryService.ActivePlayerController.Empire;
            if (empire.Index == district.Empire.Index)
            {
                isPlayer = true;
            }

            // The type key is the enum member's name produced by string.Format; a Camp district
            // adds "Camp". It is added for own and foreign districts alike.
            cursorTarget.AddMouseKey((StaticString)string.Format("{0}", district.Type));

            if (isPlayer)
            {
                cursorTarget.AddMouseKey(PlayerWorldDistrictMouseKey);
            }
            else
            {
                cursorTarget.AddMouseKey(OtherPlayerWorldDistrictMouseKey);
                DepartmentOfForeignAffairs departmentOfForeignAffairs = empire.GetAgency<DepartmentOfForeignAffairs>();
                if (departmentOfForeignAffairs != null)
                {
                    DiplomaticRelation relation = departmentOfForeignAffairs.GetDiplomaticRelation(district.Empire);
                    if (relation != null)
                    {
                        cursorTarget.AddMouseKey(relation.State.Name);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Own districts are always accepted. A foreign district is accepted only when the active
    /// empire's DepartmentOfIntelligence reports a spy on the city's garrison in the Infiltrated
    /// state. Without a game service, the selection is accepted.
    /// </summary>
    public override bool ValidateSelection()
    {
        Diagnostics.Assert(this.WorldDistrict != null);
        Diagnostics.Assert(this.WorldDistrict.District != null);
        Diagnostics.Assert(this.WorldDistrict.District.Empire != null);

        IGameService gameService = Services.GetService<IGameService>();
        if (gameService != null)
        {
            Diagnostics.Assert(gameService.Game != null);
            IPlayerControllerRepositoryService playerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
            Diagnostics.Assert(playerControllerRepositoryService != null);
            Diagnostics.Assert(playerControllerRepositoryService.ActivePlayerController != null);
            Diagnostics.Assert(playerControllerRepositoryService.ActivePlayerController.Empire != null);

            //infiltrated district ?
            if (playerControllerRepositoryService.ActivePlayerController.Empire.Index != this.WorldDistrict.District.Empire.Index)
            {
                // No intelligence department, no spy, or a spy in any other infiltration state all
                // reject the selection.
                DepartmentOfIntelligence doi = playerControllerRepositoryService.ActivePlayerController.Empire.GetAgency<DepartmentOfIntelligence>();
                Unit spy = null;
                InfiltrationProcessus.InfiltrationState infiltrationState = InfiltrationProcessus.InfiltrationState.None;
                if (doi != null && doi.TryGetSpyOnGarrison(this.WorldDistrict.District.City, out spy, out infiltrationState) && infiltrationState == InfiltrationProcessus.InfiltrationState.Infiltrated)
                {
                    return true;
                }

                return false;
            }
        }

        return true;
    }

    protected override void OnHighlightChanged(bool previouslyHighlighted, bool highlighted)
    {
        // Unlike armies and kaiju, keys are added here even while the district is selected.
        if (highlighted)
        {
            DistrictWorldCursorTarget.AddMouseCursorKeyForDistrictHighlight(this, this.WorldDistrict.District);
        }
        else
        {
            this.RemoveMouseKeyAdded();
        }

        base.OnHighlightChanged(previouslyHighlighted, highlighted);
    }

    protected override void OnSelectionChanged(bool previouslySelected, bool selected)
    {
        base.OnSelectionChanged(previouslySelected, selected);

        if (selected)
        {
            ICursorService cursorService = Services.GetService<ICursorService>();
            if (cursorService != null)
            {
                // The district cursor receives the owning city as well as the world district.
                cursorService.ChangeCursor(typeof(DistrictWorldCursor), this, this.WorldDistrict, this.WorldDistrict.District.City);
            }
        }
    }
    #endregion
}
