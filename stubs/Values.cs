// Stand-in of the engine's value types and services: vectors, colours, Random, Mathf, Time,
// Screen, Input, Debug, Application and JsonUtility, and the plain components the game reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float k) => new Vector2(a.x * k, a.y * k);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        /// <summary>
        /// Only x and y are printed, with up to two decimals. Unity's Vector3 prints all three
        /// components.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
        public static Color operator +(Color p, Color q) => new Color(p.r + q.r, p.g + q.g, p.b + q.b) { a = p.a + q.a };
        public override string ToString() => $"({r:0.##}, {g:0.##}, {b:0.##})";
    }

    public static class Random
    {
        static readonly System.Random azar = new System.Random();

        /// <summary>min to max - 1, or min when the two are equal.</summary>
        public static int Range(int min, int max) => max > min ? azar.Next(min, max) : min;

        /// <summary>Between the two ends, in either order.</summary>
        public static float Range(float a, float b) => a + (float)azar.NextDouble() * (b - a);
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is fixed at 0.02 s here, so 50 frames make 1 s. In Unity it is the measured
        /// time of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Screen
    {
        /// <summary>
        /// The sizes are fixed in this stub. Unity reports the real screen or window size.
        /// </summary>
        public static int width => 800;
        public static int height => 480;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static readonly List<Touch> pending = new List<Touch>();
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount => touches.Length;
    }

    public class Camera
    {
        public static Camera main { get; } = new Camera();

        /// <summary>Screen and world coordinates are the same here.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Application
    {
        static string carpeta = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");

        /// <summary>
        /// This property is settable here, and Abrir points it at a fresh folder for each test.
        /// Unity's persistentDataPath is read-only.
        /// </summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(carpeta).FullName;
            set => carpeta = value;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions campos = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), campos);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, campos);
    }

    public class Light : Component
    {
        public Color color = new Color(1, 1, 1);
        public float intensity = 1;
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Component
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true once set in this stub. In Unity it turns false when the clip ends
        /// or is stopped.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    /// <summary>Plays once; its GameObject is removed after 1 s, as with the stop action Destroy.</summary>
    public class ParticleSystem : MonoBehaviour
    {
        void Awake() { Destroy(gameObject, 1); }
    }
}
