// Stand-in of Prime31's Facebook plug-in for Android (FacebookAndroid, Facebook, FacebookManager,
// FacebookEventListener): a sign-in stand-in. login opens a session with a made-up access token and raises
// sessionOpenedEvent; posts are only logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FacebookSessionDefaultAudience { EVERYONE }

public class FacebookManager : MonoBehaviour
{
    public static event Action sessionOpenedEvent;
    public static event Action<P31Error> loginFailedEvent;
    public static event Action reauthorizationSucceededEvent;
    public static event Action<P31Error> reauthorizationFailedEvent;

    internal static void SessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
    internal static void ReauthorizationSucceeded() { if (reauthorizationSucceededEvent != null) reauthorizationSucceededEvent(); }
    internal static void ReauthorizationFailed() { if (reauthorizationFailedEvent != null) reauthorizationFailedEvent(new P31Error()); }
}

// Prime31's sample listener only logs the manager's events; the stand-ins log their work themselves.
public class FacebookEventListener : MonoBehaviour { }

public class FacebookAndroid
{
    static string sToken;

    public static void init(bool printDebug) { Debug.Log("FacebookAndroid.init"); }

    /// <summary>
    /// The session opens with no sign-in screen shown, whereas Prime31's login asks the user to
    /// sign in and can raise loginFailedEvent, which this stub never raises.
    /// </summary>
    public static void login()
    {
        Debug.Log("FacebookAndroid.login");
        PluginQueue.Run(() =>
        {
            sToken = "STANDIN" + Guid.NewGuid().ToString("N");
            Facebook.instance.accessToken = sToken;
            FacebookManager.SessionOpened();
        });
    }

    public static void logout() { Debug.Log("FacebookAndroid.logout"); sToken = null; }

    public static bool isSessionValid() { return sToken != null; }

    public static string getAccessToken() { return sToken ?? string.Empty; }

    public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
    {
        Debug.Log("FacebookAndroid.reauthorizeWithPublishPermissions " + string.Join(",", permissions));
        PluginQueue.Run(() =>
        {
            if (sToken == null) { FacebookManager.ReauthorizationFailed(); return; }
            Facebook.instance.accessToken = sToken;
            FacebookManager.ReauthorizationSucceeded();
        });
    }

    /// <summary>
    /// Only logged here; Prime31's plug-in shows Facebook's share dialog on the device.
    /// </summary>
    public static void showFacebookShareDialog(Dictionary<string, object> parameters)
    {
        Debug.Log("FacebookAndroid.showFacebookShareDialog " + string.Join(", ", parameters));
    }
}

public class Facebook
{
    static Facebook sInstance;

    public static Facebook instance { get { if (sInstance == null) sInstance = new Facebook(); return sInstance; } }

    public string accessToken { get; set; }

    public void postMessageWithLink(string message, string link, string linkName, Action<string, object> completionHandler)
    {
        Post("message \"" + message + "\" link " + link + " \"" + linkName + "\"", completionHandler);
    }

    public void postImage(byte[] image, string message, Action<string, object> completionHandler)
    {
        Post("image of " + image.Length + " bytes \"" + message + "\"", completionHandler);
    }

    // A post needs the session's access token; it is logged, and answered with a post id.
    void Post(string iWhat, Action<string, object> iHandler)
    {
        Debug.Log("Facebook post: " + iWhat);
        bool aSignedIn = !string.IsNullOrEmpty(accessToken);
        PluginQueue.Run(() =>
        {
            if (iHandler == null) return;
            if (!aSignedIn) iHandler("no access token: not signed in", null);
            else iHandler(null, new Dictionary<string, object> { { "id", Guid.NewGuid().ToString("N") } });
        });
    }
}
