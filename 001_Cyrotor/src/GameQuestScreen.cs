/// <summary>
/// The screen of the empire's quests, opened on one of them.
/// </summary>
public class GameQuestScreen : GuiPanel
{
	public Quest CurrentQuest { get; set; }

	/// <summary>
	/// Shows the screen, or refreshes it when it already shows.
	/// </summary>
	public void ShowOrRefresh(params object[] parameters)
	{
		if (base.IsVisible)
		{
			this.RefreshContent();
			return;
		}
		this.Show(parameters);
	}
}
