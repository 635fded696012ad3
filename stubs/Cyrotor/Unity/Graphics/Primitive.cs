// Framework replacement: Cyrotor.Unity.Graphics.Renderer's primitives, the meshes that a world
// patch's renderer draws with a material, and the pool of the meshes they are built in. They keep
// their state; nothing is drawn.
namespace Cyrotor.Unity.Graphics.Renderer
{
    using UnityEngine;

    /// <summary>
    /// A mesh drawn by a patch renderer on a layer, with its material and matrix.
    /// </summary>
    public class Primitive
    {
        public Primitive(PrimitiveLayerMask layerMask, Mesh mesh, bool stream)
        {
            this.LayerMask = layerMask;
            this.Mesh = mesh;
        }

        public PrimitiveLayerMask LayerMask { get; private set; }

        public Mesh Mesh { get; private set; }

        public Material PrimitiveMaterial { get; set; }

        public Material[] PrimitiveMaterials { get; set; }

        public MaterialPropertyBlock PrimitiveMaterialPropertyBlock { get; set; }

        public Matrix4x4 PrimitiveMatrix { get; set; }

        public bool CastShadows { get; set; }

        /// <summary>
        /// Gets or sets whether clearing the renderer's content leaves the primitive in place.
        /// </summary>
        public bool NotClearable { get; set; }

        /// <summary>
        /// Gets the game time when the primitive goes away by itself, or infinity.
        /// </summary>
        public float AutoKillTime { get; private set; } = float.PositiveInfinity;

        /// <summary>
        /// Has the primitive go away by itself after that many seconds.
        /// </summary>
        public void LaunchAutoKillIn(float duration)
        {
            this.AutoKillTime = Time.time + duration;
        }
    }

    /// <summary>
    /// The pool of the engine's graphic objects, when the scene holds one.
    /// </summary>
    public class UnityGraphicObjectPool : MonoBehaviour
    {
        public static UnityGraphicObjectPool Singleton { get; private set; }

        public Mesh GetOrCreateMesh(PrimitiveLayerMask layerMask)
        {
            return new Mesh();
        }

        protected virtual void Awake()
        {
            UnityGraphicObjectPool.Singleton = this;
        }
    }
}
