// Stand-in for the Unity engine (not Unity itself): values, assets, sound, animation, UI texts,
// time and JSON, each with only the members the game calls.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 forward => new Vector3(0, 0, 1);
    }

    /// <summary>
    /// Equality is exact for each component here, while Unity's Quaternion == compares
    /// approximately.
    /// </summary>
    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            return From(System.Numerics.Quaternion.CreateFromAxisAngle(new System.Numerics.Vector3(axis.x, axis.y, axis.z), angle * MathF.PI / 180));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return From(new System.Numerics.Quaternion(a.x, a.y, a.z, a.w) * new System.Numerics.Quaternion(b.x, b.y, b.z, b.w));
        }

        private static Quaternion From(System.Numerics.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Component
    {
        public bool mute;
        public AudioClip lastClip;

        public void PlayOneShot(AudioClip clip)
        {
            // A muted source leaves lastClip unchanged, while Unity still plays the clip, only
            // silently.
            if (!mute) { lastClip = clip; }
        }
    }

    public class Animator : Component
    {
        public string state;
        public float normalizedTime;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            this.normalizedTime = normalizedTime;
        }
    }

    public class Animation : Component
    {
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Time
    {
        /// <summary>
        /// This is a fixed 0.02 seconds per frame, while Unity's value changes from frame to frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    /// <summary>Public fields to JSON and back.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes public properties, while Unity's JsonUtility ignores
        /// properties.
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public static class Application
    {
        /// <summary>Set by the start: the folder this stand-in writes the player's files to.</summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.GetTempPath();
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Toggle : Component
    {
        public bool isOn;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }

    public class TMP_InputField : UnityEngine.Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The name of the scene last loaded, in place of loading it.</summary>
        public static string loadedScene;

        public static void LoadScene(string sceneName) => loadedScene = sceneName;
    }
}

namespace UnityEngine.Networking
{
    /// <summary>A real HTTP form POST, sent when SendWebRequest is called; the coroutine goes on a step later.</summary>
    public class UnityWebRequest
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        private static readonly System.Net.Http.HttpClient client = new System.Net.Http.HttpClient();
        private string url;
        private WWWForm form;
        public Result result;
        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Post(string uri, WWWForm form) => new UnityWebRequest { url = uri, form = form };

        public YieldInstruction SendWebRequest()
        {
            // The request completes inside this call and blocks the frame, while Unity sends it in
            // the background and returns an async operation.
            try
            {
                var reply = client.PostAsync(url, new System.Net.Http.FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                downloadHandler.text = reply.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                result = reply.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                error = reply.IsSuccessStatusCode ? null : "HTTP " + (int)reply.StatusCode + " " + downloadHandler.text;
            }
            catch (System.Net.Http.HttpRequestException e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
            return new YieldInstruction();
        }
    }

    public class DownloadHandler
    {
        public string text;
    }
}
