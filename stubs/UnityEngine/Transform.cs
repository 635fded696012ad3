// Stand-in for the Unity engine's transform (UnityEngine.Transform): a game object's place in the
// scene's hierarchy, with its local position, rotation and scale; world values compose through
// the parents for real.
namespace UnityEngine
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The space a move is given in.
    /// </summary>
    public enum Space
    {
        World,
        Self,
    }

    /// <summary>
    /// The position, rotation and scale of a game object, relative to its parent.
    /// </summary>
    public class Transform : Component
    {
        /// <summary>
        /// The children, in the order they were parented.
        /// </summary>
        internal List<Transform> Children = new List<Transform>();

        private Transform parentTransform;

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// Gets or sets the parent; setting it keeps the world position, rotation and scale.
        /// </summary>
        public Transform parent
        {
            get
            {
                return this.parentTransform;
            }

            set
            {
                this.SetParent(value, true);
            }
        }

        public Vector3 position
        {
            get
            {
                return this.parentTransform == null ? this.localPosition : this.parentTransform.TransformPoint(this.localPosition);
            }

            set
            {
                this.localPosition = this.parentTransform == null ? value : this.parentTransform.InverseTransformPoint(value);
            }
        }

        public Quaternion rotation
        {
            get
            {
                return this.parentTransform == null ? this.localRotation : this.parentTransform.rotation * this.localRotation;
            }

            set
            {
                this.localRotation = this.parentTransform == null ? value : Quaternion.Inverse(this.parentTransform.rotation) * value;
            }
        }

        public Vector3 eulerAngles
        {
            get
            {
                return this.rotation.eulerAngles;
            }

            set
            {
                this.rotation = Quaternion.Euler(value);
            }
        }

        /// <summary>
        /// Gets or sets the world direction of the z axis.
        /// </summary>
        public Vector3 forward
        {
            get
            {
                return this.rotation * Vector3.forward;
            }

            set
            {
                this.rotation = Quaternion.LookRotation(value);
            }
        }

        /// <summary>
        /// Gets the world direction of the x axis.
        /// </summary>
        public Vector3 right
        {
            get
            {
                return this.rotation * Vector3.right;
            }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(this.localPosition, this.localRotation, this.localScale);
                return this.parentTransform == null ? local : this.parentTransform.localToWorldMatrix * local;
            }
        }

        public void SetParent(Transform parent)
        {
            this.SetParent(parent, true);
        }

        /// <summary>
        /// Moves this transform under another (or to the root for null), keeping either its world
        /// or its local position, rotation and scale.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = this.position;
            Quaternion worldRotation = this.rotation;
            Vector3 worldScale = this.LossyScale();
            if (this.parentTransform != null)
            {
                this.parentTransform.Children.Remove(this);
            }

            this.parentTransform = parent;
            if (parent != null)
            {
                parent.Children.Add(this);
            }

            if (worldPositionStays)
            {
                this.position = worldPosition;
                this.rotation = worldRotation;
                Vector3 parentScale = parent == null ? Vector3.one : parent.LossyScale();
                this.localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
        }

        /// <summary>
        /// Finds a child by name, or by a path of names separated by '/'.
        /// </summary>
        public Transform Find(string name)
        {
            Transform found = this;
            foreach (string part in name.Split('/'))
            {
                found = found.Children.FirstOrDefault(child => child.name == part);
                if (found == null)
                {
                    return null;
                }
            }

            return found;
        }

        public Transform FindChild(string name)
        {
            return this.Find(name);
        }

        /// <summary>
        /// Turns a point of this transform's space into world space.
        /// </summary>
        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 point = (this.localRotation * Vector3.Scale(this.localScale, position)) + this.localPosition;
            return this.parentTransform == null ? point : this.parentTransform.TransformPoint(point);
        }

        /// <summary>
        /// Turns a world point into this transform's space.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 point = this.parentTransform == null ? position : this.parentTransform.InverseTransformPoint(position);
            Vector3 unscaled = Quaternion.Inverse(this.localRotation) * (point - this.localPosition);
            return new Vector3(unscaled.x / this.localScale.x, unscaled.y / this.localScale.y, unscaled.z / this.localScale.z);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            this.position += relativeTo == Space.World ? translation : this.rotation * translation;
        }

        /// <summary>
        /// Turns this transform by angle degrees around the axis through the world point.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            this.position = point + (turn * (this.position - point));
            this.rotation = turn * this.rotation;
        }

        /// <summary>
        /// Turns the z axis toward the world point, keeping the y axis up.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - this.position;
            if (direction != Vector3.zero)
            {
                this.rotation = Quaternion.LookRotation(direction, Vector3.up);
            }
        }

        internal override Object Clone()
        {
            Transform copy = (Transform)base.Clone();
            copy.Children = new List<Transform>();
            copy.parentTransform = null;
            return copy;
        }

        /// <summary>
        /// The world scale, ignoring the skew that rotated parents give.
        /// </summary>
        private Vector3 LossyScale()
        {
            return this.parentTransform == null ? this.localScale : Vector3.Scale(this.parentTransform.LossyScale(), this.localScale);
        }
    }
}
