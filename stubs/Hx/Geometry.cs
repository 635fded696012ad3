// Stand-in for the Hx geometry library (Hx.Geometry), an outside library that no package registry
// serves: only the members the game calls, the bits with which the world's meshes encode what a
// point lies on (ground, hole, water, river bed) and the options of the decal clipper.
namespace Hx.Geometry.WorldMeshes
{
    /// <summary>
    /// The pick mask bits of the world's meshes, one for each kind of surface.
    /// </summary>
    public static class EncodingValues
    {
        public const int PickMaskGround = 1;

        public const int PickMaskHole = 2;

        public const int PickMaskWater = 4;

        public const int PickMaskRiverBed = 8;
    }
}

namespace Hx.Geometry.Decals
{
    /// <summary>
    /// The option bits of a decal clipper: where the clipped mesh's vertex colours come from.
    /// </summary>
    public interface IDecalClipperOptions
    {
        public const int OptionAddCustomColor = 1;

        public const int OptionAddColorFromCollidableMesh = 2;
    }
}
