/// <summary>
/// A task on a runtime module.
/// </summary>
public interface IRuntimeModuleTask
{
}
