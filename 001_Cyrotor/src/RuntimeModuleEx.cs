/// <summary>
/// A runtime module, as the workshop publishes it.
/// </summary>
public class RuntimeModuleEx
{
}
