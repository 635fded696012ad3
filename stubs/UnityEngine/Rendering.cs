// Stand-in for the Unity engine's rendering (renderers, mesh filters and meshes, materials and
// shaders, property blocks, cameras, layers, gizmos): each keeps what it is given; nothing is
// drawn. A camera projects world points onto the screen for real (the screen has no size here).
namespace UnityEngine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Shader property identifiers and the values every shader shares.
    /// </summary>
    public class Shader : Object
    {
        private static readonly Dictionary<string, int> PropertyIds = new Dictionary<string, int>();

        private static readonly Dictionary<string, float> GlobalFloats = new Dictionary<string, float>();

        /// <summary>
        /// Gets a live shader of that name, or null.
        /// </summary>
        public static Shader Find(string name)
        {
            return Object.FindObjectsOfType<Shader>().FirstOrDefault(shader => shader.name == name);
        }

        /// <summary>
        /// Gets the number that stands for a property name, the same for the whole run.
        /// </summary>
        public static int PropertyToID(string name)
        {
            int id;
            if (!Shader.PropertyIds.TryGetValue(name, out id))
            {
                id = Shader.PropertyIds.Count + 1;
                Shader.PropertyIds.Add(name, id);
            }

            return id;
        }

        public static void SetGlobalFloat(string name, float value)
        {
            Shader.GlobalFloats[name] = value;
        }
    }

    /// <summary>
    /// A material: its shader and the property values set on it. A property exists once it has
    /// a value (the stand-in's shaders declare none).
    /// </summary>
    public class Material : Object
    {
        private Dictionary<int, object> properties = new Dictionary<int, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        /// <summary>
        /// Gets or sets the main colour, the "_Color" property.
        /// </summary>
        public Color color
        {
            get
            {
                return this.GetColor("_Color");
            }

            set
            {
                this.SetColor("_Color", value);
            }
        }

        public bool HasProperty(string name)
        {
            return this.HasProperty(Shader.PropertyToID(name));
        }

        public bool HasProperty(int nameID)
        {
            return this.properties.ContainsKey(nameID);
        }

        public void SetColor(string name, Color value)
        {
            this.SetColor(Shader.PropertyToID(name), value);
        }

        public void SetColor(int nameID, Color value)
        {
            this.properties[nameID] = value;
        }

        public Color GetColor(string name)
        {
            return (Color)this.Get(Shader.PropertyToID(name), default(Color));
        }

        public void SetFloat(string name, float value)
        {
            this.properties[Shader.PropertyToID(name)] = value;
        }

        public float GetFloat(string name)
        {
            return (float)this.Get(Shader.PropertyToID(name), 0f);
        }

        public void SetVector(int nameID, Vector4 value)
        {
            this.properties[nameID] = value;
        }

        public Vector4 GetVector(int nameID)
        {
            return (Vector4)this.Get(nameID, default(Vector4));
        }

        internal override Object Clone()
        {
            Material copy = (Material)base.Clone();
            copy.properties = new Dictionary<int, object>(this.properties);
            return copy;
        }

        /// <summary>
        /// Gets a property's value as the type asked for (colours and vectors are the same
        /// values), or the default when it has none.
        /// </summary>
        private object Get(int nameID, object defaultValue)
        {
            object value;
            if (!this.properties.TryGetValue(nameID, out value))
            {
                return defaultValue;
            }

            if (value is Color && defaultValue is Vector4)
            {
                return (Vector4)(Color)value;
            }

            if (value is Vector4 && defaultValue is Color)
            {
                return (Color)(Vector4)value;
            }

            return value;
        }
    }

    /// <summary>
    /// Property values that override a material's for one drawing.
    /// </summary>
    public class MaterialPropertyBlock
    {
        private readonly Dictionary<int, Vector4> vectors = new Dictionary<int, Vector4>();

        public void SetVector(int nameID, Vector4 value)
        {
            this.vectors[nameID] = value;
        }

        public Vector4 GetVector(int nameID)
        {
            Vector4 value;
            return this.vectors.TryGetValue(nameID, out value) ? value : default(Vector4);
        }
    }

    /// <summary>
    /// Geometry: vertices and what goes with them. Arrays are empty until set.
    /// </summary>
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public Vector3[] normals { get; set; } = new Vector3[0];

        public Vector4[] tangents { get; set; } = new Vector4[0];

        public Vector2[] uv { get; set; } = new Vector2[0];

        public int[] triangles { get; set; } = new int[0];

        public Color32[] colors32 { get; set; } = new Color32[0];

        internal override Object Clone()
        {
            Mesh copy = (Mesh)base.Clone();
            copy.vertices = (Vector3[])this.vertices.Clone();
            copy.normals = (Vector3[])this.normals.Clone();
            copy.tangents = (Vector4[])this.tangents.Clone();
            copy.uv = (Vector2[])this.uv.Clone();
            copy.triangles = (int[])this.triangles.Clone();
            copy.colors32 = (Color32[])this.colors32.Clone();
            return copy;
        }
    }

    /// <summary>
    /// Holds the mesh a renderer would draw.
    /// </summary>
    public class MeshFilter : Component
    {
        private bool ownsMesh;

        public Mesh sharedMesh { get; set; }

        /// <summary>
        /// Gets this filter's own mesh: on first use, a copy of the shared mesh (or a new empty
        /// one), as the engine does so that changes stay on this object.
        /// </summary>
        public Mesh mesh
        {
            get
            {
                if (!this.ownsMesh || this.sharedMesh == null)
                {
                    this.sharedMesh = this.sharedMesh == null ? new Mesh() : Object.Instantiate(this.sharedMesh);
                    this.ownsMesh = true;
                }

                return this.sharedMesh;
            }

            set
            {
                this.sharedMesh = value;
                this.ownsMesh = value != null;
            }
        }

        internal override Object Clone()
        {
            MeshFilter copy = (MeshFilter)base.Clone();
            copy.ownsMesh = false;
            return copy;
        }
    }

    /// <summary>
    /// Base of renderers: whether it is on and its materials.
    /// </summary>
    public class Renderer : Component
    {
        private Material[] assigned = new Material[0];

        private bool ownsMaterials;

        public bool enabled { get; set; } = true;

        public Material[] sharedMaterials
        {
            get
            {
                return this.assigned;
            }

            set
            {
                this.assigned = value ?? new Material[0];
                this.ownsMaterials = false;
            }
        }

        public Material sharedMaterial
        {
            get
            {
                return this.assigned.FirstOrDefault();
            }

            set
            {
                this.sharedMaterials = new[] { value };
            }
        }

        /// <summary>
        /// Gets this renderer's own materials: on first use, copies of the shared ones, as the
        /// engine does so that changes stay on this renderer.
        /// </summary>
        public Material[] materials
        {
            get
            {
                if (!this.ownsMaterials)
                {
                    this.assigned = this.assigned.Select(material => material == null ? null : Object.Instantiate(material)).ToArray();
                    this.ownsMaterials = true;
                }

                return this.assigned;
            }

            set
            {
                this.assigned = value ?? new Material[0];
                this.ownsMaterials = true;
            }
        }

        public Material material
        {
            get
            {
                return this.materials.FirstOrDefault();
            }

            set
            {
                this.materials = new[] { value };
            }
        }

        internal override Object Clone()
        {
            Renderer copy = (Renderer)base.Clone();
            copy.assigned = (Material[])this.assigned.Clone();
            copy.ownsMaterials = false;
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    /// <summary>
    /// A line through points, coloured from its start to its end.
    /// </summary>
    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[2];

        public Color startColor { get; set; } = Color.white;

        public Color endColor { get; set; } = Color.white;

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= this.positions.Length)
            {
                Array.Resize(ref this.positions, index + 1);
            }

            this.positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return this.positions[index];
        }

        public void SetColors(Color start, Color end)
        {
            this.startColor = start;
            this.endColor = end;
        }

        internal override Object Clone()
        {
            LineRenderer copy = (LineRenderer)base.Clone();
            copy.positions = (Vector3[])this.positions.Clone();
            return copy;
        }
    }

    /// <summary>
    /// A camera looking down its z axis. The screen has no size here, so points project onto
    /// its corner; their depth is kept.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        /// <summary>
        /// Projects a world point: x and y in screen pixels, z the distance in front of the
        /// camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(this.transform.rotation) * (position - this.transform.position);
            float pixelsPerUnit = (Screen.height / 2f) / (float)Math.Tan(this.fieldOfView * Math.PI / 360.0);
            return new Vector3(
                (Screen.width / 2f) + (local.x * pixelsPerUnit / local.z),
                (Screen.height / 2f) + (local.y * pixelsPerUnit / local.z),
                local.z);
        }
    }

    /// <summary>
    /// Layers by name. The engine's own layers keep their numbers; any other name is given the
    /// next free user layer, as if the project's settings defined it.
    /// </summary>
    public struct LayerMask
    {
        private static readonly List<string> Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };

        /// <summary>
        /// Gets or sets the bits of the layers in the mask.
        /// </summary>
        public int value { get; set; }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }

        /// <summary>
        /// Gets the layer's number, or -1 for no name or once the 32 layers are taken.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }

            int layer = LayerMask.Layers.IndexOf(layerName);
            if (layer < 0 && LayerMask.Layers.Count < 32)
            {
                LayerMask.Layers.Add(layerName);
                layer = LayerMask.Layers.Count - 1;
            }

            return layer;
        }
    }

    /// <summary>
    /// The editor's scene drawing; nothing is drawn.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
