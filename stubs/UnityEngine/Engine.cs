// A stand-in for the Unity engine's static services: input, the application, logging, random
// numbers, maths, resources and JSON, with only what the game's scripts call.
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Input
    {
        /// <summary>
        /// The buttons that the host pressed for the frame it is playing; it clears them after.
        /// </summary>
        public static readonly HashSet<string> ButtonsDown = new HashSet<string>();

        public static bool GetButtonDown(string buttonName)
        {
            return ButtonsDown.Contains(buttonName);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// One seeded generator, so one seed gives one sequence.
    /// </summary>
    public static class Random
    {
        private static System.Random s_generator = new System.Random();

        public static void InitState(int seed)
        {
            s_generator = new System.Random(seed);
        }

        /// <summary>
        /// Both ends are in.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * (float) (s_generator.Next() / (double) (int.MaxValue - 1));
        }

        /// <summary>
        /// The top end is out.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return s_generator.Next(minInclusive, maxExclusive);
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);

        public static float Max(float a, float b) => Math.Max(a, b);

        public static float Abs(float value) => Math.Abs(value);

        public static float Pow(float value, float power) => MathF.Pow(value, power);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/name.json beside the running assembly.
        /// </summary>
        public static T Load<T>(string path) where T : TextAsset, new()
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return new T { name = path, text = File.ReadAllText(file) };
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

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
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Mixes all four channels; an unset colour hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
        }

        public override bool Equals(object other)
        {
            return other is Color c && r == c.r && g == c.g && b == c.b && a == c.a;
        }
    }
}
