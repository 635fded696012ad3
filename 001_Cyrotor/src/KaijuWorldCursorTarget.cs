/*
 * Makes a world kaiju a cursor target. While it is highlighted and not selected, it carries mouse
 * keys: KaijuGarrison always, WildKaiju for a wild kaiju, and PlayerKaiju or OtherPlayerKaiju when
 * the kaiju has a major-empire owner. Selecting it removes those keys and switches the cursor to
 * KaijuWorldCursor with the kaiju model. If it is deselected while still highlighted, the keys are
 * added again.
 */
#region

using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.View;

#endregion

/// <summary>
///     Mono component facility attached on game object that represents a targetable kaiju in the world.
/// </summary>
public class KaijuWorldCursorTarget : EntityWorldCursorTarget<WorldKaiju>
{
    #region Static Fields

    /// <summary>
    /// Keys added by AddMouseKeys; the last two are mutually exclusive and depend on ownership.
    /// </summary>
    private static readonly StaticString KaijuGarrisonMouseCursorKey = "KaijuGarrison";
    private static readonly StaticString WildKaijuMouseCursorKey = "WildKaiju";
    private static readonly StaticString OtherPlayerKaiju = "OtherPlayerKaiju";
    private static readonly StaticString PlayerKaiju = "PlayerKaiju";

    #endregion

    #region Public Properties

    public WorldKaiju WorldKaiju
    {
        get { return this.WorldEntity; }
    }
    #endregion

    #region Methods

    protected override void OnHighlightChanged(bool previouslyHighlighted, bool highlighted)
    {
        if (highlighted)
        {
            // While selected, the kaiju cursor is active, so no highlight keys are added.
            if (!this.Selected)
            {
                this.AddMouseKeys();
            }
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
            // Highlight keys are dropped before the cursor switches.
            this.RemoveMouseKeyAdded();

            IGameService gameService = Services.GetService<IGameService>();
            Diagnostics.Assert(gameService != null);

            ICursorService cursorService = Services.GetService<ICursorService>();
            IPlayerControllerRepositoryService playerControllerRepositoryService = null;

            // The repository service is fetched only when a cursor service exists, and the cursor
            // changes only when both are present.
            if (cursorService != null)
            {
                playerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
            }

            if (playerControllerRepositoryService != null)
            {
                Diagnostics.Assert(playerControllerRepositoryService.ActivePlayerController != null);
                Diagnostics.Assert(playerControllerRepositoryService.ActivePlayerController.Empire != null);

                if (cursorService != null)
                {
                    // The cursor receives the Kaiju model, not the WorldKaiju component.
                    cursorService.ChangeCursor(typeof(KaijuWorldCursor), this, this.WorldKaiju.Kaiju);
                }
            }
        }
        else if (this.Highlighted)
        {
            // Restores the keys that were skipped while the kaiju was selected.
            this.AddMouseKeys();
        }
    }

    private void AddMouseKeys()
    {
        // KaijuGarrison is added on every highlight, before any ownership check.
        this.AddMouseKey(KaijuWorldCursorTarget.KaijuGarrisonMouseCursorKey);

        if (this.WorldKaiju.Kaiju.IsWild())
        {
            this.AddMouseKey(KaijuWorldCursorTarget.WildKaijuMouseCursorKey);
        }

        IPlayerControllerRepositoryService playerControllerRepositoryService = null;
        IGameService gameService = Services.GetService<IGameService>();
        if (playerControllerRepositoryService == null && gameService != null)
        {
            playerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
        }

        if (playerControllerRepositoryService != null)
        {
            Diagnostics.Assert(playerControllerRepositoryService.ActivePlayerController != null);
            Diagnostics.Assert(playerControllerRepositoryService.ActivePlayerController.Empire != null);

            // A kaiju without a major empire gets neither ownership key.
            if (this.WorldKaiju.Kaiju.MajorEmpire != null)
            {
                // The object casts force a reference comparison, bypassing any == overload on the
                // empire types; other targets compare empire indices instead.
                if ((object)this.WorldKaiju.Kaiju.MajorEmpire != (object)playerControllerRepositoryService.ActivePlayerController.Empire)
                {
                    this.AddMouseKey(KaijuWorldCursorTarget.OtherPlayerKaiju);
                }
                else
                {
                    this.AddMouseKey(KaijuWorldCursorTarget.PlayerKaiju);
                }
            }
        }
    }
    #endregion
}
