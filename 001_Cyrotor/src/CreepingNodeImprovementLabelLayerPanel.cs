/// <summary>
/// The layer of the labels over the creeping nodes' improvements; the player may hide it.
/// </summary>
public class CreepingNodeImprovementLabelLayerPanel : GuiPanel
{
	public bool IsHidden { get; set; }
}
