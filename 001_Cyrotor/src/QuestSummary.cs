using System.Collections;

/// <summary>
/// Shows a quest's summary: a title and a text, shown with the quest.
/// </summary>
public class QuestSummary : GuiPanel
{
	public AgePrimitiveLabel SummaryTitle;

	public AgePrimitiveLabel SummaryDescription;

	public Quest Quest { get; private set; }

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		this.Quest = parameters[0] as Quest;
		this.SummaryTitle.Text = (string)parameters[1];
		this.SummaryDescription.Text = (string)parameters[2];
	}
}
