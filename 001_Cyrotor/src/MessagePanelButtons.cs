/// <summary>
/// The buttons a message panel offers.
/// </summary>
public enum MessagePanelButtons
{
	YesNo,
}
