/// <summary>
/// The construction that the player drags between the city screen's options and its queue; a
/// cancelled drag drops it, and the panel hides.
/// </summary>
public class QueueDragPanel : GuiPanel
{
	public void CancelDrag()
	{
		this.Hide(true);
	}
}
