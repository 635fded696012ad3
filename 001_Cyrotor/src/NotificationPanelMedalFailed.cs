/*
 * Medal panel for failed medals. LoadQuest checks the notification, its EventMedalFailed and its
 * quest as the completed variant does. LoadStep shows the step that failed. LoadSummary builds a
 * failure text from the medal title and, for failed global quests that the first finisher wins,
 * from the winner's name. The winner's name is replaced by an unknown-empire text when the player
 * has no known relation with that empire.
 */
using Cyrotor;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using UnityEngine;

public class NotificationPanelMedalFailed : NotificationPanelMedal
{
	#region Local variables
	private GuiNotificationMedalFailed guiNotificationMedalFailed;
	#endregion

	#region Overrides
	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationMedalFailed;
	}

	protected override void LoadQuest()
	{
		this.guiNotificationMedalFailed = (this.guiNotification as GuiNotificationMedalFailed);
		if (this.guiNotificationMedalFailed == null)
		{
			Cyrotor.Diagnostics.LogError("Missing GuiNotificationMedalFailed");
			this.Hide(true);
			return;
		}
		EventMedalFailed eventMedalFailed = (this.guiNotificationMedalFailed.RaisedEvent as EventMedalFailed);
		if (eventMedalFailed == null)
		{
			Cyrotor.Diagnostics.LogError("Improper event EventMedalFailed");
			this.Hide(true);
			return;
		}
		this.MedalQuest = eventMedalFailed.Quest;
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
		// The failed rank comes from the event, and -1 means no step was in progress.
		int failedStepRank = (this.guiNotificationMedalFailed.RaisedEvent as EventMedalFailed).FailedStepRank;
		QuestStep step;
		// A rank outside the steps gives a null step: with 4 steps, ranks 0 to 3 resolve, and -1
		// or 4 give null. The rank itself is still passed to Show.
		if (failedStepRank >= 0 && failedStepRank < this.MedalQuest.QuestDefinition.Steps.Length)
		{
			step = this.MedalQuest.QuestDefinition.Steps[failedStepRank];
		}
		else
		{
			step = null;
		}
		Diagnostics.Assert(failedStepRank != -1, "There wasn't any step in progress when the quest failed");
		IGameService gameService = Services.GetService<IGameService>();
		IPlayerControllerRepositoryService playerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
		Empire playerEmpire = (playerControllerRepositoryService.ActivePlayerController.Empire as Empire);

        MedalStepItem.Show(this.MedalQuest, step, failedStepRank, playerEmpire);
	}

	protected override void LoadSummary()
	{
		string diplomacyStateDisplay = string.Empty;

		// The raw definition name is the title fallback when no QuestGuiElement was found.
		string medalTitle = (string)MedalQuest.QuestDefinition.Name;
		if (this.questGuiElement != null)
		{
			medalTitle = AgeLocalizer.Instance.LocalizeString(this.questGuiElement.Title);
		}

		// A winner is named only for global quests where the first finisher wins and this quest
		// has failed.
		if (this.MedalQuest.QuestDefinition.IsGlobal && this.MedalQuest.QuestDefinition.GlobalWinner == GlobalQuestWinner.First && this.MedalQuest.QuestState == QuestState.Failed)
		{ 
			QuestRegisterVariable questRegisterVariable = null;
			// The winner variable holds the index of the winning empire in the game's empire list.
			if (this.MedalQuest.QuestVariables.TryGetValue(QuestDefinition.WinnerVariableName, out questRegisterVariable) && questRegisterVariable != null)
			{
				// check if we know the empire that has been beaten
				if (this.game == null)
				{
					IGameService gameService = Services.GetService<IGameService>();
					global::Cyrotor.Diagnostics.Assert(gameService != null && gameService.Game != null && gameService.Game is Game);
					this.game = (gameService.Game as Game);
				}
				int winnerIndex = questRegisterVariable.Value;

				// If the player's relation with the winner is Unknown, the winner's name is hidden
				// behind the unknown-empire text.
				if (this.departmentOfForeignAffairs.GetDiplomaticRelation(this.game.Empires[winnerIndex]).State.Name == DiplomaticRelationState.Names.Unknown)
				{
					diplomacyStateDisplay = AgeLocalizer.Instance.LocalizeString("%UnknownEmpire");
				}
				else
				{
					GuiEmpire winnerEmpire = new GuiEmpire(this.game.Empires[winnerIndex]);
					diplomacyStateDisplay = winnerEmpire.GetColorizedLocalizedNameAndFaction(this.empire, false);
				}
			}
		}

		// The medal title is format argument 0 and the winner text is argument 1; the winner text
		// stays empty outside the global-quest case above.
		this.MedalDescription.Show(this.MedalQuest, "%QuestOutcomeTitle", string.Format(AgeLocalizer.Instance.LocalizeString("%NotificationMedalFailedDescription"), medalTitle, diplomacyStateDisplay));
	}
	#endregion

	#region Event handlers 
	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		this.guiNotificationSettingsService.AutoPopupNotificationMedalFailed = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}
	#endregion
}
