// Stand-ins of the Android services: Prime31's EtceteraAndroid (local notifications), FlurryAndroid (analytics),
// TapjoyAndroid (ads) with their sample listeners, and the Google Play expansion-file downloader.
// They do nothing visible and log what they were asked.
using System.IO;
using UnityEngine;

public class EtceteraAndroid
{
    static int sLastId;

    // Returns the notification's id, to cancel it with.
    public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
    {
        Debug.Log("EtceteraAndroid.scheduleNotification #" + (sLastId + 1) + " in " + secondsFromNow + " s: " + title + " / " + subtitle);
        return ++sLastId;
    }

    public static void cancelNotification(int notificationId) { Debug.Log("EtceteraAndroid.cancelNotification #" + notificationId); }
}

public class FlurryAndroid
{
    public static void onStartSession(string apiKey, bool initializeInUnityContext, bool enableTestAds, bool enableErrorReporting)
    {
        Debug.Log("FlurryAndroid.onStartSession");
    }

    public static void onEndSession() { Debug.Log("FlurryAndroid.onEndSession"); }
}

// Prime31's sample listener only logs Flurry's events.
public class FlurryAndroidEventListener : MonoBehaviour { }

public class TapjoyAndroid
{
    public static void init(string appId, string secretKey, bool enableLogging) { Debug.Log("TapjoyAndroid.init " + appId); }
}

// Prime31's sample listener only logs Tapjoy's events.
public class TapjoyAndroidEventListener : MonoBehaviour { }

public class GooglePlayDownloader
{
    public static string mAndroidKey;

    public static void SetGooglePlayDownloader() { Debug.Log("GooglePlayDownloader.SetGooglePlayDownloader"); }

    // The folder that holds the game's expansion (.obb) files.
    public static string GetExpansionFilePath() { return Path.Combine(Application.persistentDataPath, "obb"); }

    public static string GetMainOBBPath(string expansionFilePath) { return Obb(expansionFilePath, "main"); }

    public static string GetPatchOBBPath(string expansionFilePath) { return Obb(expansionFilePath, "patch"); }

    // The "<kind>.<version>.<package>.obb" file in the folder, null if there is none.
    static string Obb(string iDir, string iKind)
    {
        if (!Directory.Exists(iDir)) return null;
        string[] aFiles = Directory.GetFiles(iDir, iKind + ".*.obb");
        return aFiles.Length > 0 ? aFiles[0] : null;
    }
}
