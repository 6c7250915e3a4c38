// Stand-in for the Unity engine (UnityEngine): meshes, renderers, resources, JSON, saved prefs and
// audio. The audio device is not rebuilt: a played clip prints its name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices = { }, normals = { };
        public Vector4[] tangents = { };
        public int[] triangles = { };
        public Color[] colors = { };
        public Vector2[] uv = { };

        public void Clear()
        {
            vertices = normals = new Vector3[0];
            tangents = new Vector4[0];
            triangles = new int[0];
            colors = new Color[0];
            uv = new Vector2[0];
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public Bounds bounds;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        // Reads Resources/<path>.json beside the program.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T : null;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    // A blank placeholder: a clip with a name and no sound.
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }
}
