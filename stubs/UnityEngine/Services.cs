// Stand-in for the Unity engine, written for this project from what its scripts call: time, input,
// saved settings, level loading, screen and camera, and components that would draw or play (they
// keep their settings; nothing is drawn or played). Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1f;
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        /// <summary>
        /// What the host set for this frame.
        /// </summary>
        public static Touch[] touches { get; internal set; } = new Touch[0];
    }

    /// <summary>
    /// Kept in memory.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application
    {
        /// <summary>
        /// At the end of the frame, every object not kept by DontDestroyOnLoad goes and the scene that
        /// the host registered under index is built.
        /// </summary>
        public static void LoadLevel(int index) { Engine.RequestLoad(index); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// The live camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public class Material
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);
        public Vector2 mainTextureOffset;

        public Material() { }

        public Material(Material source)
        {
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();

        [NonSerialized]
        private Material instance;

        /// <summary>
        /// This renderer's own copy of its shared material, made at the first read.
        /// </summary>
        public Material material
        {
            get { return instance ?? (instance = new Material(sharedMaterial)); }
            set { instance = sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public enum TextureWrapMode { Clamp }
    public enum FilterMode { Bilinear }

    public class Texture
    {
        public int width;
        public int height;
        public int anisoLevel;
        public TextureWrapMode wrapMode;
        public FilterMode filterMode;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Takes the size from a PNG's header; false for other data.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(signature))
                return false;
            width = (int)System.Buffers.Binary.BinaryPrimitives.ReadUInt32BigEndian(data.AsSpan(16));
            height = (int)System.Buffers.Binary.BinaryPrimitives.ReadUInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }

    public class AudioClip { }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    /// <summary>
    /// Keeps its settings and plays nothing.
    /// </summary>
    public class AudioSource : Component
    {
        public float volume = 1f;
        public float pitch = 1f;

        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
