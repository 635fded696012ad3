/// <summary>
/// A button of its own that a message panel shows beside its usual ones.
/// </summary>
public class MessagePanelButton
{
}
