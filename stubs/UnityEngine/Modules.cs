// Stand-in for the rest of the UnityEngine API that the scripts call: assets, rendering components, physics,
// input, clock, screen, console, resources, data folder and JsonUtility. Not Unity: plain working replacements.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
        internal override string Describe() => $"alpha={alpha:0.##}";
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// Divides the world point by the fixed 1920×1080 screen size and ignores this camera's
        /// position and projection, unlike Unity, which maps the point through the camera.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
    }

    public enum ForceMode { Force = 0 }

    // Forces and linear damping integrated each frame, moving the transform; the mass is 1.
    public class Rigidbody : Component
    {
        private Vector3 force;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float linearDamping { get; set; }
        public Vector3 linearVelocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode) => this.force = this.force + force;

        /// <summary>
        /// Gravity is never applied here, whatever useGravity says, and angularVelocity never turns
        /// the transform, unlike Unity's Rigidbody, which does both.
        /// </summary>
        internal override void Step()
        {
            if (isKinematic)
                return;
            linearVelocity = (linearVelocity + force * Time.deltaTime) * Mathf.Clamp(1f - linearDamping * Time.deltaTime, 0f, 1f);
            force = Vector3.zero;
            transform.position = transform.position + linearVelocity * Time.deltaTime;
        }
    }

    public class AudioSource : Behaviour
    {
        public float pitch { get; set; } = 1f;
        internal override string Describe() => $"pitch={pitch:0.##}";
    }

    public enum KeyCode { Return = 13, Escape = 27, Space = 32, RightArrow = 275, LeftArrow = 276 }

    // Set by the command loop: a key or the mouse button is down for one frame; the axes are the mouse's move in it.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown;
        internal static Vector3 mouseDelta;
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>
        /// Only button 0 can read as down, unlike Unity, where buttons 1 and 2 are read too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseDelta.x : axisName == "Mouse Y" ? mouseDelta.y : 0f;
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 s per frame, unlike Unity, where deltaTime is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    // Prefabs registered by the host, kept outside the scene.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object asset) ? asset as T : null;
    }

    public static class Application
    {
        // The data folder: the PERSISTENT_DATA_PATH environment variable, else the user's local data folder; made when missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Program");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    // Newtonsoft.Json, writing and reading public and [SerializeField] fields only, never properties, without constructors.
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) => JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        private class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized)
                    .Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (contract.DefaultCreator == null)
                {
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }
        }
    }

    public static class RectTransformUtility
    {
        // The point less the rect's world position.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Ignores the camera and the rect's pivot, rotation and scale, and always returns
            // true, unlike Unity, which returns false when the point cannot reach the rect's
            // plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.Rendering
{
    public static class GraphicsSettings { }
}
