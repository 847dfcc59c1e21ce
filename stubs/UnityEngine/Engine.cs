// Stand-in for the Unity engine's services and plain components, which are not in this repository:
// Time, Input, PlayerPrefs (in memory), Application, Animator, audio, renderer data, colliders and the
// Inspector attributes. Members the host sets are marked so; there is no rendering, sound or physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        static readonly HashSet<string> keysDown = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// An unknown key name reads as not pressed here, while Unity's Input.GetKeyDown throws an
        /// ArgumentException for it.
        /// </summary>
        public static bool GetKeyDown(string name) { return keysDown.Contains(name); }

        /// <summary>
        /// An axis that was never set reads as 0 here, while Unity throws an ArgumentException for
        /// an axis not set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0; }

        // The host's part: a key that goes down this frame, and an axis's value until set again.
        public static void SetKeyDown(string name) { keysDown.Add(name); }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void EndFrame() { keysDown.Clear(); }

        internal static void Clear() { keysDown.Clear(); axes.Clear(); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object value) && value is int i ? i : defaultValue; }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object value) && value is string s ? s : defaultValue; }

        public static void SetString(string key, string value) { values[key] = value; }

        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application
    {
        public static string identifier { get; set; } = "";

        // Recorded for the host: the level asked for and the address opened.
        public static int loadedLevel { get; internal set; }
        public static string openedURL { get; internal set; }

        public static void LoadLevel(int index) { loadedLevel = index; }

        public static void OpenURL(string url) { openedURL = url; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        string state = "";

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }

        // A trigger is a bool parameter that stays set here, as no state machine consumes it.
        public void SetTrigger(string name) { bools[name] = true; }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name) { return floats.TryGetValue(name, out float value) ? value : 0; }

        public void Play(string stateName) { state = stateName; }

        /// <summary>
        /// layerIndex is ignored, so every layer reports the last state passed to Play, whereas
        /// Unity gives each layer its own state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;

        public AnimatorStateInfo(string stateName) { this.stateName = stateName; }

        public bool IsName(string name) { return name == stateName; }
    }

    public class AnimationEvent
    {
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        // The clips played, in order, for the host to read.
        public readonly List<AudioClip> playedClips = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            if (isActiveAndEnabled) playedClips.Add(clip);
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, while Unity's Shader.Find returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Color color { get; set; }
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation { get; set; }
    }

    public class Collision
    {
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }

        public GameObject gameObject { get; private set; }
    }

    public class Sprite : Object
    {
    }

    public struct LayerMask
    {
        public int value;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
