// Plain stand-in for XNA Game Studio 3.1 on the Xbox 360 (see README): the vectors, matrices,
// rectangles and angle helpers, with the same math and row-vector convention as XNA.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>A two-component vector.</summary>
    public struct Vector2
    {
        /// <summary>The components.</summary>
        public float X, Y;

        /// <summary>The vector (0, 0).</summary>
        public static readonly Vector2 Zero = new Vector2(0, 0);

        /// <summary>Makes a vector from its components.</summary>
        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        /// <summary>Adds two vectors.</summary>
        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X + b.X, a.Y + b.Y);
        }

        /// <summary>Subtracts one vector from another.</summary>
        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X - b.X, a.Y - b.Y);
        }
    }

    /// <summary>A three-component vector.</summary>
    public struct Vector3
    {
        /// <summary>The components.</summary>
        public float X, Y, Z;

        /// <summary>The vector (0, 0, 0).</summary>
        public static readonly Vector3 Zero = new Vector3(0, 0, 0);

        /// <summary>The vector (0, 1, 0).</summary>
        public static readonly Vector3 Up = new Vector3(0, 1, 0);

        /// <summary>Makes a vector from its components.</summary>
        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>Adds two vectors.</summary>
        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        /// <summary>Subtracts one vector from another.</summary>
        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        /// <summary>Gives the vector scaled to length 1.</summary>
        public static Vector3 Normalize(Vector3 value)
        {
            float length = (float)Math.Sqrt(Dot(value, value));
            return new Vector3(value.X / length, value.Y / length, value.Z / length);
        }

        /// <summary>Gives the cross product of two vectors.</summary>
        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        /// <summary>Gives the dot product of two vectors.</summary>
        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }
    }

    /// <summary>A 4x4 matrix in XNA's row-vector convention (v' = v * M, translation in M41..M43).</summary>
    public struct Matrix
    {
        /// <summary>Row 1.</summary>
        public float M11, M12, M13, M14;

        /// <summary>Row 2.</summary>
        public float M21, M22, M23, M24;

        /// <summary>Row 3.</summary>
        public float M31, M32, M33, M34;

        /// <summary>Row 4.</summary>
        public float M41, M42, M43, M44;

        /// <summary>The identity matrix.</summary>
        public static readonly Matrix Identity = new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 };

        /// <summary>The translation part (M41, M42, M43).</summary>
        public Vector3 Translation => new Vector3(M41, M42, M43);

        /// <summary>Makes a rotation around the z axis.</summary>
        public static Matrix CreateRotationZ(float radians)
        {
            float c = (float)Math.Cos(radians);
            float s = (float)Math.Sin(radians);
            Matrix m = Identity;
            m.M11 = c;
            m.M12 = s;
            m.M21 = -s;
            m.M22 = c;
            return m;
        }

        /// <summary>Makes a translation.</summary>
        public static Matrix CreateTranslation(Vector3 position)
        {
            Matrix m = Identity;
            m.M41 = position.X;
            m.M42 = position.Y;
            m.M43 = position.Z;
            return m;
        }

        /// <summary>Makes a right-handed view matrix looking from a position at a target.</summary>
        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            Vector3 z = Vector3.Normalize(cameraPosition - cameraTarget);
            Vector3 x = Vector3.Normalize(Vector3.Cross(cameraUpVector, z));
            Vector3 y = Vector3.Cross(z, x);
            return new Matrix
            {
                M11 = x.X, M12 = y.X, M13 = z.X,
                M21 = x.Y, M22 = y.Y, M23 = z.Y,
                M31 = x.Z, M32 = y.Z, M33 = z.Z,
                M41 = -Vector3.Dot(x, cameraPosition),
                M42 = -Vector3.Dot(y, cameraPosition),
                M43 = -Vector3.Dot(z, cameraPosition),
                M44 = 1
            };
        }

        /// <summary>Makes a right-handed perspective projection from a vertical field of view.</summary>
        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio,
            float nearPlaneDistance, float farPlaneDistance)
        {
            float yScale = 1f / (float)Math.Tan(fieldOfView * 0.5f);
            return new Matrix
            {
                M11 = yScale / aspectRatio,
                M22 = yScale,
                M33 = farPlaneDistance / (nearPlaneDistance - farPlaneDistance),
                M34 = -1,
                M43 = nearPlaneDistance * farPlaneDistance / (nearPlaneDistance - farPlaneDistance)
            };
        }

        /// <summary>Multiplies two matrices (a then b).</summary>
        public static Matrix operator *(Matrix a, Matrix b)
        {
            Matrix r;
            Transform(a.M11, a.M12, a.M13, a.M14, b, out r.M11, out r.M12, out r.M13, out r.M14);
            Transform(a.M21, a.M22, a.M23, a.M24, b, out r.M21, out r.M22, out r.M23, out r.M24);
            Transform(a.M31, a.M32, a.M33, a.M34, b, out r.M31, out r.M32, out r.M33, out r.M34);
            Transform(a.M41, a.M42, a.M43, a.M44, b, out r.M41, out r.M42, out r.M43, out r.M44);
            return r;
        }

        /// <summary>Multiplies the row vector (x, y, z, w) by a matrix.</summary>
        internal static void Transform(float x, float y, float z, float w, Matrix m,
            out float rx, out float ry, out float rz, out float rw)
        {
            rx = x * m.M11 + y * m.M21 + z * m.M31 + w * m.M41;
            ry = x * m.M12 + y * m.M22 + z * m.M32 + w * m.M42;
            rz = x * m.M13 + y * m.M23 + z * m.M33 + w * m.M43;
            rw = x * m.M14 + y * m.M24 + z * m.M34 + w * m.M44;
        }
    }

    /// <summary>An integer rectangle.</summary>
    public struct Rectangle
    {
        /// <summary>The top left corner and the size.</summary>
        public int X, Y, Width, Height;

        /// <summary>Makes a rectangle from its corner and size.</summary>
        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>The x of the left edge.</summary>
        public int Left => X;

        /// <summary>The y of the top edge.</summary>
        public int Top => Y;
    }

    /// <summary>Angle constants and conversions.</summary>
    public static class MathHelper
    {
        /// <summary>The number pi.</summary>
        public const float Pi = (float)Math.PI;

        /// <summary>Pi divided by four.</summary>
        public const float PiOver4 = (float)(Math.PI / 4);

        /// <summary>Converts degrees to radians.</summary>
        public static float ToRadians(float degrees)
        {
            return degrees * (Pi / 180f);
        }
    }
}
