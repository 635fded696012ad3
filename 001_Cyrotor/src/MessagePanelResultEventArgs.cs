using System;

/// <summary>
/// The answer given to a message panel.
/// </summary>
public class MessagePanelResultEventArgs : EventArgs
{
	public MessagePanelResultEventArgs(MessagePanelResult result)
	{
		this.Result = result;
	}

	public MessagePanelResult Result { get; private set; }
}
