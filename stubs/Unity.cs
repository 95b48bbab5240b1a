// Stand-in for the Unity engine: only what src/ calls.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public class MonoBehaviour
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public static class Time
    {
        /// <summary>
        /// Time.time here reads the clock on each call; in Unity it holds one value per frame.
        /// </summary>
        private static readonly DateTime _start = Process.GetCurrentProcess().StartTime;

        // Seconds since the game (this process) started.
        public static float time => (float)(DateTime.Now - _start).TotalSeconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        private Action<T> _listeners;

        public void AddListener(Action<T> listener) => _listeners += listener;
        public void Invoke(T arg) => _listeners?.Invoke(arg);
    }
}
