using Cyrotor.Unity.Framework;
using UnityEngine;

/// <summary>
/// Asks the player a question: its message and title, and the buttons that answer (those that
/// its MessagePanelButtons names show); the answer goes to the handler given with the question,
/// as the panel hides.
/// </summary>
public class MessagePanel : GuiPanel
{
	public AgePrimitiveLabel Title;

	public AgePrimitiveLabel Message;

	public AgeControlButton YesButton;

	public AgeControlButton NoButton;

	private MessagePanel.EventHandler eventHandler;

	public delegate void EventHandler(object sender, MessagePanelResultEventArgs e);

	/// <summary>
	/// Gets the message panel of the GUI service.
	/// </summary>
	public static MessagePanel Instance
	{
		get
		{
			return Services.GetService<IGuiService>().GetGuiPanel<MessagePanel>();
		}
	}

	public MessagePanelButtons Buttons { get; private set; }

	public void Show(string message, string title, MessagePanelButtons buttons, MessagePanel.EventHandler eventHandler, MessagePanelType type, params MessagePanelButton[] customButtons)
	{
		this.Message.Text = message;
		this.Title.Text = title;
		this.Buttons = buttons;
		this.YesButton.AgeTransform.Visible = this.NoButton.AgeTransform.Visible = buttons == MessagePanelButtons.YesNo;
		this.eventHandler = eventHandler;
		base.Show(new object[0]);
	}

	private void OnYesCB(GameObject obj)
	{
		this.Answer(MessagePanelResult.Yes);
	}

	private void OnNoCB(GameObject obj)
	{
		this.Answer(MessagePanelResult.No);
	}

	private void Answer(MessagePanelResult result)
	{
		MessagePanel.EventHandler handler = this.eventHandler;
		this.eventHandler = null;
		base.Hide(false);
		if (handler != null)
		{
			handler(this, new MessagePanelResultEventArgs(result));
		}
	}
}
