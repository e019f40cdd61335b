// Stand-in for the game engine's services (log, time, input, storage, assets, device, Android bridge):
// not the engine itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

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

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float time;
        public static float realtimeSinceStartup;
    }

    public struct Touch
    {
        public int fingerId;
    }

    public static class Input
    {
        internal static bool tapped;
        internal static bool down;

        public static Touch[] touches { get { return down ? new[] { new Touch() } : new Touch[0]; } }

        public static bool GetMouseButtonDown(int button)
        {
            return down && button == 0;
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.json beside the build, read at first use and written on each change;
    /// a missing key reads 0 or "".
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlayerPrefs.json");
        private static Dictionary<string, object> prefs;

        private static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(file)
                        ? JObject.Parse(File.ReadAllText(file)).Properties().ToDictionary(p => p.Name,
                            p => p.Value.Type == JTokenType.Integer ? (object)p.Value.Value<int>() : p.Value.Value<string>())
                        : new Dictionary<string, object>();
                return prefs;
            }
        }

        public static int GetInt(string key)
        {
            object value;
            return Prefs.TryGetValue(key, out value) && value is int ? (int)value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            Save();
        }

        public static string GetString(string key)
        {
            object value;
            return Prefs.TryGetValue(key, out value) && value is string ? (string)value : "";
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        private static void Save()
        {
            File.WriteAllText(file, JsonConvert.SerializeObject(prefs));
        }
    }

    /// <summary>
    /// A GameObject is the prefab registered under the path; other assets are blank placeholders.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return (T)(Object)Engine.Prefab(path);
            // Any path gives a new object here, even one with no asset behind it, while Unity's
            // Resources.Load returns null.
            var asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = path;
            return asset;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>
        /// A settable field fixed at ReachableViaLocalAreaNetwork, while Unity's read-only property
        /// reports the device's current network.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Always reports Android, whatever the host, so code that branches on the platform takes
        /// its Android path.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static string streamingAssetsPath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"); } }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Gives the host's machine name rather than the per-device identifier Unity computes.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    /// <summary>
    /// Calls, by reflection, the class in stubs/ whose full name is the Java class's name.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        protected Type type;
        private readonly object target;

        protected AndroidJavaObject()
        {
        }

        private AndroidJavaObject(object target)
        {
            this.target = target;
            type = target.GetType();
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            return Wrap<T>(type.GetField(fieldName).GetValue(null));
        }

        private object Invoke(string methodName, object[] args)
        {
            try
            {
                return type.GetMethod(methodName).Invoke(target, args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).target : a).ToArray());
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        private static T Wrap<T>(object value)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)(value == null ? null : new AndroidJavaObject(value)) : (T)value;
        }

        /// <summary>
        /// Does nothing here, since no Java reference is held, while in Unity it releases the
        /// underlying JNI reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            // A plain Exception carries the Java-style message here, while Unity raises an
            // AndroidJavaException.
            if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
        }
    }
}
