/// <summary>
/// The sizes of the instance data of the instanced meshes, in pixels of their data texture.
/// </summary>
public static class InstanciedMeshHelpers
{
	public const int PositionForwardScaleZPixelsPerInstance = 2;

	public const int PositionTexCoordWorldScaleTextureScalePixelsPerInstance = 3;
}
