// Framework replacement: Cyrotor.Unity.World.Decal's icon that a world patch shows over an entity
// in the world view's 2D technique; it shows while enabled, and nothing is drawn.
namespace Cyrotor.Unity.World.Decal
{
    using UnityEngine;

    /// <summary>
    /// An icon on a world patch, shown while the component is enabled.
    /// </summary>
    public class WorldPatch2DViewIcon : MonoBehaviour
    {
    }
}
