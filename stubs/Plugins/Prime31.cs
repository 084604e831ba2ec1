// Stand-in of the Prime31 plug-in base: Prime31.Utils, P31Error, the P31RestKit namespace.
using System.Collections;
using System.Linq;
using UnityEngine;

public class P31Error { }

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object iObj) { Debug.Log(Text(iObj)); }

        static string Text(object iObj)
        {
            if (iObj is string) return (string)iObj;
            if (iObj is IDictionary)
                return "{" + string.Join(", ", ((IDictionary)iObj).Keys.Cast<object>().Select(k => k + ": " + Text(((IDictionary)iObj)[k]))) + "}";
            if (iObj is IEnumerable)
                return "[" + string.Join(", ", ((IEnumerable)iObj).Cast<object>().Select(Text)) + "]";
            return iObj == null ? "null" : iObj.ToString();
        }
    }
}

namespace P31RestKit
{
    // The game imports this namespace and uses nothing from it.
    internal static class Namespace { }
}
