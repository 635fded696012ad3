/// <summary>
/// Whether the runtime modules of a list are all there.
/// </summary>
public enum RuntimeModuleConfigurationState
{
	Undefined,
	Ok,
	Missing
}
