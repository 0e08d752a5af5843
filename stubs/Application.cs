// Stand-in for the Unity engine: Screen, Time, Application.internetReachability, Debug, and the imported but unused UI namespaces.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity reports the real screen size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Time
    {
        public static float time { get { return (float)EngineLoop.time; } }
        public static float deltaTime { get { return EngineLoop.FrameTime * EngineLoop.timeScale; } }

        public static float timeScale
        {
            get { return EngineLoop.timeScale; }
            set { EngineLoop.timeScale = value; }
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        static NetworkReachability reachability = NetworkReachability.NotReachable;

        // These machines have no internet.
        public static NetworkReachability internetReachability { get { return reachability; } }

        // Stand-in only, for tests.
        public static void SetInternetReachability(NetworkReachability value)
        {
            reachability = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Messages go to standard error here, not to Unity's console and log file.
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }
}

namespace UnityEngine.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.EventSystems
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.SceneManagement
{
    internal static class NamespaceMarker
    {
    }
}
