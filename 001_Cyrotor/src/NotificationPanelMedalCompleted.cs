/*
 * Medal panel for completed medals. LoadQuest checks the notification type, its
 * EventMedalCompleted and its quest, and logs and hides the panel if any is missing, before
 * running the base lookup. LoadStep shows the quest definition's last step for the active player's
 * empire, and LoadSummary shows the quest's outcome text from its GUI element. The auto-popup
 * toggle is bound to the completed-medal setting.
 */
using Cyrotor;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using UnityEngine;

public class NotificationPanelMedalCompleted : NotificationPanelMedal
{
	#region Local variables
	private GuiNotificationMedalCompleted guiNotificationMedalCompleted;
	#endregion

	#region Overrides
	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationMedalCompleted;
	}

	protected override void LoadQuest()
	{
		this.guiNotificationMedalCompleted = (this.guiNotification as GuiNotificationMedalCompleted);
		if (this.guiNotificationMedalCompleted == null)
		{
			Cyrotor.Diagnostics.LogError("Missing GuiNotificationMedalCompleted");
			this.Hide(true);
			return;
		}
		EventMedalCompleted eventMedalCompleted = (this.guiNotificationMedalCompleted.RaisedEvent as EventMedalCompleted);
		if (eventMedalCompleted == null)
		{
			Cyrotor.Diagnostics.LogError("Improper event EventMedalCompleted");
			this.Hide(true);
			return;
		}
        // MedalQuest must be set before base.LoadQuest runs, because OnShow checks it afterwards
        // to decide whether to load the rest.
        this.MedalQuest = eventMedalCompleted.Quest;
		if (this.MedalQuest == null)
		{
			Cyrotor.Diagnostics.LogError("Missing Quest");
			this.Hide(true);
			return;
		}
		base.LoadQuest();
	}

	protected override void LoadStep()
	{
		// The last step is shown: a definition with 3 steps gives rank 2. An empty step array
		// would give -1.
		int stepRank = this.MedalQuest.QuestDefinition.Steps.Length - 1;
		QuestStep step = this.MedalQuest.QuestDefinition.Steps[stepRank];

		IGameService gameService = Services.GetService<IGameService>();
		IPlayerControllerRepositoryService playerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
		// The active local player's empire, not the event's empire, is passed to the step item.
		Empire playerEmpire = (playerControllerRepositoryService.ActivePlayerController.Empire as Empire);

        this.MedalStepItem.Show(MedalQuest, step, stepRank, playerEmpire);
	}

	protected override void LoadSummary()
	{
		// Outcome is read only when the quest has a QuestGuiElement.
		if (this.questGuiElement == null)
		{
			Cyrotor.Diagnostics.LogError("Missing QuestGuiElement");
			return;
		}
		this.MedalDescription.Show(this.MedalQuest, "%QuestOutcomeTitle", this.questGuiElement.Outcome);
	}
	#endregion

	#region Event handlers 
	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		// Writes the toggle to the completed-medal setting, then calls the base
		// DefineAutoPopupStatus so this class's override does not read it back.
		this.guiNotificationSettingsService.AutoPopupNotificationMedalCompleted = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}
	#endregion
}
