// Stand-ins for the rest of the Unity engine that the game's scripts call: the log, random
// numbers, the editor's context menu, the device id, and the sound, particle, renderer, physics
// and gizmo components. Sound, particles, renderers and gizmos draw or play nothing: a sound and a
// gizmo are written to the log.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static float Range(float min, float max)
        {
            return min + (float)_random.NextDouble() * (max - min);
        }

        public static float value
        {
            get { return (float)_random.NextDouble(); }
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenuAttribute : Attribute
    {
        public readonly string menuItem;

        public ContextMenuAttribute(string itemName)
        {
            menuItem = itemName;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This machine's id, the same on every run.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
        }
    }

    /// <summary>
    /// A named placeholder clip with no sound.
    /// </summary>
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        public AudioClip clip;

        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("PlayOneShot " + ((clip == null) ? "none" : clip.name) + " pitch " + pitch.ToString("F2") + " volume " + volume.ToString("F2"));
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Collider : Component
    {
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Debug.Log("Gizmos.DrawLine " + from + " " + to);
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
            Debug.Log("Gizmos.DrawRay " + from + " " + direction);
        }

        public static void DrawIcon(Vector3 center, string name)
        {
            Debug.Log("Gizmos.DrawIcon " + center + " " + name);
        }
    }
}
