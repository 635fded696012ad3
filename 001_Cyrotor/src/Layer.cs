/// <summary>
/// A layer of the world view, as the layer service gives it by type or by name.
/// </summary>
public class Layer
{
}
