/// <summary>
/// The layer of the labels over the creeping nodes that are being built or dismantled.
/// </summary>
public class CreepingNodeConstructionLabelLayer : Layer
{
}
