/// <summary>
/// The definition of a terraform device.
/// </summary>
public class TerraformDeviceDefinition
{
}
