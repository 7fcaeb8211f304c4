// Plain stand-in of the BepInEx mod loader: only what the plug-in calls. Log lines go to the console.
using System;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// The real BepInPlugin keeps its guid, name and version as properties, while this stub
        /// drops them.
        /// </summary>
        public BepInPlugin(string guid, string name, string version) { }
    }

    public class PluginInfo
    {
        public string Location;
    }

    public class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        public PluginInfo Info => new PluginInfo { Location = GetType().Assembly.Location };
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        private readonly string source;
        internal ManualLogSource(string source) => this.source = source;
        public void LogInfo(object message) => Console.WriteLine($"[Info: {source}] {message}");
        public void LogError(object message) => Console.WriteLine($"[Error: {source}] {message}");
    }

    public static class Logger
    {
        public static ManualLogSource CreateLogSource(string source) => new ManualLogSource(source);
    }
}
