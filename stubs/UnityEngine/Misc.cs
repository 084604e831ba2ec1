// Stands in for Unity 4's UnityEngine.Application, RuntimePlatform, Screen, SleepTimeout, Input, KeyCode, Profiler,
// QualitySettings, RenderSettings, FogMode, GUI, GUIStyle, GUIStyleState: they hold values and show nothing. GUI notes
// what OnGUI draws (buttons, text fields, labels); a button the host pressed returns true, a field takes the host's text.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer = 2, WindowsWebPlayer = 5, IPhonePlayer = 8, Android = 11 }

    public sealed class Application
    {
        internal static string sDataPath = "", sPersistentDataPath = "";
        /// <summary>
        /// Always reports Android and never the editor, wherever it runs; Unity reports the real
        /// platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static string absoluteURL => "";
        public static string dataPath => sDataPath;
        public static string persistentDataPath => sPersistentDataPath;
        public static string temporaryCachePath => sPersistentDataPath + "/cache";
        public static string streamingAssetsPath => sDataPath + "/StreamingAssets";
        public static void OpenURL(string iUrl) => Console.WriteLine("OpenURL: " + iUrl);
        public static void Quit() => PlayerLoop.QuitRequested = true;
    }

    public sealed class Screen
    {
        public static int width { get; private set; } = 640;
        public static int height { get; private set; } = 960;
        public static int sleepTimeout { get; set; } = -2;
        public static void SetResolution(int iWidth, int iHeight, bool iFullscreen, int iRefreshRate) { width = iWidth; height = iHeight; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum KeyCode { Escape = 27, P = 112, RightAlt = 307 }

    public sealed class Input
    {
        /// <summary>The host may move the pointer.</summary>
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetKey(KeyCode iKey) => PlayerLoop.sKeys.Contains(iKey);
        public static bool GetKeyDown(KeyCode iKey) => PlayerLoop.sKeysDown.Contains(iKey);
    }

    public sealed class Profiler
    {
        public static uint usedHeapSize => (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue);
        public static int GetRuntimeMemorySize(Object iObj) => iObj is Texture t ? t.width * t.height * 4 : 0;
    }

    public sealed class QualitySettings : Object
    {
        /// <summary>
        /// Always level 0, whatever Unity's quality settings would give.
        /// </summary>
        public static int GetQualityLevel() => 0;
    }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public sealed class RenderSettings : Object
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static float haloStrength { get; set; } = 0.5f;
        public static float flareStrength { get; set; } = 1f;
    }

    public sealed class GUI
    {
        public static bool Button(Rect iPosition, string iText)
        {
            PlayerLoop.sGuiDrawn.Add("button \"" + iText + "\"");
            if (iText != PlayerLoop.sGuiPress) return false;
            PlayerLoop.sGuiPress = null;
            return true;
        }
        /// <summary>
        /// Toggle returns the value it is given, so it never flips; in Unity a click on it switches
        /// the value.
        /// </summary>
        public static bool Toggle(Rect iPosition, bool iValue, string iText) => iValue;
        public static string TextField(Rect iPosition, string iText, int iMaxLength)
        {
            int aField = PlayerLoop.sGuiDrawn.FindAll(d => d.StartsWith("textfield")).Count + 1;
            if (PlayerLoop.sGuiTyped.Remove(aField, out string aTyped)) iText = aTyped;
            PlayerLoop.sGuiDrawn.Add("textfield " + aField + " \"" + iText + "\"");
            return iText;
        }
        /// <summary>
        /// Empty here; Unity draws the texture.
        /// </summary>
        public static void DrawTexture(Rect iPosition, Texture iImage) { }
        public static void Label(Rect iPosition, string iText) => PlayerLoop.sGuiDrawn.Add("label \"" + iText + "\"");
        public static void Label(Rect iPosition, string iText, GUIStyle iStyle) => Label(iPosition, iText);
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }
}
