// Stand-in for Prime31's helper Prime31.Utils (logObject prints an object as JSON) and its namespace P31.
using Newtonsoft.Json;
using UnityEngine;

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object obj)
        {
            Debug.Log(JsonConvert.SerializeObject(obj, Formatting.Indented));
        }
    }
}

namespace P31
{
    /// <summary>The plugin's namespace, which the game imports; nothing in it is called.</summary>
    public static class P31Info
    {
        public const string Name = "billing stand-in";
    }
}
