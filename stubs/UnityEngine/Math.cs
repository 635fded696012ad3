// Stand-in for the Unity engine's vector, rotation and matrix types (Vector2, Vector3, Vector4,
// Quaternion, Matrix4x4): real maths, in the engine's left-handed convention (x right, y up,
// z forward; Euler angles in degrees, applied z, then x, then y).
namespace UnityEngine
{
    using System;
    using System.Globalization;

    /// <summary>
    /// A 2D vector or point.
    /// </summary>
    public struct Vector2
    {
        public float x;

        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get
            {
                return new Vector2(0f, 0f);
            }
        }

        public static Vector2 one
        {
            get
            {
                return new Vector2(1f, 1f);
            }
        }

        public static Vector2 operator +(Vector2 left, Vector2 right)
        {
            return new Vector2(left.x + right.x, left.y + right.y);
        }

        public static implicit operator Vector2(Vector3 value)
        {
            return new Vector2(value.x, value.y);
        }

        public static implicit operator Vector3(Vector2 value)
        {
            return new Vector3(value.x, value.y, 0f);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", this.x, this.y);
        }
    }

    /// <summary>
    /// A 3D vector or point.
    /// </summary>
    public struct Vector3
    {
        public float x;

        public float y;

        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y)
            : this(x, y, 0f)
        {
        }

        public static Vector3 zero
        {
            get
            {
                return new Vector3(0f, 0f, 0f);
            }
        }

        public static Vector3 one
        {
            get
            {
                return new Vector3(1f, 1f, 1f);
            }
        }

        public static Vector3 up
        {
            get
            {
                return new Vector3(0f, 1f, 0f);
            }
        }

        public static Vector3 forward
        {
            get
            {
                return new Vector3(0f, 0f, 1f);
            }
        }

        public static Vector3 right
        {
            get
            {
                return new Vector3(1f, 0f, 0f);
            }
        }

        public float sqrMagnitude
        {
            get
            {
                return Vector3.Dot(this, this);
            }
        }

        public float magnitude
        {
            get
            {
                return (float)Math.Sqrt(this.sqrMagnitude);
            }
        }

        /// <summary>
        /// Gets this vector with a length of 1, or zero when it is too short to have a direction.
        /// </summary>
        public Vector3 normalized
        {
            get
            {
                float length = this.magnitude;
                return length > 1E-05f ? this / length : Vector3.zero;
            }
        }

        public static Vector3 operator +(Vector3 left, Vector3 right)
        {
            return new Vector3(left.x + right.x, left.y + right.y, left.z + right.z);
        }

        public static Vector3 operator -(Vector3 left, Vector3 right)
        {
            return new Vector3(left.x - right.x, left.y - right.y, left.z - right.z);
        }

        public static Vector3 operator -(Vector3 value)
        {
            return new Vector3(-value.x, -value.y, -value.z);
        }

        public static Vector3 operator *(Vector3 value, float factor)
        {
            return new Vector3(value.x * factor, value.y * factor, value.z * factor);
        }

        public static Vector3 operator *(float factor, Vector3 value)
        {
            return value * factor;
        }

        public static Vector3 operator /(Vector3 value, float divisor)
        {
            return new Vector3(value.x / divisor, value.y / divisor, value.z / divisor);
        }

        /// <summary>
        /// Vectors are equal when they are closer than the engine's tolerance.
        /// </summary>
        public static bool operator ==(Vector3 left, Vector3 right)
        {
            return (left - right).sqrMagnitude < 9.99999944E-11f;
        }

        public static bool operator !=(Vector3 left, Vector3 right)
        {
            return !(left == right);
        }

        public static float Dot(Vector3 left, Vector3 right)
        {
            return (left.x * right.x) + (left.y * right.y) + (left.z * right.z);
        }

        public static Vector3 Cross(Vector3 left, Vector3 right)
        {
            return new Vector3((left.y * right.z) - (left.z * right.y), (left.z * right.x) - (left.x * right.z), (left.x * right.y) - (left.y * right.x));
        }

        /// <summary>
        /// Multiplies two vectors component by component.
        /// </summary>
        public static Vector3 Scale(Vector3 left, Vector3 right)
        {
            return new Vector3(left.x * right.x, left.y * right.y, left.z * right.z);
        }

        public static float Distance(Vector3 left, Vector3 right)
        {
            return (left - right).magnitude;
        }

        /// <summary>
        /// The point at t (clamped between 0 and 1) of the way from one point to another.
        /// </summary>
        public static Vector3 Lerp(Vector3 start, Vector3 end, float t)
        {
            return start + ((end - start) * Mathf.Clamp01(t));
        }

        public void Normalize()
        {
            this = this.normalized;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", this.x, this.y, this.z);
        }
    }

    /// <summary>
    /// A 4D vector, also a shader's vector or colour value.
    /// </summary>
    public struct Vector4
    {
        public float x;

        public float y;

        public float z;

        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>
        /// Vectors are equal when they are closer than the engine's tolerance.
        /// </summary>
        public static bool operator ==(Vector4 left, Vector4 right)
        {
            float x = left.x - right.x;
            float y = left.y - right.y;
            float z = left.z - right.z;
            float w = left.w - right.w;
            return (x * x) + (y * y) + (z * z) + (w * w) < 9.99999944E-11f;
        }

        public static bool operator !=(Vector4 left, Vector4 right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", this.x, this.y, this.z, this.w);
        }
    }

    /// <summary>
    /// A rotation, as a unit quaternion.
    /// </summary>
    public struct Quaternion
    {
        private const float DegreesToRadians = (float)(Math.PI / 180.0);

        public float x;

        public float y;

        public float z;

        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get
            {
                return new Quaternion(0f, 0f, 0f, 1f);
            }
        }

        /// <summary>
        /// Gets the rotation as Euler angles in degrees, each in [0, 360).
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                float sinX = Math.Max(-1f, Math.Min(1f, 2f * ((this.w * this.x) - (this.y * this.z))));
                float angleX = (float)Math.Asin(sinX);
                float angleY;
                float angleZ;
                if (Math.Abs(sinX) < 0.9999f)
                {
                    angleY = (float)Math.Atan2(2f * ((this.x * this.z) + (this.w * this.y)), 1f - (2f * ((this.x * this.x) + (this.y * this.y))));
                    angleZ = (float)Math.Atan2(2f * ((this.x * this.y) + (this.w * this.z)), 1f - (2f * ((this.x * this.x) + (this.z * this.z))));
                }
                else
                {
                    // Looking straight up or down: the z turn is folded into the y turn.
                    angleY = (float)Math.Atan2(-2f * ((this.x * this.z) - (this.w * this.y)), 1f - (2f * ((this.y * this.y) + (this.z * this.z))));
                    angleZ = 0f;
                }

                return new Vector3(Quaternion.ToDegrees(angleX), Quaternion.ToDegrees(angleY), Quaternion.ToDegrees(angleZ));
            }
        }

        public static Quaternion operator *(Quaternion left, Quaternion right)
        {
            return new Quaternion(
                (left.w * right.x) + (left.x * right.w) + (left.y * right.z) - (left.z * right.y),
                (left.w * right.y) + (left.y * right.w) + (left.z * right.x) - (left.x * right.z),
                (left.w * right.z) + (left.z * right.w) + (left.x * right.y) - (left.y * right.x),
                (left.w * right.w) - (left.x * right.x) - (left.y * right.y) - (left.z * right.z));
        }

        /// <summary>
        /// Rotates a point.
        /// </summary>
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float xx = rotation.x * rotation.x * 2f;
            float yy = rotation.y * rotation.y * 2f;
            float zz = rotation.z * rotation.z * 2f;
            float xy = rotation.x * rotation.y * 2f;
            float xz = rotation.x * rotation.z * 2f;
            float yz = rotation.y * rotation.z * 2f;
            float wx = rotation.w * rotation.x * 2f;
            float wy = rotation.w * rotation.y * 2f;
            float wz = rotation.w * rotation.z * 2f;
            return new Vector3(
                ((1f - (yy + zz)) * point.x) + ((xy - wz) * point.y) + ((xz + wy) * point.z),
                ((xy + wz) * point.x) + ((1f - (xx + zz)) * point.y) + ((yz - wx) * point.z),
                ((xz - wy) * point.x) + ((yz + wx) * point.y) + ((1f - (xx + yy)) * point.z));
        }

        /// <summary>
        /// Rotates z degrees around the z axis, then x degrees around the x axis, then y degrees
        /// around the y axis.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return Quaternion.AngleAxis(y, Vector3.up) * Quaternion.AngleAxis(x, Vector3.right) * Quaternion.AngleAxis(z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Quaternion.Euler(euler.x, euler.y, euler.z);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 direction = axis.normalized;
            if (direction == Vector3.zero)
            {
                return Quaternion.identity;
            }

            float half = angle * Quaternion.DegreesToRadians * 0.5f;
            float sin = (float)Math.Sin(half);
            return new Quaternion(direction.x * sin, direction.y * sin, direction.z * sin, (float)Math.Cos(half));
        }

        /// <summary>
        /// The rotation that turns the z axis to forward and the y axis as close to up as it can;
        /// identity for a zero forward, as in the engine (which logs it).
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 front = forward.normalized;
            if (front == Vector3.zero)
            {
                return Quaternion.identity;
            }

            Vector3 right = Vector3.Cross(upwards, front);
            if (right.sqrMagnitude < 1E-12f)
            {
                // Looking along the up direction: any right that is square to forward will do.
                right = Vector3.Cross(Math.Abs(front.x) < 0.9f ? Vector3.right : Vector3.forward, front);
            }

            right.Normalize();
            Vector3 up = Vector3.Cross(front, right);
            return Quaternion.FromAxes(right, up, front);
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return Quaternion.LookRotation(forward, Vector3.up);
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            float norm = (rotation.x * rotation.x) + (rotation.y * rotation.y) + (rotation.z * rotation.z) + (rotation.w * rotation.w);
            return new Quaternion(-rotation.x / norm, -rotation.y / norm, -rotation.z / norm, rotation.w / norm);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", this.x, this.y, this.z, this.w);
        }

        private static float ToDegrees(float radians)
        {
            float degrees = radians / Quaternion.DegreesToRadians;
            return degrees < 0f ? degrees + 360f : degrees;
        }

        /// <summary>
        /// The rotation whose matrix has the given orthonormal columns.
        /// </summary>
        private static Quaternion FromAxes(Vector3 right, Vector3 up, Vector3 forward)
        {
            float trace = right.x + up.y + forward.z;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                return new Quaternion((up.z - forward.y) / s, (forward.x - right.z) / s, (right.y - up.x) / s, s / 4f);
            }

            if (right.x > up.y && right.x > forward.z)
            {
                float s = (float)Math.Sqrt(1f + right.x - up.y - forward.z) * 2f;
                return new Quaternion(s / 4f, (up.x + right.y) / s, (forward.x + right.z) / s, (up.z - forward.y) / s);
            }

            if (up.y > forward.z)
            {
                float s = (float)Math.Sqrt(1f + up.y - right.x - forward.z) * 2f;
                return new Quaternion((up.x + right.y) / s, s / 4f, (forward.y + up.z) / s, (forward.x - right.z) / s);
            }

            float t = (float)Math.Sqrt(1f + forward.z - right.x - up.y) * 2f;
            return new Quaternion((forward.x + right.z) / t, (forward.y + up.z) / t, t / 4f, (right.y - up.x) / t);
        }
    }

    /// <summary>
    /// A 4x4 transformation matrix (row, column), applied to column vectors.
    /// </summary>
    public struct Matrix4x4
    {
        public float m00;
        public float m01;
        public float m02;
        public float m03;
        public float m10;
        public float m11;
        public float m12;
        public float m13;
        public float m20;
        public float m21;
        public float m22;
        public float m23;
        public float m30;
        public float m31;
        public float m32;
        public float m33;

        public static Matrix4x4 identity
        {
            get
            {
                return new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };
            }
        }

        /// <summary>
        /// Unlike Unity, where this indexer can also set an element, this stub only reads one. It
        /// also checks only the flat index row * 4 + column, so a row or column outside 0 to 3 can
        /// still reach an element: row 0, column 5 gives index 5, which is m11. Unity instead
        /// computes row + column * 4, which is 20 here, and throws IndexOutOfRangeException.
        /// </summary>
        public float this[int row, int column]
        {
            get
            {
                switch ((row * 4) + column)
                {
                    case 0: return this.m00;
                    case 1: return this.m01;
                    case 2: return this.m02;
                    case 3: return this.m03;
                    case 4: return this.m10;
                    case 5: return this.m11;
                    case 6: return this.m12;
                    case 7: return this.m13;
                    case 8: return this.m20;
                    case 9: return this.m21;
                    case 10: return this.m22;
                    case 11: return this.m23;
                    case 12: return this.m30;
                    case 13: return this.m31;
                    case 14: return this.m32;
                    case 15: return this.m33;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }

        public static Matrix4x4 operator *(Matrix4x4 left, Matrix4x4 right)
        {
            float[] values = new float[16];
            for (int row = 0; row < 4; row++)
            {
                for (int column = 0; column < 4; column++)
                {
                    for (int index = 0; index < 4; index++)
                    {
                        values[(row * 4) + column] += left[row, index] * right[index, column];
                    }
                }
            }

            return new Matrix4x4
            {
                m00 = values[0], m01 = values[1], m02 = values[2], m03 = values[3],
                m10 = values[4], m11 = values[5], m12 = values[6], m13 = values[7],
                m20 = values[8], m21 = values[9], m22 = values[10], m23 = values[11],
                m30 = values[12], m31 = values[13], m32 = values[14], m33 = values[15],
            };
        }

        /// <summary>
        /// Scales, then rotates, then moves.
        /// </summary>
        public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            Vector3 right = rotation * new Vector3(scale.x, 0f, 0f);
            Vector3 up = rotation * new Vector3(0f, scale.y, 0f);
            Vector3 forward = rotation * new Vector3(0f, 0f, scale.z);
            return new Matrix4x4
            {
                m00 = right.x, m01 = up.x, m02 = forward.x, m03 = position.x,
                m10 = right.y, m11 = up.y, m12 = forward.y, m13 = position.y,
                m20 = right.z, m21 = up.z, m22 = forward.z, m23 = position.z,
                m33 = 1f,
            };
        }

        /// <summary>
        /// Transforms a point, with the projective divide.
        /// </summary>
        public Vector3 MultiplyPoint(Vector3 point)
        {
            float w = (this.m30 * point.x) + (this.m31 * point.y) + (this.m32 * point.z) + this.m33;
            return new Vector3(
                ((this.m00 * point.x) + (this.m01 * point.y) + (this.m02 * point.z) + this.m03) / w,
                ((this.m10 * point.x) + (this.m11 * point.y) + (this.m12 * point.z) + this.m13) / w,
                ((this.m20 * point.x) + (this.m21 * point.y) + (this.m22 * point.z) + this.m23) / w);
        }
    }
}
