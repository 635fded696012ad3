/// <summary>
/// The answer given to a message panel.
/// </summary>
public enum MessagePanelResult
{
	Yes,
	No,
}
