/*
 * Base panel for medal notifications. OnShow sets the header and then calls LoadQuest; subclasses
 * override LoadQuest to set MedalQuest and then call this version, which resolves the event's
 * empire and its foreign affairs department. If MedalQuest is still null, nothing more is loaded.
 * Otherwise it loads the image, then the summary, then the step, in that order. LoadMedalImage
 * must run first because it sets questGuiElement, which the summaries read. OnHide clears the
 * cached quest, empire, department and game.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using System.Collections;
using System.Text;
using UnityEngine;

public class NotificationPanelMedal : NotificationPanelBase
{
	#region Prefab variables
	public QuestSummary		MedalDescription;
	public QuestStepItem	MedalStepItem;
	#endregion

	#region Local variables
	protected Game game;
	protected Empire empire;
	protected DepartmentOfForeignAffairs departmentOfForeignAffairs;
	protected QuestGuiElement questGuiElement;
	protected StringBuilder temp;
	#endregion
		
	protected Quest MedalQuest { get; set; }

	#region Utility methods
	protected void LoadMedalImage()
	{
		Cyrotor.Unity.Gui.GuiElement guiElement;
		if (this.GuiService.GuiPanelHelper.TryGetGuiElement(this.MedalQuest.QuestDefinition.Name, out guiElement))
		{
			Texture2D texture;
			if (this.GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.MoodVictory, out texture))
			{
				ImmersiveImage.Image = texture;
			}
		}
		else
		{
			global::Cyrotor.Diagnostics.LogWarning("Could not find GuiElement for quest: {0}", new object[] { this.MedalQuest.QuestDefinition.Name });
			ImmersiveImage.Image = null;
		}
		// This field stays null when no element exists or the element is not a QuestGuiElement;
		// the summary overrides check for that case.
		this.questGuiElement = guiElement as QuestGuiElement;
	}

	protected virtual void LoadQuest()
	{
		Cyrotor.Unity.Event.GameEvent gameEvent = this.guiNotification.RaisedEvent as Cyrotor.Unity.Event.GameEvent;

		// The empire comes from the raised game event, and the foreign affairs lookup below
		// depends on it.
		this.empire = (gameEvent.Empire as Empire);

		if (this.empire == null)
		{
			Cyrotor.Diagnostics.LogError("Missing Empire");
			this.Hide(true);
			return;
		}

		this.departmentOfForeignAffairs = this.empire.GetAgency<DepartmentOfForeignAffairs>();
		
		return;
	}
	 
	/// <summary>
	/// Does nothing here; subclasses override it to fill MedalStepItem.
	/// </summary>
	protected virtual void LoadStep()
	{
		return;
	}

	/// <summary>
	/// Does nothing here; subclasses override it to fill MedalDescription.
	/// </summary>
	protected virtual void LoadSummary()
	{
		return;
	}

	#endregion 

	#region Overrides
	protected override IEnumerator OnHide(bool instant)
	{
		// Clearing game makes the failed-medal summary look the game up again on its next showing.
		this.game = null;
		this.MedalQuest = null;
		this.empire = null;
		this.departmentOfForeignAffairs = null;
		yield return base.OnHide(instant);
		yield break;
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);

		if (guiNotification != null && notificationItem != null)
		{
			this.SetHeader();
			this.LoadQuest();
			// Subclasses leave MedalQuest null when validation fails, and this stops the image,
			// summary and step from loading.
			if (this.MedalQuest == null)
			{
				yield break;
			}
			this.LoadMedalImage();
			this.LoadSummary();
			this.LoadStep();
		}

		yield break;
	}
	#endregion
}
