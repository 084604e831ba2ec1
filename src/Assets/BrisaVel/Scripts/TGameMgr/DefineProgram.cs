/// <summary>
/// 程式設定：版本、語系、開關與網址
/// </summary>
public static class DefineProgram
{
    //--- 版本 ---
    public static string    mBundleVersion      = "1.0";                            // 顯示用版本
    /// <summary>
    /// These are mutable static fields, not constants, so startup code may overwrite them before
    /// they are read. The initializers give only their starting values.
    /// </summary>
    public static string    mBundleCode         = "1";                              // 顯示用版號
    public static string    mServerVersion      = "1.0";                            // 登入時送給Server的版本
    public static string    mDataVersion        = "Ver1";                           // 下載資料的目錄
    public static ushort    mOSVersion          = 1;                                // 登入時送給Server的系統版本
    /// <summary>
    /// GStoreUI compares this with 3 to choose Fortumo over Google billing and to skip the Google
    /// inventory query.
    /// </summary>
    public static int       mLanguageID         = 1;                                // 1 台灣、2 香港、3 Fortumo；同 ServerList 的 GroupNo
    //--- 開關 ---
    public static bool      mIsInternalRes      = false;                            // 資料用 Resources/Data，不下載
    /// <summary>
    /// In GStoreUI.PosterFortumo this chooses mGoogleInURL instead of mGoogleOutURL as the post
    /// target.
    /// </summary>
    public static bool      mbInternal_Use      = false;                            // 內部測試工具
    public static bool      mbSelectIP          = false;                            // 手選伺服器
    public static bool      mIsOpenTeach        = true;                             // 新手教學
    public static bool      mIsOpenPvP          = true;                             // PvP
    public static bool      mIsOpenAskFB        = false;                            // 詢問FB分享
    public static bool      mIsNotifi           = true;                             // 推播通知
    /// <summary>
    /// When true, GStoreUI.YesGotoBuyPoint skips the Google inventory query even if subscriptions
    /// are supported.
    /// </summary>
    public static bool      mIsMyCard           = false;                            // MyCard 儲值(否則 Google)
    public static bool      mIsQuality          = true;                             // 品質提升
    public static bool      mbShowBig5Logo      = false;                            // 顯示分級圖
    //--- 網址 ---
    public static string    mHttpWeb            = "http://127.0.0.1:15801/PuzzleHero/";   // 下載伺服器
    /// <summary>
    /// GStoreUI.PosterFortumo posts Fortumo payments to one of these two URLs, chosen by
    /// mbInternal_Use.
    /// </summary>
    public static string    mGoogleInURL        = "http://127.0.0.1/GoogleIn";      // 內部版儲值驗證
    public static string    mGoogleOutURL       = "http://127.0.0.1/GoogleOut";     // 儲值驗證
    public static string    mOfficialWeb        = "http://127.0.0.1/";              // 官網
    public static string    mGameForumWeb       = "http://127.0.0.1/";              // 論壇
    /// <summary>
    /// This holds a string ID, not a URL, so it must match an entry in the strings file.
    /// </summary>
    public static int       mVersionErrorUrl    = 0;                                // 版本錯誤時開啟的網址(Strings ID)
    /// <summary>
    /// It is an array, so more than one support address can be listed.
    /// </summary>
    public static string[]  mC_S_Mail           = new string[] { "service@127.0.0.1" };    // 客服信箱
    //--- 金鑰(無) ---
    public static string    mAndroidKey         = string.Empty;
    public static string    mFlurryKey          = string.Empty;
    public static string    mTapjoyID           = string.Empty;
    public static string    mTapjoySecret       = string.Empty;
    //--- 儲值商品 ---
    public static string[]  mProductIdentifiers = new string[] { "diamond_1", "diamond_2", "diamond_3" };
}
