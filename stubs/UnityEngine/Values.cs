// Stand-in for the Unity engine, which is not on these machines: vectors, colours, rotation about z,
// Mathf, Random, Time, Input, Application and the script attributes.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public static readonly Vector2 zero = new Vector2(0, 0), up = new Vector2(0, 1);

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude
        {
            get { return (float)System.Math.Sqrt(x * x + y * y); }
        }

        public Vector2 normalized
        {
            // A zero vector divides by zero here and gives NaN, where Unity returns the zero
            // vector.
            get { return this * (1 / magnitude); }
        }

        public static float SignedAngle(Vector2 from, Vector2 to)
        {
            return (float)System.Math.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) * Mathf.Rad2Deg;
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }

        public override string ToString()
        {
            return string.Format("({0:F2}, {1:F2})", x, y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3(0, 0), one = new Vector3(1, 1, 1), forward = new Vector3(0, 0, 1);

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Mathf.Clamp01(t);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString()
        {
            return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2}, {3})", x, y, z, w);
        }
    }

    // Only the angle about z, in degrees.
    public struct Quaternion
    {
        float z;
        public static readonly Quaternion identity = new Quaternion();

        public static Quaternion Euler(float x, float y, float z)
        {
            // The x and y angles are dropped, where Unity keeps a full 3D rotation.
            return new Quaternion { z = z };
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            return Euler(0, 0, angle * axis.z);
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, (z % 360 + 360) % 360); }
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString()
        {
            return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)System.Math.PI / 180, Rad2Deg = 180 / (float)System.Math.PI;

        public static float Abs(float f) { return System.Math.Abs(f); }
        public static float Sign(float f) { return f >= 0 ? 1 : -1; }
        public static float Pow(float f, float p) { return (float)System.Math.Pow(f, p); }
        public static float Sin(float f) { return (float)System.Math.Sin(f); }
        public static float Cos(float f) { return (float)System.Math.Cos(f); }
        public static float Min(float a, float b) { return System.Math.Min(a, b); }
        public static float Max(float a, float b) { return System.Math.Max(a, b); }
        public static int Clamp(int value, int min, int max) { return System.Math.Min(System.Math.Max(value, min), max); }
        public static float Clamp01(float value) { return System.Math.Min(System.Math.Max(value, 0), 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * random.Next(1000001) / 1000000f;
        }

        // The end is excluded.
        public static int Range(int min, int max)
        {
            return min < max ? random.Next(min, max) : min;
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/60 s each frame, where Unity measures each frame's real time.
        /// </summary>
        public static float deltaTime = 1f / 60;
        public static float time;
    }

    public static class Input
    {
        public static bool GetButtonDown(string buttonName)
        {
            // An unknown button gives false here and an unknown axis gives 0, where Unity throws
            // for names not set up in the Input Manager.
            return Engine.pressed.Contains(buttonName);
        }

        public static float GetAxisRaw(string axisName)
        {
            return Engine.axes.TryGetValue(axisName, out float value) ? value : 0;
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            // Only sets a flag on Engine, where Unity closes the player.
            Engine.quit = true;
        }
    }

    public class ExecuteInEditMode : System.Attribute
    {
    }

    public class SerializeField : System.Attribute
    {
    }

    public class RangeAttribute : System.Attribute
    {
        /// <summary>
        /// The bounds are discarded, where Unity keeps them in its min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }
}
