/// <summary>
/// How much a message panel's message weighs.
/// </summary>
public enum MessagePanelType
{
	IMPORTANT,
	WARNING,
}
