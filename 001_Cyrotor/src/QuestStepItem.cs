using System.Collections;
using UnityEngine;

/// <summary>
/// Shows a step of a quest: its title. It is bound
/// to the step, or shown with it (the quest, the step, its rank and the empire that looks).
/// </summary>
public class QuestStepItem : GuiPanel
{
	public AgePrimitiveLabel StepTitle;

	public Quest Quest { get; private set; }

	public QuestStep QuestStep { get; private set; }

	public int StepRank { get; private set; }

	public void Bind(Quest quest, QuestStep questStep, int stepRank, Empire empire, GameObject client)
	{
		this.Quest = quest;
		this.QuestStep = questStep;
		this.StepRank = stepRank;
	}

	public void Unbind()
	{
		this.Quest = null;
		this.QuestStep = null;
	}

	/// <summary>
	/// The title is the step's GUI element's, else its name.
	/// </summary>
	public override void RefreshContent()
	{
		base.RefreshContent();
		if (this.QuestStep == null)
		{
			this.StepTitle.Text = string.Empty;
			return;
		}
		Cyrotor.Unity.Gui.GuiElement guiElement;
		this.StepTitle.Text = Cyrotor.Unity.Framework.Services.GetService<IGuiService>().GuiPanelHelper.TryGetGuiElement(this.QuestStep.Name, out guiElement) ? guiElement.Title : this.QuestStep.Name.ToString();
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		this.Bind(parameters[0] as Quest, parameters[1] as QuestStep, (int)parameters[2], parameters[3] as Empire, null);
	}
}
