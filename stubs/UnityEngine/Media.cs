// Stand-in for the Unity engine (UnityEngine): downloads, images, sounds, scene loading and saved data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// A real HTTP GET (HttpClient honours http_proxy), finished when made; the coroutine goes on next frame.
    public class WWW : CustomYieldInstruction
    {
        static HttpClient http;
        readonly string url;

        public string text { get; } = "";
        public byte[] bytes { get; } = new byte[0];
        public string error { get; }
        public override bool keepWaiting => false;

        public WWW(string url)
        {
            this.url = url;
            try
            {
                http ??= new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                var response = http.GetAsync(url).Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                else
                {
                    bytes = response.Content.ReadAsByteArrayAsync().Result;
                    text = Encoding.UTF8.GetString(bytes);
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        /// <summary>
        /// Only stores the bytes and names the texture after the URL's last path segment, while
        /// width and height keep their constructor values; Unity decodes the image and resizes the
        /// texture to fit it.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            texture.bytes = bytes;
            texture.name = url.Substring(url.LastIndexOf('/') + 1);
        }
    }

    public class Texture2D : Object
    {
        internal byte[] bytes;
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect and the pivot are ignored here, whereas Unity cuts the sprite to the rect and
        /// places it around the pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// Plays while a clip lasts; prints the clip that the user hears.
    public class AudioSource : Component
    {
        float until;
        public float spatialBlend { get; set; }
        public bool playOnAwake { get; set; }
        public float volume { get; set; }
        public bool loop { get; set; }
        public bool isPlaying => Time.time < until;

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("[Audio] " + clip.name);
            until = Math.Max(until, Time.time + clip.length);
        }

        public void Stop() => until = 0;
    }

    /// A scene load that climbs over frames to 0.9 and loads once allowSceneActivation is true.
    public class AsyncOperation
    {
        internal string scene;
        public float progress { get; private set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Advance()
        {
            if (progress < 0.9f) progress += 0.1f;
            if (progress >= 0.9f && allowSceneActivation) Engine.pendingScene = scene;
        }
    }

    /// Kept in PlayerPrefs.json in the working directory, so a second start sees what the first saved.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.json";

        class Saved
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Saved saved;
        static Saved Data => saved ??= File.Exists(file) ? JsonUtility.FromJson<Saved>(File.ReadAllText(file)) : new Saved();

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Data.ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Data.strings[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            saved = new Saved();
            Save();
        }

        /// <summary>
        /// The file is rewritten on every set and on DeleteAll, whereas Unity writes to disk on
        /// PlayerPrefs.Save or when the application quits.
        /// </summary>
        static void Save() => File.WriteAllText(file, JsonUtility.ToJson(Data));
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json serializes dictionaries here, which Unity's JsonUtility cannot do.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
