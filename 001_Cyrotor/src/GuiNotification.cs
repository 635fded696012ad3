/*
 * Base for the game's notifications. It gives subclasses the current game and the active player's
 * empire through the service locator, and gates event loading on the tutorial. Subclasses call
 * base.LoadEvent after their own checks, so the tutorial gate applies to them as well.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using System;

public class GuiNotification : Cyrotor.Unity.Gui.GuiNotification
{
    public GuiNotification()
    {
    }

    public Empire PlayerEmpire
    {
        get
        {
            IPlayerControllerRepositoryService playerControllerRepositoryService = ((Cyrotor.Unity.Framework.IServiceProvider)this.Game.Services).GetService<IPlayerControllerRepositoryService>();
            Diagnostics.Assert(playerControllerRepositoryService != null);
            return playerControllerRepositoryService.ActivePlayerController.Empire as Empire;
        }
    }

    public Game Game
    {
        get
        {
            IGameService gameService = Services.GetService<IGameService>();
            Diagnostics.Assert(gameService != null);
            return gameService.Game as Game;
        }
    }

    public override bool LoadEvent(global::Cyrotor.Unity.Event.Event notification)
    {
        if (TutorialManager.IsActivated)
        {
            ITutorialService tutorialService = TutorialManager.GetService();
            // The tutorial keeps one flag per notification type name, defaulting to true. A stored
            // false refuses every notification of that type while the tutorial is active.
            if (tutorialService != null && !tutorialService.GetValue<bool>(base.GetType().ToString(), true))
            {
                return false;
            }
        }

        return base.LoadEvent(notification);
    }

    /// <summary>
    /// Replaces four fixed color tokens in the title with their counterparts and leaves all other
    /// text unchanged.
    /// </summary>
    protected internal string AdaptColorsToTitleBackground(string title)
    {
        title = title.Replace("#2B6515#", "#123A02#");
        title = title.Replace("#235EA0#", "#013B7C#");
        title = title.Replace("#5E3981#", "#441174#");
        title = title.Replace("#C02C2C#", "#DC3737#");

        return title;
    }
}
