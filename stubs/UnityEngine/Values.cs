// Stand-in for the Unity engine (UnityEngine): values, time, input, logging, the application and the camera.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);

        /// Moves towards the target as a critically damped spring that takes about smoothTime to get there.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            // maxSpeed is ignored here, unlike Unity, which limits the step to maxSpeed times
            // smoothTime and keeps the result from overshooting the target.
            float omega = 2f / smoothTime, x = omega * deltaTime;
            float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            Vector3 change = current - target;
            Vector3 temp = (currentVelocity + change * omega) * deltaTime;
            currentVelocity = (currentVelocity - temp * omega) * decay;
            return target + (change + temp) * decay;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);

        public static Color operator +(Color p, Color q) => new Color(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
        public static Color operator -(Color p, Color q) => new Color(p.r - q.r, p.g - q.g, p.b - q.b, p.a - q.a);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static float Round(float f) => MathF.Round(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// A fixed step a frame, so a run gives the same result each time.
    public static class Time
    {
        public static float timeScale = 1;
        public static float time;
        /// <summary>
        /// Unity's deltaTime is the measured length of the last frame, while this stub always gives
        /// 0.02 seconds times timeScale.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
        public static float fixedDeltaTime => 0.02f;
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();
        public static void Log(object message)
        {
            if (unityLogger.logEnabled) Console.WriteLine(message);
        }
    }

    public enum KeyCode { None, Escape, Space, Return }

    public static class Input
    {
        internal static System.Collections.Generic.HashSet<KeyCode> pressed = new(), down = new(), up = new();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        internal static void Next()
        {
            up = down;
            down = pressed;
            pressed = new();
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static void OpenURL(string url) => Console.WriteLine("[Application] open " + url);

        /// <summary>
        /// In a built player Unity closes the application, while this stub only prints a line and
        /// sets a flag.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("[Application] quit");
            Engine.quit = true;
        }
    }

    /// Java calls are not made here: the platform is never Android.
    public class AndroidJavaObject
    {
        public T Call<T>(string methodName, params object[] args) => default;
        public T GetStatic<T>(string fieldName) => default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    /// An orthographic camera: world units around its position map to the screen.
    public class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera, while this stub returns
        /// whatever camera the object search finds, with no check of the tag.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float k = Screen.height / (2 * orthographicSize);
            Vector3 d = p - transform.position;
            return new Vector3(d.x * k + Screen.width / 2f, d.y * k + Screen.height / 2f, d.z);
        }
    }
}
