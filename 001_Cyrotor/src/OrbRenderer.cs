/*
 * Keeps change counters for orbs on the map, one per world patch plus an overall one, that readers
 * can compare with earlier values to see what changed. It also publishes, through a global shader
 * float, whether the active empire can see orbs. BindServices decides OrbAvailable from a shared
 * content check, and only when that is true does Load wait for the game and its orb service,
 * subscribe to orb and active player events, and size the per-patch array from the world
 * controller. Orb events raise the counters, and Unload and OnDestroy reset the shader value to 0.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

public class OrbRenderer : WorldViewTechniqueAncillary, IService, IOrbRendererService
{
    #region Private Fields

    private bool loaded = false;
    private WorldController worldController = null;
    private IOrbService orbService = null;
    private int overallModificationDate = 0;
    /// <summary>
    /// This value is added to every patch's result in PerPatchModificationDate, so one increment
    /// marks all patches as changed.
    /// </summary>
    private int forceRefreshAllModificationDate;
    /// <summary>
    /// Stored row-major, with patchRowCount times patchColumnCount entries. Load allocates it only
    /// when orbs are available.
    /// </summary>
    private int[] perPatchModificationDate = null;
    private int patchRowCount;
    private int patchColumnCount;
    private int hexaRowPerPatch;
    private int hexaColumnPerPatch;
    private bool orbAvailable = false;

    #endregion

    #region Constructor

    public OrbRenderer()
    {
    }

    #endregion

    #region IOrbRendererService Members

    public int OverallModificationDate
    {
        get
        {
            return this.overallModificationDate;
        }
    }

    public bool OrbAvailable
    {
        get
        {
            return this.orbAvailable;
        }
    }

    /// <summary>
    /// The index is row times column count plus column; for example, row 2 and column 3 with 8
    /// columns reads entry 19. This needs the array that Load allocates only when OrbAvailable is
    /// true.
    /// </summary>
    public int PerPatchModificationDate(int patchRowIndex, int patchColumnIndex)
    {
        Diagnostics.Assert(patchRowIndex >= 0);
        Diagnostics.Assert(patchColumnIndex >= 0);
        Diagnostics.Assert(patchRowIndex < this.patchRowCount);
        Diagnostics.Assert(patchColumnIndex < this.patchColumnCount);

        return this.perPatchModificationDate[patchRowIndex * this.patchColumnCount + patchColumnIndex] + this.forceRefreshAllModificationDate;
    }

    #endregion

    #region IService Members

    public override IEnumerator BindServices(IServiceContainer serviceContainer)
    {
        yield return base.BindServices(serviceContainer);

        if (WorldViewTechnique == null)
        {
            throw new System.InvalidOperationException("Invalid null technique.");
        }

        this.worldController = this.WorldViewTechnique.WorldController;
        IDownloadableContentService downloadableContentService = Services.GetService<IDownloadableContentService>();
        // With no content service, orbs count as unavailable and Load skips all setup.
        this.orbAvailable = ((downloadableContentService != null) && downloadableContentService.IsShared(DownloadableContent13.ReadOnlyName));
        serviceContainer.AddService<IOrbRendererService>(this);
    }

    public override IEnumerator Load()
    {
        yield return base.Load();
        if (this.orbAvailable)
        {
            IGameService gameService;
            // Polls once per frame until a game exists, then again until the game exposes an orb
            // service, so Load can stay pending across frames.
            while (true)
            {
                gameService = Services.GetService<IGameService>();
                if ((gameService != null) && (gameService.Game != null))
                {
                    break;
                }
                yield return new UnityEngine.WaitForEndOfFrame();
            }
            while (true)
            {
                this.orbService = gameService.Game.Services.GetService<IOrbService>();
                if (this.orbService != null)
                {
                    this.orbService.OrbChange += new EventHandler<OrbChangeEventArgs>(this.OrbService_OrbChange);
                    this.orbService.OrbsCollected += new EventHandler<OrbsCollectedEventArgs>(this.OrbService_OrbsCollected);
                    break;
                }
                yield return new UnityEngine.WaitForEndOfFrame();
            }

            this.patchRowCount = this.worldController.PatchRowCount;
            this.patchColumnCount = this.worldController.PatchColumnCount;
            this.hexaRowPerPatch = this.worldController.HexaRowPerPatch;
            this.hexaColumnPerPatch = this.worldController.HexaColumnPerPatch;
            // The array is sized after the dimensions are read, with one entry per patch.
            this.perPatchModificationDate = new int[this.patchRowCount * this.patchColumnCount];
            IPlayerControllerRepositoryService playerControllerRepository = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
            playerControllerRepository.ActivePlayerControllerChange += new EventHandler<ActivePlayerControllerChangeEventArgs>(this.PlayerControllerRepository_ActivePlayerControllerChange);
            // Sets the shader value straight away for a player who is already active; later
            // changes arrive through the event.
            if (playerControllerRepository.ActivePlayerController != null)
            {
                this.ExportOrbHunterTraitToGlobalShader(playerControllerRepository.ActivePlayerController.Empire as Empire);
            }
            this.loaded = true;
        }
    }

    public override void Unload()
    {
        this.loaded = false;
        if (this.orbService != null)
        {
            // New delegate instances still unsubscribe the handlers, because delegates compare
            // equal by target and method.
            this.orbService.OrbChange -= new EventHandler<OrbChangeEventArgs>(this.OrbService_OrbChange);
            this.orbService.OrbsCollected -= new EventHandler<OrbsCollectedEventArgs>(this.OrbService_OrbsCollected);
            this.orbService = null;
        }
        IGameService gameService = Services.GetService<IGameService>();
        IPlayerControllerRepositoryService playerControllerRepository = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
        playerControllerRepository.ActivePlayerControllerChange -= new EventHandler<ActivePlayerControllerChangeEventArgs>(this.PlayerControllerRepository_ActivePlayerControllerChange);
        // Resetting to 0 keeps the global shader value from carrying over after this renderer
        // unloads.
        this.ExportOrbHunterTraitToGlobalShader(0f);
        base.Unload();
    }

    #endregion

    #region MonoBehaviour Members

    protected virtual void OnDestroy()
    {
        this.ExportOrbHunterTraitToGlobalShader(0f);
    }

    #endregion

    #region Private Methods

    private void InvalidatePatchFromWorldPosition(WorldPosition worldPosition)
    {
        // Hex coordinates map to patches by integer division; for example, row 37 with 16 rows per
        // patch is patch row 2.
        int patchRowIndex = worldPosition.Row / this.hexaRowPerPatch;
        int patchColumnIndex = worldPosition.Column / this.hexaColumnPerPatch;
        int index = patchRowIndex * this.patchColumnCount + patchColumnIndex;
        this.perPatchModificationDate[index]++;
    }

    // Notifications
    private void OrbService_OrbChange(object sender, OrbChangeEventArgs e)
    {
        // More than 10 positions raise the shared counter once instead of raising each patch,
        // while exactly 10 still go patch by patch. The overall counter rises by one in both
        // cases.
        if (e.WorldPositions.Length > 10)
        {
            this.forceRefreshAllModificationDate++;
        }
        else
        {
            for (int i = 0; i < e.WorldPositions.Length; i++)
            {
                this.InvalidatePatchFromWorldPosition(e.WorldPositions[i]);
            }
        }
        this.overallModificationDate++;
    }

    private void ExportOrbHunterTraitToGlobalShader(global::Empire empire)
    {
        bool canSeeOrbs = false;
        if (empire != null)
        {
            DepartmentOfForeignAffairs agency = empire.GetAgency<DepartmentOfForeignAffairs>();
            canSeeOrbs = agency.CanSeeOrbWithOrbHunterTrait;
        }
        // Writes 1 when the empire's foreign affairs agency reports that it can see orbs, and 0
        // otherwise. A null empire gives 0.
        this.ExportOrbHunterTraitToGlobalShader((!canSeeOrbs) ? 0f : 1f);
    }

    private void ExportOrbHunterTraitToGlobalShader(float value)
    {
        Shader.SetGlobalFloat("_OrbHunterTrait", value);
    }

    // Notifications
    private void PlayerControllerRepository_ActivePlayerControllerChange(object sender, ActivePlayerControllerChangeEventArgs e)
    {
        this.ExportOrbHunterTraitToGlobalShader(e.ActivePlayerController.Empire as Empire);
    }

    private void OrbService_OrbsCollected(object sender, OrbsCollectedEventArgs e)
    {
        // A collected orb changes only the patch that holds its position.
        this.InvalidatePatchFromWorldPosition(e.WorldPosition);
        this.overallModificationDate++;
    }

    #endregion
}
