/// <summary>
/// The list of the notifications, beside the world. A right click over it closes it.
/// </summary>
public class NotificationListPanel : GuiPanel
{
	public AgeControlHoverArea ListHoverArea;

	public bool HandleRightClick()
	{
		if (!base.IsVisible || !this.ListHoverArea.Hovered)
		{
			return false;
		}
		base.Hide(false);
		return true;
	}
}
