using UnityEngine;
using System.IO;
using System.Collections.Generic;


public class TGameEngine : MonoBehaviour
{
    public TGameMgr pGameMgr;
    public WebViewBehavior mWebView;

    /// <summary>
    /// Update forces a full garbage collection on each frame whose count is a multiple of this
    /// value, so 30 means frames 0, 30, 60 and so on; it must not be zero, or the modulo throws
    /// DivideByZeroException.
    /// </summary>
    public int m_FrameFreq = 30;

    // Use this for initialization
    void Start()
    {
        GGameEngine.Self = this;
        // Keeps the device screen from dimming or sleeping while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (DefineProgram.mbInternal_Use)
        {
            this.transform.AddComponent<FPS>();
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            this.transform.AddComponent<GoogleIABEventListener>();
            this.transform.AddComponent<DownloadObbExample>();
            //添加特阔廣告EventListener
            this.transform.AddComponent<TapjoyAndroidEventListener>();
            // Tapjoy is initialised only when an ID is configured.
            if (DefineProgram.mTapjoyID != string.Empty)
                TapjoyAndroid.init(DefineProgram.mTapjoyID, DefineProgram.mTapjoySecret, true);
            //添加Flurry
            this.transform.AddComponent<FlurryAndroidEventListener>();
            FlurryAndroid.onStartSession(DefineProgram.mFlurryKey, true, true, false);
            //添加Facebook
            this.transform.AddComponent<FacebookEventListener>();
            FacebookAndroid.init(true);
            // Logging out and clearing the access token makes each launch start with no Facebook
            // session.
            FacebookAndroid.logout();
            Facebook.instance.accessToken = string.Empty;
            //添加FortumoPay
            FortumoPay.Fortumo.EnablePaymentBroadcast("com.lorletix.PAYMENT_BROADCAST_PERMISSION");
            FortumoPay.Fortumo.SetLoggingEnabled(true);
            mWebView = this.transform.AddComponent<WebViewBehavior>();
        }
        
        RMSGlobal.SERVER_PATH = DefineProgram.mHttpWeb;
        GGameEngine.Mono = this;
        //初始化全域UI
        StartCoroutine(GGUIController.Init(this));
        //初始化遊戲管理者
        pGameMgr = new TGameMgr(this);
        // Init runs as a coroutine, so the manager is already assigned and ticked from Update
        // before Init has necessarily finished.
        StartCoroutine(pGameMgr.Init());
        GGameEngine.GameMgr = pGameMgr;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.frameCount % m_FrameFreq == 0)
        {
            System.GC.Collect();
        }

        float timeDelta = Time.deltaTime;
        if (pGameMgr != null) pGameMgr.Tick(timeDelta);
    }

    void OnApplicationPause(bool pause)
    {
        if (pGameMgr != null)
            pGameMgr.OnApplicationPause(pause);
    }
    
    void OnDestroy()
    {
        // Both null checks guard against teardown before the manager or its socket manager exists.
        if (pGameMgr != null && pGameMgr.pSocketMgr != null) 
            pGameMgr.pSocketMgr.DisConnect();
        FlurryAndroid.onEndSession();
    }
    
    void UpdateData()
    {
    }

    /// <summary>
    /// Merges the resource entries of every .txt file under Bundle/Txt/Android, subfolders
    /// included, into one RMSData and saves it.
    /// </summary>
    private static void SaveAllResMagData()
    {
        RMSData Data = new RMSData();
        string[] files = Directory.GetFiles(Application.dataPath + "/Bundle/Txt/Android/", "*.txt", SearchOption.AllDirectories);

        // With no files found, nothing is saved and only a log line is written.
        if (files.Length > 0)
        {
            RMSData TmpData = new RMSData();

            foreach (string File in files)
            {
                // The same TmpData is reused for every file, so it is cleared before each Load;
                // otherwise entries from earlier files would be passed to AddData again.
                TmpData.ResDataAy().Clear();
                TmpData.Load(File);

                foreach (KeyValuePair<string, ResData> aPair in TmpData.ResDataAy())
                {
                    Data.AddData(aPair.Key, aPair.Value);
                }
            }

            Data.Save();
            Debug.Log("SaveAllResData End~~!!");
        }
        else
        {
            Debug.Log("NO ResData ~~!!");
        }
    }
}

/// <summary>
/// Handles page load start, finish and failure by only logging the URL.
/// </summary>
class WebViewCallback : Kogarasi.WebView.IWebViewCallback
{
    public void onLoadStart(string url)
    {
        Debug.Log("call onLoadStart : " + url);
    }

    public void onLoadFinish(string url)
    {
        Debug.Log("call onLoadFinish : " + url);
    }

    public void onLoadFail(string url)
    {
        Debug.Log("call onLoadFail : " + url);
    }
}
