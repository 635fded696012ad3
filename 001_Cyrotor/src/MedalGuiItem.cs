/*
 * Draws one medal as a segment of a ring: a backdrop arc, a category icon, the quest image, a
 * completion gauge and the winning empire's logo. Bind stores the quest and empire, subscribes to
 * that empire's quest journal, sets every arc from currentAngle plus MedalAngleSpread, and loads
 * icons, then calls RefreshContent. RefreshContent shows a progress gauge if the quest is in
 * progress for the bound empire, or an owner logo if some empire has completed it. Journal changes
 * for the same quest name trigger a refresh, and OnDestroy removes the subscription.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;


public class MedalGuiItem : MonoBehaviour
{
	public AgeTransform AgeTransform;
	public AgePrimitiveSector TooltipDummy;
	public AgePrimitiveSector Backdrop;
	public AgePrimitiveImage MedalCategoryImage;
	public AgePrimitiveSector MedalImage;
	public AgePrimitiveImage OwnerImage;
	public AgePrimitiveSector CompletionGauge;
	public AgeTooltip Tooltip;
	/// <summary>
	/// Width in degrees of the medal's arc. Every angle in this class is an offset added to
	/// startAngle.
	/// </summary>
	public float MedalAngleSpread;
	public float MedalAngleJitter;
	/// <summary>
	/// Together with MedalGaugeEndAngle, this trims the gauge inside the arc. At full progress the
	/// gauge runs from startAngle + MedalGaugeStartAngle to startAngle + MedalAngleSpread -
	/// MedalGaugeEndAngle.
	/// </summary>
	public float MedalGaugeStartAngle;
	public float MedalGaugeEndAngle;
	public float MedalCategoryAngle;
	public float MedalOwnerAngle;

	private IGameService gameService;
	private IGuiPanelHelper guiPanelHelper;
	private QuestJournal questJournal;
	private Quest quest;
	private Empire empire;
	/// <summary>
	/// Once an owner is found, RefreshContent stops searching the empires' journals.
	/// </summary>
	private Empire medalWinner;
	private float startAngle;
	private bool medalInProgress;
	private bool unlocked;

	public void Bind(Quest quest, Empire empire, StaticString eraString, IGameService gameService, IQuestManagementService questManagementService, float currentAngle, bool unlocked)
	{
		this.quest = quest;
		this.empire = empire;
		this.gameService = gameService;
		startAngle = currentAngle;
		medalWinner = null;
		medalInProgress = false;
		this.unlocked = unlocked;
		DepartmentOfInternalAffairs agency = this.empire.GetAgency<DepartmentOfInternalAffairs>();
		Diagnostics.Assert(agency != null);
		// The handler is detached from any previous journal, so binding the item again does not
		// leave a second subscription behind.
		if (questJournal != null)
		{
			questJournal.Change -= new EventHandler<QuestJournalChangeEventArgs>(this.QuestJournal_Change);
		}
		questJournal = agency.QuestJournal;
		Diagnostics.Assert(questJournal != null);
		questJournal.Change += new EventHandler<QuestJournalChangeEventArgs>(this.QuestJournal_Change);
		Backdrop.MinAngle = startAngle;
		Backdrop.MaxAngle = startAngle + MedalAngleSpread;
		MedalCategoryImage.AgeTransform.Visible = false;
		guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
		// The category key is the quest name with the era string and "Alt" removed. For example,
		// "MedalFooEra2Alt" with era "Era2" gives "MedalFoo".
		string key = this.quest.Name.ToString().Replace(eraString, string.Empty).Replace("Alt", string.Empty);
		GuiElement guiElement = null;
		Texture2D image;
		ExtendedGuiElement extendedGuiElement;
		if (guiPanelHelper.TryGetGuiElement(key, out guiElement))
		{
			extendedGuiElement = (guiElement as ExtendedGuiElement);
			if (guiPanelHelper.TryGetTextureFromIcon(extendedGuiElement, GuiPanel.IconSize.Small, out image))
			{
				MedalCategoryImage.Image = image;
				MedalCategoryImage.TintColor = extendedGuiElement.Color;
				MedalCategoryImage.AgeTransform.Visible = true;
			}
		}
		else
		{
			Diagnostics.LogError("Can't find medal category {0} for quest {1}", new object[] { key, this.quest.Name });
		}
		// The icon is placed even when no category element was found; in that case it stays
		// hidden.
		PlaceIcon(MedalCategoryAngle, MedalCategoryImage.AgeTransform);
		MedalImage.MinAngle = startAngle;
		MedalImage.MaxAngle = startAngle + MedalAngleSpread;
		GuiElement questGuiElement;
		Texture2D moodImage;
		// A Mood-size image is set here, and RefreshContent replaces it with the Large icon when
		// the medal is unlocked.
		if (guiPanelHelper.TryGetGuiElement(this.quest.QuestDefinition.Name, out questGuiElement) && guiPanelHelper.TryGetTextureFromIcon(questGuiElement, GuiPanel.IconSize.Mood, out moodImage))
		{
			MedalImage.Image = moodImage;
		}
		// The tooltip dummy copies the medal's arc, so hovering anywhere on the medal shows its
		// tooltip.
		TooltipDummy.MinAngle = this.MedalImage.MinAngle;
		TooltipDummy.MaxAngle = this.MedalImage.MaxAngle;
		RefreshContent(unlocked);
	}

	public void RefreshContent(bool unlocked)
	{
		// Progress uses only the first step. A definition with no steps throws here.
		QuestStep questStep = quest.QuestDefinition.Steps[0];
		if (Tooltip != null)
		{
			Tooltip.Class = "Medal";
			Tooltip.Content = this.quest.Name;
			Tooltip.ClientData = this.quest;
		}
		float progress = 0f;
		// The search runs only while neither state is known, so a winner found earlier is kept
		// without another scan.
		if (medalWinner == null && !medalInProgress)
		{
			if (questJournal != null)
			{
				// Only the bound empire's journal is checked for the in-progress state.
				ReadOnlyCollection<Quest> inProgressQuests = this.questJournal.Read(QuestState.InProgress);
				medalInProgress = (inProgressQuests != null && 
					inProgressQuests.Any((Quest quest) => {
						return quest.Name == this.quest.Name;
						} 
					));
			}
			if (!medalInProgress)
			{
				// The first empire in game.Empires order whose completed quests contain this quest
				// name becomes the winner.
				Game game = gameService.Game as Game;
				foreach (Empire empire in game.Empires)
				{
					DepartmentOfInternalAffairs agency = empire.GetAgency<DepartmentOfInternalAffairs>();
					if (agency != null && agency.QuestJournal != null)
					{
						ReadOnlyCollection<Quest> completedQuests = agency.QuestJournal.Read(QuestState.Completed);
						if (completedQuests != null)
						{
							Quest completedQuest = completedQuests.FirstOrDefault((Quest quest) => {
								return quest.Name == this.quest.Name;
								}
							);
							if (completedQuest != null)
							{
								medalWinner = empire;
								break;
							}
						}
					}
				}
			}
		}
		if (medalInProgress)
		{
			float stepProgressionValueByName = quest.GetStepProgressionValueByName(questStep.Name);
			float endValue = quest.GetStepProgressionRangeByName(questStep.Name).EndValue;
			// For example, a progression value of 3 with an end value of 4 gives 0.75. Values
			// outside 0 to 1 are clamped.
			progress = Mathf.Clamp(stepProgressionValueByName / endValue, 0f, 1f);
			CompletionGauge.AgeTransform.Visible = true;
			OwnerImage.AgeTransform.Visible = false;
		}
		else if (medalWinner != null)
		{
			CompletionGauge.AgeTransform.Visible = false;
			GuiEmpire guiEmpire = new GuiEmpire(medalWinner);
			OwnerImage.Image = guiEmpire.GetImageTexture(GuiPanel.IconSize.LogoSmall, empire);
			OwnerImage.TintColor = Color.black;
			Backdrop.TintColor = guiEmpire.Color;
			OwnerImage.AgeTransform.Visible = true;
			PlaceIcon(MedalOwnerAngle, OwnerImage.AgeTransform);
		}
		else
		{
			// When the quest is neither in progress nor completed anywhere, the visibility of the
			// gauge, logo and image is left as it was.
			Diagnostics.LogError("Medal Quest {0} was not found anywhere", new object[] { this.quest.Name });
			return;
		}
		if (CompletionGauge.AgeTransform.Visible)
		{
			this.CompletionGauge.MinAngle = this.startAngle + MedalGaugeStartAngle;
			// For example, with startAngle 0, GaugeStart 5, Spread 60, GaugeEnd 5 and progress
			// 0.5, the gauge spans 5 to 5 + (60 - 5 - 5) * 0.5 = 30.
			this.CompletionGauge.MaxAngle = this.startAngle + MedalGaugeStartAngle + (MedalAngleSpread - MedalGaugeEndAngle - MedalGaugeStartAngle) * progress;
			CompletionGauge.TintColor = MedalCategoryImage.TintColor;
		}
		// Unlocked medals are fully opaque and switch to the Large icon when one exists. Locked
		// medals are drawn at half alpha and keep the Mood image.
		if (unlocked)
		{
			MedalImage.AgeTransform.Alpha = 1f;
			GuiElement guiElement;
			Texture2D image;
			if (guiPanelHelper.TryGetGuiElement(quest.QuestDefinition.Name, out guiElement) && guiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Large, out image))
			{
				MedalImage.Image = image;
				return;
			}
		}
		else
		{
			MedalImage.AgeTransform.Alpha = 0.5f;
		}
	}

	private void OnDestroy()
	{
		if (questJournal != null)
		{
			questJournal.Change -= new EventHandler<QuestJournalChangeEventArgs>(this.QuestJournal_Change);
			questJournal = null;
		}
	}

	private void QuestJournal_Change(object sender, QuestJournalChangeEventArgs e)
	{
		if (quest != null && e.Quest != null && e.Quest.Name == quest.Name)
		{
			// Clearing the flag makes RefreshContent look again. medalWinner is not cleared, so a
			// known winner stays in place.
			medalInProgress = false;
			RefreshContent(unlocked);
		}
	}

	/// <summary>
	/// Centres an icon on the ring's middle radius at startAngle + iconAngle. The radii are
	/// fractions of half the item's size. For example, with Width 200, Height 100 and radii 0.8 and
	/// 1.0, the mid radius is 0.9, so radiusX is 90 and radiusY is 45; angle 90 then lands at (190,
	/// 50), and angle 0 at (100, 5).
	/// </summary>
	private void PlaceIcon(float iconAngle, AgeTransform iconTransform)
	{
		float x = this.AgeTransform.Width * 0.5f;
		float y = this.AgeTransform.Height * 0.5f;
		float radiusX = (Backdrop.MinRadius + Backdrop.MaxRadius) * 0.5f * (this.AgeTransform.Width * 0.5f);
		float radiusY = (Backdrop.MinRadius + Backdrop.MaxRadius) * 0.5f * (this.AgeTransform.Height * 0.5f);
		float angle = this.startAngle + iconAngle;
		float pointX = x + radiusX * Mathf.Cos(0.0174532924f * (90f - angle));
		float pointY = y - radiusY * Mathf.Sin(0.0174532924f * (90f - angle));
		// The icon's half size is subtracted, so its centre, not its corner, sits on the computed
		// point.
		iconTransform.X = pointX - 0.5f * iconTransform.Width;
		iconTransform.Y = pointY - 0.5f * iconTransform.Height;
	}
}
