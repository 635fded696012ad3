/// <summary>
/// The layer of the labels over the creeping nodes of the empire's city, with their buttons.
/// </summary>
public class CreepingNodeLabelLayer : Layer
{
}
