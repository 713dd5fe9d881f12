// Stand-in for the Unity engine, part 1: its values and services, only what the game's scripts
// and the example call. Not the engine: nothing is drawn, physics is boxes under a point or
// touching, and PlayerPrefs is a text file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color Lerp(Color p, Color q, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(p.r + (q.r - p.r) * t, p.g + (q.g - p.g) * t, p.b + (q.b - p.b) * t, p.a + (q.a - p.a) * t);
        }
        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public enum KeyCode { Escape }

    // The example and the tests press and release here; each press lasts one frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool down, up;
        static KeyCode? key;
        /// <summary>
        /// Ignores which button is asked for, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetKeyDown(KeyCode code) => key == code;
        public static void Press(float x, float y) { mousePosition = new Vector3(x, y, 0); down = true; }
        public static void Release() => up = true;
        public static void Press(KeyCode code) => key = code;
        internal static void EndFrame() { down = up = false; key = null; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values; Unity reports the real screen size.
        /// </summary>
        public static int width = 500, height = 700;
    }

    public struct Ray { public Vector3 origin; }

    public struct RaycastHit { public Transform transform; }

    public static class Physics
    {
        // The enabled collider of a live object under the point, nearest the camera (lowest z).
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && c.Near(ray.origin, Vector3.zero) && (hit.transform == null || c.transform.position.z < hit.transform.position.z))
                    hit.transform = c.transform;
            return hit.transform != null;
        }
    }

    // Saved at each SetInt as key=value lines in the working folder.
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";
        static Dictionary<string, int> prefs;
        static Dictionary<string, int> Prefs => prefs ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key) => Prefs.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value));
        }
        public static void DeleteAll() { prefs = new Dictionary<string, int>(); File.Delete(path); }
    }

    // The scene registers its prefabs here by name.
    public static class Resources
    {
        public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        /// <summary>
        /// A name that is not registered throws here; Unity's Resources.Load returns null.
        /// </summary>
        public static Object Load(string path, Type type) => prefabs[path].GetComponent(type);
    }

    public static class Application
    {
        public static bool hasQuit;
        /// <summary>
        /// Only sets the flag that the example's loop reads; Unity ends the player.
        /// </summary>
        public static void Quit() => hasQuit = true;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        /// <summary>
        /// Prints the clip's name instead of playing it.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Empty: nothing is emitted or cleared, unlike Unity's particle system.
        /// </summary>
        public void Play() { }
        public void Clear() { }
    }

    public class Camera : Component
    {
        public static Camera main;
        public float orthographicSize = 5;
        /// <summary>
        /// The last camera constructed becomes main; Unity picks an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public Camera() { main = this; }
        float unit => 2 * orthographicSize / Screen.height;
        public Ray ScreenPointToRay(Vector3 p) =>
            new Ray { origin = transform.position + new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, 0) * unit };
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = (p - transform.position) * (1 / unit);
            return new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, d.z);
        }
    }
}
