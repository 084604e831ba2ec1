/// <summary>
/// 路徑與檔名(接在 persistentDataPath 或下載網址之後)
/// </summary>
public static class GGameConst
{
    /// <summary>
    /// mBundlePath and mDataPath have both a leading and a trailing slash, while the asset folders
    /// have only a trailing one. A base path followed by one of each therefore joins without extra
    /// separators.
    /// </summary>
    public static string mBundlePath    = "/Bundle/";       // 下載檔的目錄
    public static string mDataPath      = "/Data/";         // 存檔的目錄
    /// <summary>
    /// The bundle name and its extension are kept apart. Concatenated, they give Data.unity3d.
    /// </summary>
    public static string mDataBundle    = "Data";           // 資料表包
    public static string mDataExt       = ".unity3d";
    public static string mUpdate3       = "Update3.txt";    // 資料表包的版本
    public static string mHeadPath      = "Head/";          // 頭像
    /// <summary>
    /// Every asset kind follows the same pattern: a folder constant ending in a slash, plus a .txt
    /// file name. Both are plain mutable statics.
    /// </summary>
    public static string mHeadTxt       = "Head.txt";
    public static string mFigurePath    = "Figure/";        // 全身圖
    public static string mFigureTxt     = "Figure.txt";
    public static string mShowPicPath   = "ShowPic/";       // 劇情圖
    public static string mShowPicTxt    = "ShowPic.txt";
    public static string mNewMusicPath  = "Music/";         // 音樂
    public static string mNewMusicTxt   = "Music.txt";
    public static string mNewSoundPath  = "Sound/";         // 音效
    public static string mNewSoundTxt   = "Sound.txt";
    public static string mNewScenesPath = "Scenes/";        // 場景
    public static string mNewScenesTxt  = "Scenes.txt";
}
