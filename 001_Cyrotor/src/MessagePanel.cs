using Cyrotor.Unity.Framework;

/// <summary>
/// The panel of the messages that the player answers: the one the GUI service makes.
/// </summary>
public class MessagePanel : GuiPanel
{
	public static MessagePanel Instance
	{
		get
		{
			return Services.GetService<IGuiService>().GetGuiPanel<MessagePanel>();
		}
	}
}
