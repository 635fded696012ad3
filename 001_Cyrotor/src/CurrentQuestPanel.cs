/*
 * Shows the active quest of the player's empire in a frame: its type icon, its title, the first
 * step in progress and a button that focuses the camera on the quest giver. RefreshContent hides
 * the frame when there is no journal, no active quest, no definition or no steps. It reruns on
 * show, when the journal's active quest changes, when an EventQuestUpdated for that quest arrives
 * while the panel is visible, and on diplomatic state changes if the quest is global. Bind
 * subscribes to the journal and the foreign affairs agency; OnLoadGame binds to the player's
 * empire and listens to the event service.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.View;
using System;
using System.Collections;
using UnityEngine;

public class CurrentQuestPanel : GuiPlayerControllerPanel
{
	public AgeTransform Frame;

	public AgePrimitiveLabel QuestTitle;

	public AgePrimitiveImage QuestTypeIcon;

	public QuestStepItem QuestStepItem;

	public AgeControlButton ShowGiverLocationButton;

	public AgePrimitiveImage ShowGiverLocationIcon;

	private DepartmentOfForeignAffairs departmentOfForeignAffairs;

	/// <summary>
	/// Journal of the bound empire, set in Bind from its DepartmentOfInternalAffairs and cleared in
	/// Unbind.
	/// </summary>
	public QuestJournal QuestJournal
	{
		get;
		private set;
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (this.QuestJournal == null || this.QuestJournal.ActiveQuest == null)
		{
			this.Toggle(false);
			return;
		}
		// An active quest whose definition is gone is logged as an error and the frame hidden.
		if (this.QuestJournal.ActiveQuest.QuestDefinition == null)
		{
			Diagnostics.LogError("Active quest can no longer be found");
			this.Toggle(false);
			return;
		}
		if (this.QuestJournal.ActiveQuest.QuestDefinition.Steps == null || this.QuestJournal.ActiveQuest.QuestDefinition.Steps.Length == 0)
		{
			Diagnostics.LogError("No step found in the quest {0}", new object[]
			{
				this.QuestJournal.ActiveQuest.QuestDefinition.Name
			});
			this.Toggle(false);
			return;
		}
		this.Toggle(true);
		// The step item is unbound first; if no step is in progress below, it stays unbound.
		this.QuestStepItem.Unbind();
		QuestItem.DisplayQuestType(base.GuiService.GuiPanelHelper, this.QuestJournal.ActiveQuest, this.Empire, true, null, this.QuestTypeIcon);
		GuiElement guiElement;
		// The title comes from the quest's GuiElement; without one, the raw definition name is
		// shown and a warning logged.
		if (base.GuiService.GuiPanelHelper.TryGetGuiElement(this.QuestJournal.ActiveQuest.QuestDefinition.Name, out guiElement))
		{
			this.QuestTitle.Text = guiElement.Title;
		}
		else
		{
			Diagnostics.LogWarning("Could not find GuiElement for quest: {0}", new object[]
			{
				this.QuestJournal.ActiveQuest.QuestDefinition.Name
			});
			this.QuestTitle.Text = this.QuestJournal.ActiveQuest.QuestDefinition.Name;
		}
		// Only the first step in progress is shown; StepStates and Steps share indices, e.g.
		// states [Completed, InProgress, InProgress] bind step 1.
		for (int i = 0; i < this.QuestJournal.ActiveQuest.StepStates.Length; i++)
		{
			if (this.QuestJournal.ActiveQuest.StepStates[i] == QuestState.InProgress)
			{
				QuestStep questStep = this.QuestJournal.ActiveQuest.QuestDefinition.Steps[i];
				this.QuestStepItem.Bind(this.QuestJournal.ActiveQuest, questStep, i, this.Empire, base.gameObject);
				this.QuestStepItem.RefreshContent();
				break;
			}
		}
		// The locate button is visible only when the giver has a valid world position.
		this.ShowGiverLocationButton.AgeTransform.Visible = (this.QuestJournal.ActiveQuest.GetQuestGiverPosition() != WorldPosition.Invalid);
		// Naval quests use a different icon on the same button.
		if (this.QuestJournal.ActiveQuest.Category == "NavalQuest")
		{
			this.ShowGiverLocationIcon.Image = AgeManager.Instance.FindDynamicTexture("Gui/DynamicBitmaps/Icons/buttonShowNavalQuestGiver", false);
		}
		else
		{
			this.ShowGiverLocationIcon.Image = AgeManager.Instance.FindDynamicTexture("Gui/DynamicBitmaps/Icons/buttonShowQuestGiver", false);
		}
	}

	public override void Bind(Empire empire)
	{
		// Binding the same empire again skips the subscriptions, so handlers are not attached
		// twice, but the panel is still refreshed.
		if (base.Empire != empire)
		{
			base.Bind(empire);
			DepartmentOfInternalAffairs agency = base.Empire.GetAgency<DepartmentOfInternalAffairs>();
			if (agency != null)
			{
				this.QuestJournal = agency.QuestJournal;
			}
			if (this.QuestJournal != null)
			{
				this.QuestJournal.ActiveQuestChange += new EventHandler<QuestJournalChangeEventArgs>(this.QuestJournal_ActiveQuestChange);
			}
			else
			{
				// Without a journal the panel stays bound, and RefreshContent hides the frame.
				Diagnostics.LogError("Failed to retrieve the quest journal for empire #{0}.", new object[]
				{
					base.Empire.Index
				});
			}
			this.departmentOfForeignAffairs = base.Empire.GetAgency<DepartmentOfForeignAffairs>();
			if (this.departmentOfForeignAffairs != null)
			{
				this.departmentOfForeignAffairs.DiplomaticRelationStateChange += new EventHandler<DiplomaticRelationStateChangeEventArgs>(this.DepartmentOfForeignAffairs_DiplomaticRelationStateChange);
			}
		}
		this.RefreshContent();
	}

	public override void Unbind()
	{
		if (this.QuestJournal != null)
		{
			this.QuestJournal.ActiveQuestChange -= new EventHandler<QuestJournalChangeEventArgs>(this.QuestJournal_ActiveQuestChange);
			this.QuestJournal = null;
		}
		if (this.departmentOfForeignAffairs != null)
		{
			this.departmentOfForeignAffairs.DiplomaticRelationStateChange -= new EventHandler<DiplomaticRelationStateChangeEventArgs>(this.DepartmentOfForeignAffairs_DiplomaticRelationStateChange);
		}
		base.Unbind();
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		this.Bind(base.PlayerController.Empire as Empire);
		// If the event service is missing, no handler is attached; OnUnloadGame checks for the
		// service the same way before detaching.
		IEventService eventService = Services.GetService<IEventService>();
		if (eventService != null)
		{
			eventService.EventRaise += new EventHandler<EventRaiseEventArgs>(this.EventService_EventRaise);
		}
		yield break;
	}

	protected override void OnUnloadGame(IGame game)
	{
		IEventService service = Services.GetService<IEventService>();
		if (service != null)
		{
			service.EventRaise -= new EventHandler<EventRaiseEventArgs>(this.EventService_EventRaise);
		}
		base.OnUnloadGame(game);
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		this.RefreshContent();
		yield break;
	}

	private void EventService_EventRaise(object sender, EventRaiseEventArgs e)
	{
		// Events are ignored while hidden; OnShow refreshes anyway when the panel appears.
		if (!base.AgeTransform.Visible)
		{
			return;
		}
		if (this.QuestJournal == null)
		{
			return;
		}
		EventQuestUpdated eventQuestUpdated = e.RaisedEvent as EventQuestUpdated;
		// Only updates of the active quest, compared by GUID, cause a refresh.
		if (eventQuestUpdated != null && this.QuestJournal.ActiveQuest != null && this.QuestJournal.ActiveQuest.GUID == eventQuestUpdated.Quest.GUID)
		{
			this.RefreshContent();
		}
	}

	private void OnCloseQuest(GameObject obj)
	{
		// This only clears the journal's active quest; the panel itself is not refreshed here.
		this.QuestJournal.ActiveQuest = null;
	}

	private void OnSelectQuest(GameObject obj)
	{
		GameQuestScreen guiPanel = base.GuiService.GetGuiPanel<GameQuestScreen>();
		// Opens the quest screen on the active quest, or refreshes it if it is already shown.
		guiPanel.CurrentQuest = this.QuestJournal.ActiveQuest;
		guiPanel.ShowOrRefresh(new object[0]);
	}

	private void OnShowLocation()
	{
		GameQuestScreen guiPanel = base.GuiService.GetGuiPanel<GameQuestScreen>();
		if (guiPanel.IsVisible)
		{
			// The quest screen is asked only while visible; SendMessage calls its OnShowLocation
			// by name.
			guiPanel.gameObject.SendMessage("OnShowLocation");
		}
	}

	private void OnLocateQuestGiverCB(GameObject obj)
	{
		// Nothing happens without an active quest or with an invalid giver GUID, and the camera
		// moves only for a valid position.
		if (this.QuestJournal.ActiveQuest == null || !this.QuestJournal.ActiveQuest.QuestGiverGUID.IsValid)
		{
			return;
		}
		WorldPosition questGiverPosition = this.QuestJournal.ActiveQuest.GetQuestGiverPosition();
		if (questGiverPosition != WorldPosition.Invalid)
		{
			IViewService service = Services.GetService<IViewService>();
			Diagnostics.Assert(service != null);
			IWorldViewCameraController worldViewCameraController = service.CurrentView.CameraController as IWorldViewCameraController;
			Diagnostics.Assert(worldViewCameraController != null);
			worldViewCameraController.FocusCameraAt(questGiverPosition, false, true);
			// After the camera moves, a visible quest screen is also told to show the location.
			GameQuestScreen guiPanel = base.GuiService.GetGuiPanel<GameQuestScreen>();
			if (guiPanel.IsVisible)
			{
				guiPanel.gameObject.SendMessage("OnShowLocation");
			}
		}
	}

	private void QuestJournal_ActiveQuestChange(object sender, QuestJournalChangeEventArgs e)
	{
		this.RefreshContent();
	}

	private void DepartmentOfForeignAffairs_DiplomaticRelationStateChange(object sender, DiplomaticRelationStateChangeEventArgs e)
	{
		// Relation changes cause a refresh only for global quests.
		if (this.QuestJournal != null && this.QuestJournal.ActiveQuest != null && this.QuestJournal.ActiveQuest.QuestDefinition.IsGlobal)
		{
			this.RefreshContent();
		}
	}

	private void Toggle(bool toggle)
	{
		// RefreshContent hides the frame through this for every case where there is nothing to
		// show.
		this.Frame.Visible = toggle;
	}
}
