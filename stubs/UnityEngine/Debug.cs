// Stand-in of UnityEngine.Debug (Unity 4): prints to the console.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object iMessage) { System.Console.WriteLine(iMessage); }
        public static void LogWarning(object iMessage) { System.Console.WriteLine("Warning: " + iMessage); }
        public static void LogError(object iMessage) { System.Console.Error.WriteLine("Error: " + iMessage); }
    }
}
