// Stand-in of Kogarasi's unity-webview (WebViewBehavior, Kogarasi.WebView.IWebViewCallback): no page is shown;
// it logs what it was asked.
using UnityEngine;

namespace Kogarasi.WebView
{
    public interface IWebViewCallback
    {
        void onLoadStart(string url);
        void onLoadFinish(string url);
        void onLoadFail(string url);
    }
}

public class WebViewBehavior : MonoBehaviour
{
    Kogarasi.WebView.IWebViewCallback mCallback;

    public void LoadURL(string url) { Debug.Log("WebView.LoadURL " + url); }

    public void SetMargins(int left, int top, int right, int bottom) { Debug.Log("WebView.SetMargins " + left + "," + top + "," + right + "," + bottom); }

    public void SetVisibility(bool visibility) { Debug.Log("WebView.SetVisibility " + visibility); }

    /// <summary>
    /// Kept but never called here, so no load start, finish or failure reaches the callback, unlike
    /// the plugin, which reports page loads through it.
    /// </summary>
    public void setCallback(Kogarasi.WebView.IWebViewCallback callback) { mCallback = callback; }
}
