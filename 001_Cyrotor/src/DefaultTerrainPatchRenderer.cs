// A plain stand-in for the default technique's terrain renderer of a world patch: a renderer is
// not rebuilt here. It keeps the primitives that the patch's content adds, and draws nothing.

/// <summary>
/// The terrain renderer of a world patch of the default world view technique.
/// </summary>
public class DefaultTerrainPatchRenderer : AbstractTerrainPatchRenderer
{
}
