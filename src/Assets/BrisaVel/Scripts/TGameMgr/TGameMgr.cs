/*
 * Boots the game's subsystems, keeps downloadable resources in step with a server, loads data
 * tables and per-account save files, opens the main menu and schedules Android local
 * notifications. Init builds the puzzle, music, sound and socket managers in a fixed order and
 * then opens the login menu. DownloadData compares a version file and six JSON manifests with
 * local copies and fetches only the entries that are new or whose MD5 changed. OpenMainUI then
 * loads the account saves and opens the main menu once per session. Every file transfer goes
 * through GetFileData or DownloadFile, which share the mbDownload retry flag and the mFileDataAy
 * result buffer, so transfers must run one at a time, each awaited with yield return.
 * Notifications are scheduled on pause and cancelled on resume, and their handles are kept in the
 * notification save file under NotifiIndex IDs.
 */
using WelbeTec.Facebook;
using FortumoPay;
using Kogarasi.WebView;
using Newtonsoft.Json;
using Prime31;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Extends BaseObject, whose mMono field is the MonoBehaviour that every coroutine in this class is
/// started on.
/// </summary>
public class TGameMgr : BaseObject
{
    /// <summary>
    /// Number of resource kinds that DownloadData steps through. It is used only as the denominator
    /// of the progress text (count/6), so adding or removing a kind there means changing this value
    /// as well.
    /// </summary>
    private const int MAXDOWNLOADKIND = 6; // 最大的項目數量 例如 圖像 音樂 場景
    public TBaseType mBaseType = new TBaseType();
    /// <summary>
    /// Fixed capacity of 150 entries; mHelpFriendDataIdx below is given the same length.
    /// </summary>
    public rHelpFriendData[] mHelpFriendData = new rHelpFriendData[150];//我的朋友幫助列表
    public byte[] mHelpFriendDataIdx = new byte[150];//我的朋友幫助列表 Idx
    /// <summary>
    /// Fixed capacity of 20 entries, with mStrangeFriendDataIdx sized to match.
    /// </summary>
    public rHelpFriendData[] mStrangeFriendData = new rHelpFriendData[20];//奇怪的朋友
    public byte[] mStrangeFriendDataIdx = new byte[20];//奇怪的朋友 Idx
    public TLoadPngMgr pLoadPngMgr;//PNG統一管理介面
    public TPuzzleMgr pPuzzleMgr;//遊戲控制
    public TMusicMgr pMusicMgr;//音樂播放管理
    public TSoundMgr pSoundMgr;//音效播放管理
    public TSocketMgr pSocketMgr;//網路資料溝通管理
    /// <summary>
    /// Server time that every notification scheduler treats as now. GConverDateTime.ConverDateTime
    /// turns it into a DateTime before the OLE-date comparisons, and SetStaminaNoti subtracts it
    /// directly.
    /// </summary>
    public Double pServerTime = 0;
    /// <summary>
    /// Init clears this flag and OpenMainUI sets it after its one-time setup. While it is true,
    /// OpenMainUI returns at once, which keeps the billing event handlers from being attached
    /// twice.
    /// </summary>
    public bool mbFirstGame = false;
    public bool mbFirstSave = false;
    public bool mbGameReload = false;
    /// <summary>
    /// State of the resume-fight prompt loop in OpenMainUI. The values are: -1 waiting for a
    /// button, 0 show the resume question, 1 resume chosen, 2 show the give-up question, 3 give-up
    /// confirmed. The four button callbacks below write it.
    /// </summary>
    public int mbContinueFight = -1;
    /// <summary>
    /// Request flag consumed by Tick. Tick sends the connection check once no puzzle is running or
    /// the puzzle is at RoundInit, then clears the flag.
    /// </summary>
    public bool mbCheckConnect = false;
    public byte mPingGateKind = 0;
    public GameObject mSysFontObj = null;
    /// <summary>
    /// Result buffer of the last GetFileDataDirect call, or null when that call failed. It is
    /// shared by every caller, so it must be read right after the awaited GetFileData and before
    /// another transfer starts.
    /// </summary>
    private byte[] mFileDataAy = null;
    public List<string> mPostString = new List<string>();
    public List<string> mLotteryString = new List<string>();
    public List<string> mNewsString = new List<string>();
    public List<string> mRunwordString = new List<string>();
    /// <summary>
    /// Version number read from the local version file before DownloadDataBundle overwrites that
    /// file with the remote one. A value of 0 means the file was missing or empty.
    /// </summary>
    private int mUpdate3Version = 0;
    public rSwitchInfo mSwitchData = new rSwitchInfo();
    public List<rPrizeDataType> mActPrizeData = new List<rPrizeDataType>();
    public List<rPrizeDataType> mMissionData = new List<rPrizeDataType>();
    public List<rBuyDiamondDataType> mBuyDiamondData = new List<rBuyDiamondDataType>();

    /// <summary>
    /// Retry flag shared by GetFileData and DownloadFile. It is set true before their loops and
    /// cleared by the Direct method only when retrying should stop. Because it is a single field,
    /// two transfers running at once would end each other's loops.
    /// </summary>
    public bool mbDownload = false;
    public byte mXor = 0;//加密序號
    public string mFBToken = string.Empty;
    /// <summary>
    /// Cache of head textures keyed by picture name. GetHeadPic and LoadNpcToMemory fill it, and
    /// ClearHeadPic destroys the textures and empties it.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, Texture2D> mTexture_Dict = new Dictionary<string, Texture2D>();//Texture2d 陣列
    /// <summary>
    /// Manifest read from the local copy, mapping a resource name to its ResData (MD5 and Main are
    /// used here). The deserializer replaces the whole dictionary, so it becomes null when the JSON
    /// text is null.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, ResData> mOldList = new Dictionary<string, ResData>();//舊的圖片陣列
    /// <summary>
    /// Manifest fetched from the server. After a kind's downloads, SaveListFile writes it out as
    /// the next local manifest.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, ResData> mNewList = new Dictionary<string, ResData>();//新的圖片陣列
    /// <summary>
    /// Entries of mNewList that are missing from mOldList or have a different MD5. GetDownloadInfo
    /// clears it and CheckDownload refills it.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, ResData> mDownloadList = new Dictionary<string, ResData>();//新的圖片陣列
    private System.Collections.Generic.Dictionary<string, ResData> mSaveList = new Dictionary<string, ResData>();//檔案檢查後 是否現存於本機
    /// <summary>
    /// IDs of the records kept in the notification save file. Each Set/Cancel pair stores and reads
    /// its scheduled handles under one of these IDs; the activity notifications use DaysNoti.
    /// </summary>
    public enum NotifiIndex
    {
        none = 0,
        StaminaNoti = 1,
        LottoryNoti = 2,
        DailyNoti = 3,
        DaysNoti = 4,
        ActPrizeNoti = 5,
        SkillLevelUpNoti = 6,
    }

    /// <summary>
    /// Handler object passed to the web view in OpenWebView so the view's events reach this code.
    /// </summary>
    private WebViewCallback mCallBack = new WebViewCallback();
    /// <summary>
    /// The coroutines of this manager run on the given MonoBehaviour. No subsystem is built until
    /// Init runs.
    /// </summary>
    public TGameMgr(MonoBehaviour iMono)
    {
        mMono = iMono;
    }
    /// <summary>
    /// Thin wrapper over GetHeadPic. It returns the cached or freshly loaded head texture, or null
    /// when the file is missing or unreadable.
    /// </summary>
    public UnityEngine.Texture2D GetTextureIconByName(string iName)
    {
        Texture2D aTexture = GetHeadPic(iName);
        if (aTexture != null)
        {
            return aTexture;
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Startup coroutine. Each manager's Init is awaited before the next manager is built, so the
    /// puzzle manager is ready before the system save is read, and the socket manager comes last.
    /// It ends by playing music, opening the login menu and hooking the Facebook login events.
    /// </summary>
    public IEnumerator Init()
    {
        // Screens taller or wider than 1600 pixels are set to 1080x1920 full screen at 60 Hz. For
        // example, 1440x2560 becomes 1080x1920, while 1080x1920 is left alone.
        if (Screen.height > 1600 || Screen.width > 1600)
        {
            Screen.SetResolution(1080, 1920, true, 60);
        }
        // Reset here so that the later OpenMainUI call performs its one-time setup.
        mbFirstGame = false;

        pLoadPngMgr = new TLoadPngMgr(mMono);
        pPuzzleMgr = new TPuzzleMgr(mMono);
        yield return mMono.StartCoroutine(pPuzzleMgr.Init());

        // After System.bin is loaded, record 1 holds the settings. If that record is absent, a
        // default one is created with all four switches set to 1 and added to the in-memory file.
        GLoadFileMgr.pSystemSaveFile.LoadDataFromFile("System.bin");
        rSystemSaveType aSystemSave = GLoadFileMgr.pSystemSaveFile.GetRecordByID(1);
        if (aSystemSave == null)
        {
            aSystemSave = new rSystemSaveType();
            aSystemSave.ID = 1;
            aSystemSave.mSetting.mIsConfirmSkill = 1;
            aSystemSave.mSetting.mIsPlayBGSound = 1;
            aSystemSave.mSetting.mIsPlayGameSound = 1;
            aSystemSave.mSetting.mIsShowProperty = 1;
            GLoadFileMgr.pSystemSaveFile.AddData(aSystemSave.ID, aSystemSave);
        }

        pMusicMgr = new TMusicMgr(mMono);
        yield return mMono.StartCoroutine(pMusicMgr.Init());
        pSoundMgr = new TSoundMgr(mMono);
        yield return mMono.StartCoroutine(pSoundMgr.Init());
        pSocketMgr = new TSocketMgr(mMono);
        yield return mMono.StartCoroutine(pSocketMgr.Init());

        // The system font object is loaded here and kept until Free destroys it.
        mSysFontObj = RMS.Inst.ResLoad("word_st");
        yield return mMono.StartCoroutine(GMessageBoxUI.CloseLoginMessageBox(-50));

        // LoginKind.bin supplies GetLoginKind, and Account.bin is loaded with 7 as the loader's
        // extra argument.
        GLoadFileMgr.pLoginKindSaveFile.LoadDataFromFile("LoginKind.bin");
        GLoadFileMgr.pAccountSaveFile.LoadDataFromFile("Account.bin", 7);
        // On Android, the font's bitmap texture size is set to 2048x2048 and the uppercase Latin
        // letters are requested at size 512 in the dynamic font, before the login menu opens.
        if (Application.platform == RuntimePlatform.Android)
        {
            mSysFontObj.GetComponent<UIFont>().bmFont.texHeight = 2048;
            mSysFontObj.GetComponent<UIFont>().bmFont.texWidth = 2048;
            mSysFontObj.GetComponent<UIFont>().dynamicFont.RequestCharactersInTexture("ABCDEFGHIJKLMNOPQRSTUVWXYZ", 512);
        }
        yield return mMono.StartCoroutine(GGameEngine.GameMgr.pMusicMgr.PlayMusic("CreateRole", true, 0.8f));
        yield return mMono.StartCoroutine(GGUIController.OpenMenu(mMono, "LoginUI", new OpenMenuEvent(GLoginUI.Finish_OpenMenu), new CloseMenuEvent(GLoginUI.Free)));
        // Each call of Init adds another subscription with +=, routing Facebook login success and
        // failure to the main UI's handlers.
        FacebookManager.sessionOpenedEvent += GNewMainUI.sessionOpenedEvent;
        FacebookManager.loginFailedEvent += GNewMainUI.loginFailedEvent;
    }

    /// <summary>
    /// Brings local resources up to date. With internal resources it only loads the data tables,
    /// and only if the pet table is still empty. Otherwise it shows the download bar, updates the
    /// data bundle, then handles six kinds in order: heads, figures, show pictures, music, sound
    /// and scenes. For each kind it runs GetDownloadInfo, the matching Download method, its
    /// SetNonBackup step and SaveListFile, in that order, because the Download method reads the
    /// lists GetDownloadInfo fills and SaveListFile writes mNewList.
    /// </summary>
    public IEnumerator DownloadData()
    {
        if (DefineProgram.mIsInternalRes)
        {
            if (GLoadFileMgr.pPetFile.GetRecordAmount() == 0)
            {
                yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.LoadData());
            }
            yield break;
        }

        // The download bar opens before the bundle update so that both phases report through it.
        yield return mMono.StartCoroutine(GGUIController.OpenMenu(mMono, "loadin_filebar", new OpenMenuEvent(GDownloadingUI.Finish_OpenMenu), new CloseMenuEvent(GDownloadingUI.Free)));
        // The data bundle is updated first; the progress count for the six kinds starts only after
        // it finishes.
        yield return mMono.StartCoroutine(DownloadDataBundle());

        int aCount = 0;
        // The progress text is string 402 followed by done/total, starting at 0/6. The
        // pre-increment used below shows 1/6 after the first kind.
        GDownloadingUI.SetMessage1Value(GLoadFileMgr.pStringsFile.GetTextByID(402) + aCount + "/" + MAXDOWNLOADKIND);

        //頭像檔
        yield return mMono.StartCoroutine(GetDownloadInfo(RMSGlobal.GetRMSPath().Replace("Android/", "").Replace(DefineProgram.mDataVersion, "") + GGameConst.mHeadPath, GGameConst.mHeadTxt));
        yield return mMono.StartCoroutine(DownloadNpcPic(GGameConst.mHeadTxt));
        yield return mMono.StartCoroutine(SetNonBackupNpcPic());
        SaveListFile(GGameConst.mHeadTxt);
        GDownloadingUI.SetMessage1Value(GLoadFileMgr.pStringsFile.GetTextByID(402) + ++aCount + "/" + MAXDOWNLOADKIND);

        yield return mMono.StartCoroutine(GetDownloadInfo(RMSGlobal.GetRMSPath().Replace("Android/", "").Replace(DefineProgram.mDataVersion, "") + GGameConst.mFigurePath, GGameConst.mFigureTxt));
        yield return mMono.StartCoroutine(DownloadFigurePic());
        yield return mMono.StartCoroutine(SetNonBackupFigurePic());
        SaveListFile(GGameConst.mFigureTxt);
        GDownloadingUI.SetMessage1Value(GLoadFileMgr.pStringsFile.GetTextByID(402) + ++aCount + "/" + MAXDOWNLOADKIND);

        yield return mMono.StartCoroutine(GetDownloadInfo(RMSGlobal.GetRMSPath().Replace("Android/", "").Replace(DefineProgram.mDataVersion, "") + GGameConst.mShowPicPath, GGameConst.mShowPicTxt));
        yield return mMono.StartCoroutine(DownloadShowPic());
        yield return mMono.StartCoroutine(SetNonBackupShowPic());
        SaveListFile(GGameConst.mShowPicTxt);
        GDownloadingUI.SetMessage1Value(GLoadFileMgr.pStringsFile.GetTextByID(402) + ++aCount + "/" + MAXDOWNLOADKIND);

        yield return mMono.StartCoroutine(GetDownloadInfo(RMSGlobal.GetRMSPath() + GGameConst.mNewMusicPath, GGameConst.mNewMusicTxt));
        yield return mMono.StartCoroutine(DownloadMusic());
        yield return mMono.StartCoroutine(SetNonBackupMusic());
        SaveListFile(GGameConst.mNewMusicTxt);
        GDownloadingUI.SetMessage1Value(GLoadFileMgr.pStringsFile.GetTextByID(402) + ++aCount + "/" + MAXDOWNLOADKIND);

        yield return mMono.StartCoroutine(GetDownloadInfo(RMSGlobal.GetRMSPath() + GGameConst.mNewSoundPath, GGameConst.mNewSoundTxt));
        yield return mMono.StartCoroutine(DownloadSound());
        yield return mMono.StartCoroutine(SetNonBackupSound());
        SaveListFile(GGameConst.mNewSoundTxt);
        GDownloadingUI.SetMessage1Value(GLoadFileMgr.pStringsFile.GetTextByID(402) + ++aCount + "/" + MAXDOWNLOADKIND);
        yield return mMono.StartCoroutine(GetDownloadInfo(RMSGlobal.GetRMSPath() + GGameConst.mNewScenesPath, GGameConst.mNewScenesTxt));
        yield return mMono.StartCoroutine(DownloadScenes());
        yield return mMono.StartCoroutine(SetNonBackupScenes());

        SaveListFile(GGameConst.mNewScenesTxt);
        GDownloadingUI.SetMessage1Value(GLoadFileMgr.pStringsFile.GetTextByID(402) + ++aCount + "/" + MAXDOWNLOADKIND);

        // After all six kinds, the bar closes and unused assets and garbage are released before
        // the game continues.
        GGUIController.CloseMenu("loadin_filebar");
        UnityEngine.Resources.UnloadUnusedAssets();
        System.GC.Collect();
        yield break;
    }
    /// <summary>
    /// Updates the data bundle when its version file changes. The local version file is read first;
    /// then the remote one is downloaded over it and read again, so the old number must be captured
    /// before the download. Equal non-zero numbers mean no update. Any difference, including a
    /// missing local file (version 0), downloads ResMagData.txt and the bundle, reloads the RMS
    /// data and calls LoadData.
    /// </summary>
    public IEnumerator DownloadDataBundle()
    {
        // 串檔 
        Debug.Log("開始下載串檔資料");
        // This is the local read. A missing file leaves mFileDataAy null, and the version becomes
        // 0.
        yield return mMono.StartCoroutine(GetFileData(Application.persistentDataPath + GGameConst.mBundlePath, GGameConst.mUpdate3));
        if (mFileDataAy == null)
        {
            mUpdate3Version = 0;
        }
        else if (mFileDataAy.Length == 0)
        {
            mUpdate3Version = 0;
        }
        else
        {
            mUpdate3Version = Encoding.UTF8.GetString(mFileDataAy).ToInt();
        }
        // The file lands in the same folder that the local read uses, because DownloadFile's empty
        // save path defaults to persistentDataPath plus mBundlePath.
        yield return mMono.StartCoroutine(DownloadFile(RMSGlobal.GetRMSPath() + "Resources/", GGameConst.mUpdate3));
        yield return mMono.StartCoroutine(GetFileData(Application.persistentDataPath + GGameConst.mBundlePath, GGameConst.mUpdate3));
        int aUpdate3Version = 0;
        // A remote file that is empty or not a number counts as version 0, which forces the
        // download branch below.
        try
        {
            aUpdate3Version = Encoding.UTF8.GetString(mFileDataAy).ToInt();
        }
        catch
        {
            aUpdate3Version = 0;
        }
        // Example: local 12 and remote 12 skip the bundle download, while local 12 with remote 13,
        // or local 0, download it. With no update, the tables are still loaded if the pet table is
        // empty.
        if (aUpdate3Version == mUpdate3Version && aUpdate3Version != 0)
        {
            Debug.Log("無串檔更新");
            if (GLoadFileMgr.pPetFile.GetRecordAmount() == 0)
            {
                yield return mMono.StartCoroutine(RMS.Inst.RDReload());
                yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.LoadData());
            }
        }
        else
        {
            // The new number is kept before downloading so that later comparisons use it.
            mUpdate3Version = aUpdate3Version;
            yield return mMono.StartCoroutine(DownloadFile(RMSGlobal.GetRMSPath() + "Resources/", "ResMagData.txt"));
            yield return mMono.StartCoroutine(DownloadFile(RMSGlobal.GetRMSPath() + "Resources/", GGameConst.mDataBundle + GGameConst.mDataExt));
            // RDReload runs after both files are on disk and before LoadData reads the tables.
            yield return mMono.StartCoroutine(RMS.Inst.RDReload());
            Debug.Log("下載串檔完成");
            yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.LoadData());
        }
    }
    /// <summary>
    /// 取回遠程與本機的檔案清單
    /// </summary>
    /// <param name="iPath">檔案路徑</param>
    /// <param name="iFile">檔名</param>
    /// <returns></returns>
    public IEnumerator GetDownloadInfo(string iPath, string iFile)
    {
        // Clearing here lets each kind start fresh. CheckDownload adds entries with Dictionary.Add
        // and would throw on keys left over from the previous kind.
        if (mOldList != null)
        {
            mOldList.Clear();
        }
        if (mNewList != null)
        {
            mNewList.Clear();
        }
        if (mDownloadList != null)
        {
            mDownloadList.Clear();
        }

        //LOCAL圖名
        yield return mMono.StartCoroutine(GetFileData(Application.persistentDataPath + GGameConst.mBundlePath, iFile));

        // A missing local manifest leaves mOldList as the empty, cleared dictionary, so every
        // remote entry is downloaded.
        if (mFileDataAy != null)
        {
            using (MemoryStream ms = new MemoryStream(mFileDataAy))
            {
                using (System.IO.StreamReader reader = new StreamReader(ms, System.Text.Encoding.UTF8))
                {
                    string jsonStr = reader.ReadToEnd();
                    mOldList = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, ResData>>(jsonStr);
                }
            }
        }

        //REMOTE圖名
        yield return mMono.StartCoroutine(GetFileData(iPath, iFile, true));
        if (mFileDataAy != null)
        {
            using (MemoryStream ms = new System.IO.MemoryStream(mFileDataAy))
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(ms, System.Text.Encoding.UTF8))
                {
                    string jsonStr = reader.ReadToEnd();
                    mNewList = JsonConvert.DeserializeObject<Dictionary<string, ResData>>(jsonStr);
                }
            }
        }
    }
    /// <summary>
    /// 比對本機與遠端圖片
    /// </summary>
    private void CheckDownload()
    {
        foreach (KeyValuePair<string, ResData> aData in mNewList)
        {
            if (mOldList == null)
            {
                mDownloadList.Add(aData.Key, aData.Value);
            }
            else
            {
                if (mOldList.ContainsKey(aData.Key))
                {
                    if (mOldList[aData.Key].MD5 == mNewList[aData.Key].MD5)
                    {
                        continue;
                    }
                }
                mDownloadList.Add(aData.Key, aData.Value);
            }
        }
    }
    /// <summary>
    /// Writes mNewList as indented JSON over the local manifest named iFile. It runs after the
    /// kind's downloads, so if a download is interrupted the old manifest stays and those entries
    /// differ again on the next run.
    /// </summary>
    public void SaveListFile(string iFile)
    {
        using (StreamWriter writer = new StreamWriter(Application.persistentDataPath + GGameConst.mBundlePath + iFile))
        {
            string aNewJson = JsonConvert.SerializeObject(mNewList, Newtonsoft.Json.Formatting.Indented);
            writer.Write(aNewJson);
        }
    }
    //NPC顏面圖 
    public IEnumerator DownloadNpcPic(string iFile)
    {
        CheckDownload();
        int aCount = 0;
        foreach (KeyValuePair<string, ResData> aResData in mDownloadList)
        {
            // Each file is fetched from the remote head folder and saved into the matching local
            // folder under persistentDataPath.
            yield return mMono.StartCoroutine(DownloadFile(RMSGlobal.GetRMSPath().Replace("Android/", "").Replace(DefineProgram.mDataVersion, "") + GGameConst.mHeadPath, aResData.Value.Main + ".png", Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mHeadPath));
            aCount++;
            GDownloadingUI.SetMessage2Value(GLoadFileMgr.pStringsFile.GetTextByID(403) + (int)((float)aCount / (float)mDownloadList.Count * 100) + "%");
            GDownloadingUI.SetSlider1Value((float)aCount / (float)mDownloadList.Count);
        }
        Debug.Log("下載圖像完成");
    }
    public IEnumerator SetNonBackupNpcPic()
    {
        yield break;
    }
    /// <summary>
    /// Reads the local head manifest and loads each entry's key.png from disk through WWW into
    /// mTexture_Dict, replacing any textures already cached.
    /// </summary>
    public IEnumerator LoadNpcToMemory()
    {
        // This local dictionary is used instead of the mNewList field, so the download lists are
        // left untouched.
        System.Collections.Generic.Dictionary<string, ResData> mNewList = new Dictionary<string, ResData>();
        //圖名
        yield return mMono.StartCoroutine(GetFileData(Application.persistentDataPath + GGameConst.mBundlePath, GGameConst.mHeadTxt));
        mNewList.Clear();
        if (mFileDataAy != null)
        {
            using (MemoryStream ms = new System.IO.MemoryStream(mFileDataAy))
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(ms, System.Text.Encoding.UTF8))
                {
                    string jsonStr = reader.ReadToEnd();
                    mNewList = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, ResData>>(jsonStr);
                }
            }
        }
        // The cache is cleared first because Dictionary.Add throws on a name that is already
        // cached.
        mTexture_Dict.Clear();
        foreach (KeyValuePair<string, ResData> aResData in mNewList)
        {
            // Uri.AbsoluteUri turns the file path into an escaped file URI before WWW reads it;
            // for example, a space becomes %20.
            string url = "file://" + Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mHeadPath + aResData.Key + ".png";
            Uri u = new Uri(url);
            url = u.AbsoluteUri;
            WWW aWWW = new WWW(url);
            yield return aWWW;
            if (aWWW != null)
            {
                mTexture_Dict.Add(aResData.Key, aWWW.texture);
            }
            aWWW.Dispose();
            aWWW = null;
        }
    }
    //NPC圖 
    public IEnumerator DownloadFigurePic()
    {
        CheckDownload();
        int aCount = 0;
        foreach (KeyValuePair<string, ResData> aResData in mDownloadList)
        {
            yield return mMono.StartCoroutine(DownloadFile(RMSGlobal.GetRMSPath().Replace("Android/", "").Replace(DefineProgram.mDataVersion, "") + GGameConst.mFigurePath, aResData.Value.Main + ".png", Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mFigurePath));
            aCount++;
            GDownloadingUI.SetMessage2Value(GLoadFileMgr.pStringsFile.GetTextByID(404) + (int)((float)aCount / (float)mDownloadList.Count * 100) + "%");
            GDownloadingUI.SetSlider1Value((float)aCount / (float)mDownloadList.Count);
        }
        Debug.Log("下載大圖像完成");
    }
    public IEnumerator SetNonBackupFigurePic()
    {
        yield break;
    }
    //下載活動漫畫
    public IEnumerator DownloadShowPic()
    {
        CheckDownload();
        int aCount = 0;
        foreach (KeyValuePair<string, ResData> aResData in mDownloadList)
        {
            yield return mMono.StartCoroutine(DownloadFile(RMSGlobal.GetRMSPath().Replace("Android/", "").Replace(DefineProgram.mDataVersion, "") + GGameConst.mShowPicPath, aResData.Value.Main + ".png", Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mShowPicPath));
            aCount++;
            GDownloadingUI.SetMessage2Value(GLoadFileMgr.pStringsFile.GetTextByID(405) + (int)((float)aCount / (float)mDownloadList.Count * 100) + "%");
            GDownloadingUI.SetSlider1Value((float)aCount / (float)mDownloadList.Count);
        }
        Debug.Log("下載漫畫圖檔案完成");
    }
    public IEnumerator SetNonBackupShowPic()
    {
        yield break;
    }
    /// <summary>
    /// Music entries are AssetBundles named Main plus .unity3d and fetched from the full RMS path;
    /// progress uses string 406.
    /// </summary>
    public IEnumerator DownloadMusic()
    {
        CheckDownload();
        int aCount = 0;
        foreach (KeyValuePair<string, ResData> aResData in mDownloadList)
        {
            yield return mMono.StartCoroutine(DownloadFile(RMSGlobal.GetRMSPath() + GGameConst.mNewMusicPath, aResData.Value.Main + ".unity3d", Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mNewMusicPath));
            aCount++;
            GDownloadingUI.SetMessage2Value(GLoadFileMgr.pStringsFile.GetTextByID(406) + (int)((float)aCount / (float)mDownloadList.Count * 100) + "%");
            GDownloadingUI.SetSlider1Value((float)aCount / (float)mDownloadList.Count);
        }
        Debug.Log("下載音樂檔案完成");
    }
    public IEnumerator SetNonBackupMusic()
    {
        yield break;
    }
    /// <summary>
    /// Sound bundles follow the same flow with string 407.
    /// </summary>
    public IEnumerator DownloadSound()
    {
        CheckDownload();
        int aCount = 0;
        foreach (KeyValuePair<string, ResData> aResData in mDownloadList)
        {
            yield return mMono.StartCoroutine(DownloadFile(RMSGlobal.GetRMSPath() + GGameConst.mNewSoundPath, aResData.Value.Main + ".unity3d", Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mNewSoundPath));
            aCount++;
            GDownloadingUI.SetMessage2Value(GLoadFileMgr.pStringsFile.GetTextByID(407) + (int)((float)aCount / (float)mDownloadList.Count * 100) + "%");
            GDownloadingUI.SetSlider1Value((float)aCount / (float)mDownloadList.Count);
        }
        Debug.Log("下載音效檔案完成");
    }
    public IEnumerator SetNonBackupSound()
    {
        yield break;
    }
    /// <summary>
    /// Scene bundles follow the same flow with string 408.
    /// </summary>
    public IEnumerator DownloadScenes()
    {
        CheckDownload();
        int aCount = 0;
        foreach (KeyValuePair<string, ResData> aResData in mDownloadList)
        {
            yield return mMono.StartCoroutine(DownloadFile(RMSGlobal.GetRMSPath() + GGameConst.mNewScenesPath, aResData.Value.Main + ".unity3d", Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mNewScenesPath));
            aCount++;
            GDownloadingUI.SetMessage2Value(GLoadFileMgr.pStringsFile.GetTextByID(408) + (int)((float)aCount / (float)mDownloadList.Count * 100) + "%");
            GDownloadingUI.SetSlider1Value((float)aCount / (float)mDownloadList.Count);
        }
        Debug.Log("下載場景檔案完成");
    }
    public IEnumerator SetNonBackupScenes()
    {
        yield break;
    }
    /// <summary>
    /// 以WWW的方式取回檔案 
    /// </summary>
    /// <param name="iFilePath">檔案路徑</param>
    /// <param name="iFileName">檔名</param>
    /// <param name="ibWWW">是否路徑是網路</param>
    /// <returns></returns>
    public IEnumerator GetFileData(string iFilePath, string iFileName, bool ibWWW = false)
    {
        mbDownload = true;//是否需要重連
        while (mbDownload == true)
        {
            yield return mMono.StartCoroutine(GetFileDataDirect(iFilePath, iFileName, ibWWW));
            yield return new WaitForEndOfFrame();
        }
    }
    /// <summary>
    /// 以WWW的方式取回檔案 
    /// </summary>
    /// <param name="iFilePath">檔案路徑</param>
    /// <param name="iFileName">檔名</param>
    /// <param name="ibWWW">是否路徑是網路</param>
    /// <returns></returns>
    public IEnumerator GetFileDataDirect(string iFilePath, string iFileName, bool ibWWW = false)
    {
        // Cleared first so that a failed attempt never leaves the previous file's bytes for the
        // caller.
        mFileDataAy = null;
        if (ibWWW)
        {
            using (WWW www = new WWW(iFilePath + iFileName))
            {
                yield return www;
                if (www.error == null)
                {
                    mFileDataAy = www.bytes;
                    www.Dispose();
                }
                else
                {
                    mFileDataAy = null;
                }
            }
            if (mFileDataAy == null)
            {
                if (GLoadFileMgr.pStringsFile.GetTextByID(410) == string.Empty)
                {
                    mMono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(GLoadFileMgr.pStringsFile.GetTextByID(409), iFileName + " Download Fail, Please Wait And Retry!", null, 1.0f, 1, -300.0f));
                }
                else
                {
                    mMono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(GLoadFileMgr.pStringsFile.GetTextByID(409), iFileName + GLoadFileMgr.pStringsFile.GetTextByID(410), null, 1.0f, 1, -300.0f));
                }
                yield return new WaitForSeconds(5.0f);
                GMessageBoxUI.CloseMessageBox_OneBtn(null);
                yield break;
            }
        }
        else
        {
            try
            {
                // The file is read as text and re-encoded with the encoding the reader detected
                // (UTF-8 unless a byte order mark says otherwise), so this path suits the text and
                // JSON files read here.
                using (StreamReader reader = new StreamReader(iFilePath + iFileName))
                {
                    mFileDataAy = reader.CurrentEncoding.GetBytes(reader.ReadToEnd());
                }
            }
            catch
            {

            }
        }
        // Reached on success of either path and on any local failure, which ends the retry loop.
        mbDownload = false;
    }
    /// <summary>
    /// 下載檔案 
    /// </summary>
    /// <param name="iUrl">網址</param>
    /// <param name="iFileName">檔名</param>
    /// <param name="iSavePath">存檔路徑</param>
    /// <returns></returns>
    public IEnumerator DownloadFile(string iUrl, string iFileName, string iSavePath = "")
    {
        mbDownload = true;
        while (mbDownload == true)
        {
            yield return mMono.StartCoroutine(DownloadFileDirect(iUrl, iFileName, iSavePath));
            yield return new WaitForEndOfFrame();
        }
    }
    /// <summary>
    /// 下載檔案 直接下載
    /// </summary>
    /// <param name="iUrl">網址</param>
    /// <param name="iFileName">檔名</param>
    /// <param name="iSavePath">存檔路徑</param>
    /// <returns></returns>
    public IEnumerator DownloadFileDirect(string iUrl, string iFileName, string iSavePath = "")
    {
        if (iSavePath == string.Empty)
        {
            iSavePath = Application.persistentDataPath + GGameConst.mBundlePath;
        }
        // Checked before the folder is created or the server is contacted, so a name such as
        // "../x.png" never writes outside iSavePath.
        if (!IsPathInsideFolder(iSavePath, iFileName))
        {
            Debug.LogWarning("下載檔名錯誤:" + iFileName);
            mbDownload = false;
            yield break;
        }
        if (!Directory.Exists(iSavePath))
        {
            Directory.CreateDirectory(iSavePath);
        }
        // The query is the local time formatted as ddHHmmssf and parsed to a number; for example,
        // day 15 at 13:04:05.7 gives ?151304057. Each attempt therefore uses a different URL, and
        // an HTTP cache does not return an older copy.
        WWW aWWW = new WWW(iUrl + iFileName + "?" + DateTime.Now.ToString("ddHHmmssf").ToInt());
        yield return aWWW;
        // A null body returns without clearing mbDownload, so DownloadFile tries again on the next
        // frame without showing a message.
        Byte[] byteAy = aWWW.bytes;
        if (byteAy == null)
        {
            Debug.LogWarning("下載資料錯誤:" + iUrl + iFileName);
            yield break;
        }
        // A WWW error keeps mbDownload true, so after the 5-second box DownloadFile retries the
        // same file.
        if (aWWW.error != null)
        {
            Debug.LogWarning("下載資料錯誤:" + iUrl + iFileName);
            if (GLoadFileMgr.pStringsFile.GetTextByID(410) == string.Empty)
            {
                mMono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(GLoadFileMgr.pStringsFile.GetTextByID(409), iFileName + " Download Fail, Please Wait And Retry!", null, 1.0f, 1, -300.0f));
            }
            else
            {
                mMono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(GLoadFileMgr.pStringsFile.GetTextByID(409), iFileName + GLoadFileMgr.pStringsFile.GetTextByID(410), null, 1.0f, 1, -300.0f));
            }
            yield return new WaitForSeconds(5.0f);
            GMessageBoxUI.CloseMessageBox_OneBtn(null);
            yield break;
        }
        aWWW.Dispose();
        aWWW = null;
        if (!Directory.Exists(iSavePath))
        {
            Directory.CreateDirectory(iSavePath);
        }
        // The bytes are written raw through the writer's BaseStream, overwriting any existing file
        // because append is false.
        using (MemoryStream ms = new MemoryStream(byteAy))
        {
            using (StreamWriter writer = new StreamWriter(iSavePath + iFileName, false))
            {
                writer.BaseStream.Write(byteAy, 0, byteAy.Length);
                mbDownload = false;
            }
        }
    }
    /// <summary>
    /// Returns true only when iFolder + iFileName resolves to a path strictly inside iFolder. The
    /// base gets a trailing separator so that a sibling such as Head2 does not match Head. The
    /// length test rejects a name that resolves to the folder itself, such as an empty name. For
    /// example, /d/Head/ + "../x.png" resolves to /d/x.png and fails the prefix test.
    /// </summary>
    private static bool IsPathInsideFolder(string iFolder, string iFileName)
    {
        string aBase = Path.GetFullPath(iFolder);
        if (!aBase.EndsWith(Path.DirectorySeparatorChar.ToString()) && !aBase.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            aBase += Path.DirectorySeparatorChar;
        }
        string aFull = Path.GetFullPath(iFolder + iFileName);
        return aFull.StartsWith(aBase, StringComparison.Ordinal) && aFull.Length > aBase.Length;
    }
    /// <summary>
    /// 利用AssetBundle置入遊戲資料
    /// </summary>
    /// <returns></returns>
    public byte[] LoadGameData(AssetBundle iBundle, string iName)
    {
        if (DefineProgram.mIsInternalRes == true)
        {
            iBundle = null;
        }
        try
        {
            TextAsset aText = null;
            if (iBundle == null)
            {
                aText = Resources.Load("Data/" + iName) as TextAsset;
            }
            else if (iBundle.Contains(iName))
            {
                aText = iBundle.Load(iName, typeof(TextAsset)) as TextAsset;
            }
            else
            {
                return null;
            }
            return aText.bytes;
        }
        catch
        {
            return null;
        }
    }
    /// <summary>
    /// 將遊戲的資料塞入GLoadFileMgr裡
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadData()
    {
        string url = "file://" + Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mDataBundle + GGameConst.mDataExt;
        Uri u = new Uri(url);
        url = u.AbsoluteUri;
        WWW aWWW = new WWW(url);
        yield return aWWW;
        AssetBundle aBundle = aWWW.assetBundle;
        aWWW.Dispose();
        if (aBundle == null)
        {
            Debug.LogWarning("無此Bundle");
        }
        GLoadFileMgr.pMonsterFile.LoadJson(LoadGameData(aBundle, "Monster"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pNormalWarFile.LoadJson(LoadGameData(aBundle, "NormalWar"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pSceneFile.LoadJson(LoadGameData(aBundle, "Scene"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pPersonalFile.LoadJson(LoadGameData(aBundle, "Personal"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pStringsFile.LoadJson(LoadGameData(aBundle, "Strings"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pPetFile.LoadJson(LoadGameData(aBundle, "Pet"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pPetSkillFile.LoadJson(LoadGameData(aBundle, "PetSkill"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pPetGrowFile.LoadJson(LoadGameData(aBundle, "PetGrowing"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pPetLSkillFile.LoadJson(LoadGameData(aBundle, "PetLSkill"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pStoryWarFile.LoadJson(LoadGameData(aBundle, "StoryWar"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pWeekWarFile.LoadJson(LoadGameData(aBundle, "WeekWar"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pSoundFile.LoadJson(LoadGameData(aBundle, "Sound"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pRemind.LoadJson(LoadGameData(aBundle, "Remind"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pWarAvailPeriodFile.LoadJson(LoadGameData(aBundle, "WarAvailPeriod"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pSkillBuffFile.LoadJson(LoadGameData(aBundle, "SkillBuff"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pStroyPicFile.LoadJson(LoadGameData(aBundle, "StroyPicName"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pFirstSuccessFile.LoadJson(LoadGameData(aBundle, "FirstSuccess"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pThingFile.LoadJson(LoadGameData(aBundle, "Thing"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pServerListFile.LoadJson(LoadGameData(aBundle, "ServerList"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pGasfaponCALFile.LoadJson(LoadGameData(aBundle, "GasfaponCAL"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pPetUpCALFile.LoadJson(LoadGameData(aBundle, "PetUpCAL"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pMonSkillModeFile.LoadJson(LoadGameData(aBundle, "MonSkillMode"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pMonSkillFile.LoadJson(LoadGameData(aBundle, "MonSkill"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pPvPShop.LoadJson(LoadGameData(aBundle, "PvPShop"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pPvpBonusFile.LoadJson(LoadGameData(aBundle, "PvpBonus"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pMark.LoadJson(LoadGameData(aBundle, "Mark"));
        yield return new WaitForEndOfFrame();
        GLoadFileMgr.pFBPost.LoadJson(LoadGameData(aBundle, "FBPost"));
        yield return new WaitForEndOfFrame();
        // Unload(true) also destroys the assets loaded from the bundle; it runs after every
        // LoadJson call has finished with the bytes.
        if (aBundle != null)
        {
            aBundle.Unload(true);
            aBundle = null;
            aWWW = null;
        }
    }
    /// <summary>
    /// 讀取遊戲的檔案
    /// </summary>
    /// <param name="iPath"></param>
    public void LoadSaveData(string iPath)
    {
        if (!Directory.Exists(Application.persistentDataPath + GGameConst.mDataPath + iPath))
        {
            Directory.CreateDirectory(Application.persistentDataPath + GGameConst.mDataPath + iPath);
        }
        if (GGameEngine.GameMgr.mbFirstSave == true)
        {
            string aF = Application.persistentDataPath + GGameConst.mDataPath;
            string aT = Application.persistentDataPath + GGameConst.mDataPath + iPath;
            if (File.Exists(aF + "Shop.bin"))
            {
                File.Copy(aF + "Shop.bin", aT + "Shop.bin");
            }
            if (File.Exists(aF + "Mail.bin"))
            {
                File.Copy(aF + "Mail.bin", aT + "Mail.bin");
            }
            if (File.Exists(aF + "Society.bin"))
            {
                File.Copy(aF + "Society.bin", aT + "Society.bin");
            }
            if (File.Exists(aF + "NewFriend.bin"))
            {
                File.Copy(aF + "NewFriend.bin", aT + "NewFriend.bin");
            }
            if (File.Exists(aF + "PetBook.bin"))
            {
                File.Copy(aF + "PetBook.bin", aT + "PetBook.bin");
            }
            if (File.Exists(aF + "GetNewPet.bin"))
            {
                File.Copy(aF + "GetNewPet.bin", aT + "GetNewPet.bin");
            }
            if (File.Exists(aF + "GetPetTime.bin"))
            {
                File.Copy(aF + "GetPetTime.bin", aT + "GetPetTime.bin");
            }
            if (File.Exists(aF + "FriendAppear.bin"))
            {
                File.Copy(aF + "FriendAppear.bin", aT + "FriendAppear.bin");
            }
            if (File.Exists(aF + "ShowPic.bin"))
            {
                File.Copy(aF + "ShowPic.bin", aT + "ShowPic.bin");
            }
            if (File.Exists(aF + "PlayerTeach.bin"))
            {
                File.Copy(aF + "PlayerTeach.bin", aT + "PlayerTeach.bin");
            }
            
        }
        GLoadFileMgr.pShopSaveFile.LoadDataFromFile(iPath + "Shop.bin");
        GLoadFileMgr.pShopSaveFile.AddData(1, new rShopSaveType(1, "abcdef"));
        Debug.Log(GLoadFileMgr.pShopSaveFile.GetRecordByID(1).Code);

        {//郵件
            // When mail records exist, their count is passed to the friend UI and the main UI's
            // new-letter count is refreshed.
            GLoadFileMgr.pMailSaveFile.LoadDataFromFile(iPath + "Mail.bin");
            if (GLoadFileMgr.pMailSaveFile.GetRecordAmount() > 0)
            {
                GFriendUI.GetMsgNum(GLoadFileMgr.pMailSaveFile.GetRecordAmount());
                GNewMainUI.UpdataNewLetterNum();
            }
        }

        GLoadFileMgr.pSocietySaveFile.LoadDataFromFile(iPath + "Society.bin");
        GLoadFileMgr.pNewFriendSaveFile.LoadDataFromFile(iPath + "NewFriend.bin");
        GLoadFileMgr.pPetBookSaveFile.LoadDataFromFile(iPath + "PetBook.bin");
        GLoadFileMgr.pGetNewPetSavefile.LoadDataFromFile(iPath + "GetNewPet.bin");
        GLoadFileMgr.pGetPetTimeSaveFile.LoadDataFromFile(iPath + "GetPetTime.bin");
        GLoadFileMgr.pFriendAppearSaveFile.LoadDataFromFile(iPath + "FriendAppear.bin");
        GLoadFileMgr.pShowPicSaveFile.LoadDataFromFile(iPath + "ShowPic.bin");
        GLoadFileMgr.pPlayerTeachSaveFile.LoadDataFromFile(iPath + "PlayerTeach.bin");
        // The fight and payment saves pass 99 as the loader's extra argument, while Account.bin in
        // Init passes 7.
        GLoadFileMgr.pFightSaveFile.LoadDataFromFile(iPath + "FightData.bin", 99);
        GLoadFileMgr.pFirstGameSaveFile.LoadDataFromFile(iPath + "FirstGame.bin");
        GLoadFileMgr.pFortumoSaveFile.LoadDataFromFile(iPath + "Fortumo.bin", 99);
        GLoadFileMgr.pFBAskSaveFile.LoadDataFromFile(iPath + "FBAsk.bin");
        GLoadFileMgr.pNotifiSaveFile.LoadDataFromFile(iPath + "Notification.bin");
    }
    /// <summary>
    /// 進入遊戲開啟第一個指令畫面
    /// </summary>
    /// <returns></returns>
    public IEnumerator OpenMainUI()
    {
        if (mbFirstGame == true)
        {
            yield break;
        }
        // The account folder is the player's ManID plus a slash; for example, ManID 1234 reads
        // from .../1234/.
        LoadSaveData(GGameEngine.GameMgr.mBaseType.ManID + "/");
        GLoadFileMgr.pNewFriendSaveFile.ClearData();
        GLoadFileMgr.pGetNewPetSavefile.ClearData();
        GGameEngine.GameMgr.pSocketMgr.Send_34_5_HelpFriend();
        GGameEngine.GameMgr.pSocketMgr.Send_34_6_Friend();
        GGameEngine.GameMgr.pSocketMgr.Send_36_3_GetPvPList();
        GGameEngine.GameMgr.pSocketMgr.Send_36_12_GetPvpHistory();
        GGameEngine.GameMgr.pSocketMgr.Send_34_30_GetRewardData(1);
        GGameEngine.GameMgr.pSocketMgr.Send_34_30_GetRewardData(2);
        GGameEngine.GameMgr.pSocketMgr.Send_34_30_GetRewardData(3);

        // Billing is initialised with the key from DefineProgram before the purchase handlers are
        // attached.
        GoogleIAB.init(DefineProgram.mAndroidKey);

        GoogleIABManager.queryInventorySucceededEvent += GStoreUI.queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += GStoreUI.queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += GStoreUI.purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += GStoreUI.purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += GStoreUI.consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += GStoreUI.consumePurchaseFailedEvent;

        mbFirstGame = true;

        yield return mMono.StartCoroutine(GMessageBoxUI.OpenLoginMessageBox(true, true, -50));
        // A stored fight record (ID 1) is offered for resumption only when teaching is on and
        // CommonSF carries mark 3997.
        if (DefineProgram.mIsOpenTeach == true && GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997) == true)
        {
            //是否進行家訪
            rFightSaveType aFightSave = GLoadFileMgr.pFightSaveFile.GetRecordByID(1);
            if (aFightSave != null)
            {
                mbContinueFight = 0;
                // Polls mbContinueFight every frame. A value of 0 shows the resume box and parks
                // at -1. Yes sets 1, which sets mbGameReload and goes to the fight scene. No sets
                // 2, which shows the give-up box. Confirming that box sets 3 and leaves the loop;
                // declining sets 0 and asks again.
                while (true)
                {
                    if (mbContinueFight == 0)
                    {
                        GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(
                            GLoadFileMgr.pStringsFile.GetTextByID(352), GLoadFileMgr.pStringsFile.GetTextByID(353),
                            new OnUIButtonEvent(YesToFight), new OnUIButtonEvent(NoToFight), 1.0f, -200.0f));
                        mbContinueFight = -1;
                    }
                    if (mbContinueFight == 1)
                    {
                        //家訪
                        GGameEngine.GameMgr.mbGameReload = true;
                        GGameEngine.GameMgr.PreTravelMap(1);//Goto Fight Scene
                        yield break;
                    }
                    if (mbContinueFight == 2)
                    {
                        GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(
                            GLoadFileMgr.pStringsFile.GetTextByID(352), GLoadFileMgr.pStringsFile.GetTextByID(354),
                            new OnUIButtonEvent(YesToGiveupFight), new OnUIButtonEvent(NoToGiveupFight), 1.0f, -200.0f));
                        mbContinueFight = -1;
                    }
                    if (mbContinueFight == 3)
                    {
                        break;
                    }
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        // Without mark 3997, the main menu opens with Finish_OpenMenu and the tutorial follows.
        // With the mark, or when teaching is off, Finish_OpenMenu_Post is used.
        if (DefineProgram.mIsOpenTeach == true)
        {
            //跳過家訪
            if (GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997) == false)
            {
                yield return mMono.StartCoroutine(GGUIController.OpenMenu(mMono, "NewMainUI", new OpenMenuEvent(GNewMainUI.Finish_OpenMenu), new CloseMenuEvent(GNewMainUI.Free)));
            }
            else
            {
                yield return mMono.StartCoroutine(GGUIController.OpenMenu(mMono, "NewMainUI", new OpenMenuEvent(GNewMainUI.Finish_OpenMenu_Post), new CloseMenuEvent(GNewMainUI.Free)));
            }
        }
        else
        {
            yield return mMono.StartCoroutine(GGUIController.OpenMenu(mMono, "NewMainUI", new OpenMenuEvent(GNewMainUI.Finish_OpenMenu_Post), new CloseMenuEvent(GNewMainUI.Free)));
        }
        if (DefineProgram.mIsOpenTeach == true)
        {
            // The saved tutorial stage is rewound: below 41 becomes 1, 42–46 becomes 41, 47–54
            // becomes 46, 56–58 becomes 55, and 59–60 becomes 58. Stages 41, 55 and 61 are kept,
            // and 62 or more is kept while the finish request is sent. If there is no record, a
            // new one starts at stage 1. The old record is deleted and the adjusted one is added
            // back under ID 1.
            if (GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997) == false)
            {
                rPlayerTeachSaveType aTeachData = new rPlayerTeachSaveType();
                if (GLoadFileMgr.pPlayerTeachSaveFile.GetRecordByID(1) == null)
                {
                    aTeachData.ID = 1;
                    aTeachData.Stage = 1;
                }
                else
                {
                    aTeachData = GLoadFileMgr.pPlayerTeachSaveFile.GetRecordByID(1);
                    if (aTeachData.Stage < 41)
                    {
                        aTeachData.Stage = 1;
                    }
                    else if(aTeachData.Stage > 41 && aTeachData.Stage < 47)
                    {
                        aTeachData.Stage = 41;
                    }
                    else if(aTeachData.Stage > 46 && aTeachData.Stage < 55)
                    {
                        aTeachData.Stage = 46;
                    }
                    else if(aTeachData.Stage > 55 && aTeachData.Stage < 59)
                    {
                        aTeachData.Stage = 55;
                    }
                    else if(aTeachData.Stage > 58 && aTeachData.Stage < 61)
                    {
                        aTeachData.Stage = 58;
                    }
                    else if (aTeachData.Stage >= 62)
                    {
                        GGameEngine.GameMgr.pSocketMgr.Send_34_15_FinishTeach();
                    }
                    GLoadFileMgr.pPlayerTeachSaveFile.DelData("1");
                }
                GLoadFileMgr.pPlayerTeachSaveFile.AddData(1, aTeachData);
                
                yield return mMono.StartCoroutine(GGUIController.OpenMenu(mMono, "NewPlayerTeach", new OpenMenuEvent(GNewPlayerTeachUI.Finish_OpenMenu), new CloseMenuEvent(GNewPlayerTeachUI.Free)));
            }
        }
    }
    /// <summary>
    /// Button callbacks for the resume prompts in OpenMainUI. Each only writes mbContinueFight, and
    /// the polling loop acts on it in a later frame.
    /// </summary>
    public void YesToFight(object iObject)
    {
        mbContinueFight = 1;
    }
    public void NoToFight(object iObject)
    {
        mbContinueFight = 2;
    }

    /// <summary>
    /// Confirming the give-up sets 3, which ends the loop; declining it sets 0, which shows the
    /// resume question again.
    /// </summary>
    public void YesToGiveupFight(object iObject)
    {
        mbContinueFight = 3;
    }
    public void NoToGiveupFight(object iObject)
    {
        mbContinueFight = 0;
    }

    /// <summary>
    /// 取得登入動向
    /// </summary>
    /// <returns></returns>
    public byte GetLoginKind()
    {
        rLoginKindSaveType aData = GLoadFileMgr.pLoginKindSaveFile.GetRecordByID(1);
        if (aData == null)
        {
            return 0;
        }
        else
        {
            if(aData.LoginKind == 0)
            {
                return 0;
            }
            return (byte)(aData.LoginKind - 1);
        }
    }
    /// <summary>
    /// 開啟一個帶網址的URL網頁
    /// </summary>
    /// <param name="iObject">物件參數</param>
    public void OpenURLWeb(object iObject)
    {
        Application.OpenURL(GLoadFileMgr.pStringsFile.GetTextByID(DefineProgram.mVersionErrorUrl));
    }
    /// <summary>
    /// 輪詢遊戲
    /// </summary>
    /// <param name="iDeltaTime">間隔時間</param>
    public void Tick(float iDeltaTime)
    {
        if (Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
        {
            GNewMainUI.CallBackBtnClick();
        }
        GNewMainUI.Update();
        GLoginUI.Update();
        PuzzlePvP.Update();
        if (pSocketMgr != null)
            pSocketMgr.Tick(iDeltaTime);
        if (mbCheckConnect == true)
        {
            if (Puzzle.Self == null)
            {
                GGameEngine.GameMgr.pSocketMgr.Send_1_151_CheckConnect();
                mbCheckConnect = false;
            }
            else if (Puzzle.Self.mState == Puzzle.eState.RoundInit)
            {
                GGameEngine.GameMgr.pSocketMgr.Send_1_151_CheckConnect();
                mbCheckConnect = false;
            }
        }
    }
    /// <summary>
    /// On pause, notifications are scheduled before the socket disconnects. On resume they are
    /// cancelled, and reconnecting happens only with no puzzle or a puzzle in its Prize state; a
    /// puzzle in any other state returns here without reconnecting.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            //當縮小遊戲被中斷時
            SetNotifi();
            pSocketMgr.DisConnect();
        }
        else
        {
            CancelNotifi();
            if(Puzzle.Self != null && Puzzle.Self.mState != Puzzle.eState.Prize)
            {
                return;
            }
            pSocketMgr.RetryConnect(null);
            // The temporary packet is dropped after the reconnect is started.
            pSocketMgr.mTempPacket = null;
        }
    }
    /// <summary>
    /// 退出遊戲時,設定通知
    /// </summary>
    public void SetNotifi()
    {
        if (DefineProgram.mIsNotifi == false)
        {
            return;
        }
        if (GNewMainUI.mIsInitOver == false)
        {
            return;
        }
        Debug.Log("Set");
        SetStaminaNoti();
        SetDailyNotifi();
        Debug.Log("SetOK");
    }

    /// <summary>
    /// 當開啟遊戲時清除通知
    /// </summary>
    public void CancelNotifi()
    {
        if (DefineProgram.mIsNotifi == false)
        {
            return;
        }
        if (GNewMainUI.mIsInitOver == false)
        {
            return;
        }
        Debug.Log("Cancel");
        CancelStaminaNoti();
        CancelDailyNotifi();
        GLoadFileMgr.pNotifiSaveFile.ClearData();
        Debug.Log("Cancel OK");
    }
    /// <summary>
    /// 設定體力通知
    /// </summary>
    public void SetStaminaNoti()
    {
        rNotifiSaveType aNotifiData = GLoadFileMgr.pNotifiSaveFile.GetRecordByID((int)NotifiIndex.StaminaNoti);
        rPersonalType aPersonalData = GLoadFileMgr.pPersonalFile.GetRecordByID(GGameEngine.GameMgr.mBaseType.LV);
        if (aPersonalData == null)
        {
            return;
        }
        if (GGameEngine.GameMgr.mBaseType.StaminaUpdateTime == 0)
        {
            return;
        }
        aNotifiData = new rNotifiSaveType();
        aNotifiData.ID = (int)NotifiIndex.StaminaNoti;
        aNotifiData.StaminaNoti = new rStaminaNotiSaveType();
        aNotifiData.StaminaNoti.Stamina = GGameEngine.GameMgr.mBaseType.Stamina;
        aNotifiData.StaminaNoti.NowTime = GGameEngine.GameMgr.mBaseType.StaminaUpdateTime;
        aNotifiData.StaminaNoti.FullTime = GLoadFileMgr.pNotifiSaveFile.GetFullStaminaTime(aNotifiData.StaminaNoti.NowTime, aNotifiData.StaminaNoti.Stamina, aPersonalData.CurrStamina);
        // The delay is the full time minus pServerTime, and (int)TotalSeconds truncates it; for
        // example, 3599.8 seconds schedules at 3599.
        TimeSpan aTimeSpan = aNotifiData.StaminaNoti.FullTime.ToDateTime() - GGameEngine.GameMgr.pServerTime.ToDateTime();
        if (Application.platform == RuntimePlatform.Android)
        {
            aNotifiData.StaminaNoti.NotiNum = EtceteraAndroid.scheduleNotification((int)aTimeSpan.TotalSeconds, GLoadFileMgr.pStringsFile.GetTextByID(431),
                GLoadFileMgr.pStringsFile.GetTextByID(431), GLoadFileMgr.pStringsFile.GetTextByID(432), "");
        }
        // Stored under ID 1 (StaminaNoti) on every platform, with a handle only on Android, so
        // CancelStaminaNoti can find it on resume.
        GLoadFileMgr.pNotifiSaveFile.AddData((ushort)aNotifiData.ID, aNotifiData);
    }
    /// <summary>
    /// 取消體力通知
    /// </summary>
    public void CancelStaminaNoti()
    {
        rNotifiSaveType aNotifiData = GLoadFileMgr.pNotifiSaveFile.GetRecordByID((int)NotifiIndex.StaminaNoti);
        if (aNotifiData != null)
        {
            if (aNotifiData.StaminaNoti.NotiNum != 0)
            {
                EtceteraAndroid.cancelNotification(aNotifiData.StaminaNoti.NotiNum);
            }
        }
    }
    /// <summary>
    /// 設定簽樂透日期通知
    /// </summary>
    public void SetLottortNotifi()
    {
        List<ushort> aData = new List<ushort>();
        // The server time is converted once and reused for the window test and for every delay.
        DateTime aServerTime = GConverDateTime.ConverDateTime(GGameEngine.GameMgr.pServerTime);
        for (int i = 0; i < GLoadFileMgr.pGasfaponCALFile.GetRecordAmount(); i++)
        {
            rGasfaponCALType aGasfapon = GLoadFileMgr.pGasfaponCALFile.GetRecordByIndex(i);
            if (aGasfapon == null)
            {
                continue;
            }
            if (aGasfapon.PointType != 1)
            {
                continue;
            }
            //完成的判斷
            if (aServerTime.ToOADate() < aGasfapon.StartTime && aServerTime.ToOADate() + 1 > aGasfapon.StartTime)
            {
                aData.Add(aGasfapon.ID);
            }
        }
        if (aData.Count <= 0)
        {
            return;
        }
        rNotifiSaveType aNotifiData = new rNotifiSaveType();
        aNotifiData.ID = (int)NotifiIndex.LottoryNoti;
        aNotifiData.LottoryNoti = new rLottoryNotiSaveType[aData.Count];
        for (int i = 0; i < aData.Count; i++)
        {
            aNotifiData.LottoryNoti[i] = new rLottoryNotiSaveType();
            aNotifiData.LottoryNoti[i].NotiID = aData[i];
            rGasfaponCALType aGasfapon = GLoadFileMgr.pGasfaponCALFile.GetRecordByID(aData[i]);

            TimeSpan aTimeSpan = aGasfapon.StartTime.ToDateTime() - aServerTime;

            string Title = string.Empty;
            string Content = string.Empty;
            string Hint = string.Empty;
            Title = aGasfapon.GasfaponName;

            Content = aGasfapon.Name;

            string aTime = string.Empty;
            // aTime formats the end month, day and short time with string 442; Hint then fills
            // string 441 with the title, content and that time.
            aTime = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(442), aGasfapon.EndTime.ToDateTime().Month, aGasfapon.EndTime.ToDateTime().Day, aGasfapon.EndTime.ToDateTime().ToShortTimeString().ToString());

            Hint = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(441), Title, Content, aTime);
            if (Application.platform == RuntimePlatform.Android)
            {
                aNotifiData.LottoryNoti[i].NotiNum = EtceteraAndroid.scheduleNotification((int)aTimeSpan.TotalSeconds, Title, Hint, Hint, "");
            }
        }
        GLoadFileMgr.pNotifiSaveFile.AddData((ushort)aNotifiData.ID, aNotifiData);
        aData.Clear();
        aData = null;
    }
    /// <summary>
    /// 取消簽樂透日期通知
    /// </summary>
    public void CancelLottorNotifi()
    {
        rNotifiSaveType aNotifiData = GLoadFileMgr.pNotifiSaveFile.GetRecordByID((int)NotifiIndex.LottoryNoti);
        if (aNotifiData == null)
        {
            return;
        }
        if (aNotifiData.LottoryNoti == null)
        {
            return;
        }
        for (int i = 0; i < aNotifiData.LottoryNoti.Length; i++)
        {
            if (aNotifiData.LottoryNoti[i] == null)
            {
                continue;
            }
            if (aNotifiData.LottoryNoti[i].NotiNum == 0)
            {
                continue;
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                EtceteraAndroid.cancelNotification(aNotifiData.LottoryNoti[i].NotiNum);
            }
        }
    }
    /// <summary>
    /// 設定活動限時通知
    /// </summary>
    public void SetActPrizeNotifi()
    {
        List<rPrizeDataType> aData = new List<rPrizeDataType>();
        DateTime aServerTime = GConverDateTime.ConverDateTime(GGameEngine.GameMgr.pServerTime);
        for (int i = 0; i < GGameEngine.GameMgr.mActPrizeData.Count; i++)
        {
            rPrizeDataType aPrizeData = GGameEngine.GameMgr.mActPrizeData[i];
            if (aServerTime.ToOADate() < aPrizeData.StartTime && aServerTime.ToOADate() + 1 > aPrizeData.StartTime)
            {
                aData.Add(aPrizeData);
            }
        }
        if (aData.Count <= 0)
        {
            return;
        }
        rNotifiSaveType aNotifiData = new rNotifiSaveType();
        aNotifiData.ID = (int)NotifiIndex.ActPrizeNoti;
        aNotifiData.ActPrizeNoti = new rActPrizeNotiSaveType[aData.Count];
        for (int i = 0; i < aData.Count; i++)
        {
            aNotifiData.ActPrizeNoti[i] = new rActPrizeNotiSaveType();
            aNotifiData.ActPrizeNoti[i].NotiID = aData[i].ID;
            rPrizeDataType aPrizeData = aData[i];

            TimeSpan aTimeSpan = aPrizeData.StartTime.ToDateTime() - aServerTime;

            string Title = string.Empty;
            string Content = string.Empty;
            string Hint = string.Empty;
            Title = aPrizeData.PrizeTitle;

            Content = aPrizeData.prizeinfor;

            Hint = aPrizeData.PrizeTitle;
            if (Application.platform == RuntimePlatform.Android)
            {
                aNotifiData.ActPrizeNoti[i].NotiNum = EtceteraAndroid.scheduleNotification((int)aTimeSpan.TotalSeconds, Title, Content, Hint, "");
            }
        }
        GLoadFileMgr.pNotifiSaveFile.AddData((ushort)aNotifiData.ID, aNotifiData);
        aData.Clear();
        aData = null;
    }
    /// <summary>
    /// 取消活動限時通知
    /// </summary>
    public void CancelActPrizeNotifi()
    {
        rNotifiSaveType aNotifiData = GLoadFileMgr.pNotifiSaveFile.GetRecordByID((int)NotifiIndex.ActPrizeNoti);
        if (aNotifiData == null)
        {
            return;
        }
        if (aNotifiData.ActPrizeNoti == null)
        {
            return;
        }
        for (int i = 0; i < aNotifiData.ActPrizeNoti.Length; i++)
        {
            if (aNotifiData.ActPrizeNoti[i] == null)
            {
                continue;
            }
            if (aNotifiData.ActPrizeNoti[i].NotiNum == 0)
            {
                continue;
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                EtceteraAndroid.cancelNotification(aNotifiData.ActPrizeNoti[i].NotiNum);
            }
        }
    }
    /// <summary>
    /// 技能升級的設定
    /// </summary>
    public void SetLevelSkillUpNotifi()
    {
        List<ushort> aData = new List<ushort>();
        DateTime aServerTime = GConverDateTime.ConverDateTime(GGameEngine.GameMgr.pServerTime);
        for (int i = 0; i < GLoadFileMgr.pPetUpCALFile.GetRecordAmount(); i++)
        {
            rPetUpCALType aPetData = GLoadFileMgr.pPetUpCALFile.GetRecordByIndex(i);
            if (aPetData == null)
            {
                continue;
            }
            if (aPetData.version != DefineProgram.mLanguageID)
            {
                if (aPetData.version != 100)
                {
                    continue;
                }
            }
            //完成的判斷
            if (aServerTime.ToOADate() < aPetData.StartDate && aServerTime.ToOADate() + 1 > aPetData.StartDate)
            {
                aData.Add(aPetData.ID);
            }
        }
        if (aData.Count <= 0)
        {
            return;
        }
        rNotifiSaveType aNotifiData = new rNotifiSaveType();
        aNotifiData.ID = (int)NotifiIndex.SkillLevelUpNoti;
        aNotifiData.SkillLevelNoti = new rSkillLevelNotiSaveType[aData.Count];
        for (int i = 0; i < aData.Count; i++)
        {
            aNotifiData.SkillLevelNoti[i] = new rSkillLevelNotiSaveType();
            aNotifiData.SkillLevelNoti[i].NotiID = aData[i];
            rPetUpCALType aPetData = GLoadFileMgr.pPetUpCALFile.GetRecordByID(aData[i]);
            // A missing record leaves this slot with no handle, and the cancel method skips it.
            if (aPetData == null)
            {
                continue;
            }

            TimeSpan aTimeSpan = aPetData.StartDate.ToDateTime() - aServerTime;

            string Title = string.Empty;
            string Content = string.Empty;
            string Hint = string.Empty;
            string aTime = string.Empty;
            Title = GLoadFileMgr.pStringsFile.GetTextByID(434);
            Content = GLoadFileMgr.pStringsFile.GetTextByID(434);

            aTime = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(442), aPetData.EndDate.ToDateTime().Month, aPetData.EndDate.ToDateTime().Day, aPetData.EndDate.ToDateTime().ToShortTimeString().ToString());

            Hint = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(433), aTime);
            if (Application.platform == RuntimePlatform.Android)
            {
                aNotifiData.SkillLevelNoti[i].NotiNum = EtceteraAndroid.scheduleNotification((int)aTimeSpan.TotalSeconds, Title, Hint, Hint, "");
            }
        }
        GLoadFileMgr.pNotifiSaveFile.AddData((ushort)aNotifiData.ID, aNotifiData);
        aData.Clear();
        aData = null;
    }
    /// <summary>
    /// Mirrors the other cancel methods for the SkillLevelUpNoti record.
    /// </summary>
    public void CancelLevelSkillUpNotifi()
    {
        rNotifiSaveType aNotifiData = GLoadFileMgr.pNotifiSaveFile.GetRecordByID((int)NotifiIndex.SkillLevelUpNoti);
        if (aNotifiData == null)
        {
            return;
        }
        if (aNotifiData.SkillLevelNoti == null)
        {
            return;
        }
        for (int i = 0; i < aNotifiData.SkillLevelNoti.Length; i++)
        {
            if (aNotifiData.SkillLevelNoti[i] == null)
            {
                continue;
            }
            if (aNotifiData.SkillLevelNoti[i].NotiNum == 0)
            {
                continue;
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                EtceteraAndroid.cancelNotification(aNotifiData.SkillLevelNoti[i].NotiNum);
            }
        }
    }

    /// <summary>
    /// 活動的設定
    /// </summary>
    public void SetActivityNotifi()
    {
        List<ushort> aData = new List<ushort>();
        DateTime aServerTime = GConverDateTime.ConverDateTime(GGameEngine.GameMgr.pServerTime);
        for (int i = 0; i < GLoadFileMgr.pWarAvailPeriodFile.GetRecordAmount(); i++)
        {
            rWarAvailPeriodType aPetData = GLoadFileMgr.pWarAvailPeriodFile.GetRecordByIndex(i);
            if (aPetData == null)
            {
                continue;
            }
            if (aPetData.WarKind != 8)
            {
                continue;
            }
            //完成的判斷
            if ((aServerTime.ToOADate() < aPetData.WarAvailST1 && aServerTime.ToOADate() + 1 >= aPetData.WarAvailST1) || (aServerTime.ToOADate() > aPetData.WarAvailST1 && aServerTime.ToOADate() < aPetData.WarAvailET1))
            {
                aData.Add(aPetData.WarID);
            }
        }
        if (aData.Count <= 0)
        {
            return;
        }
        double aAssignTime = 0;
        double aAssignAppearTime = 0;
        ushort aCheckStage = 0;
        rNotifiSaveType aNotifiData = new rNotifiSaveType();
        aNotifiData.ID = (int)NotifiIndex.DaysNoti;
        aNotifiData.ActivityNoti = new rActivityNotiSaveType[aData.Count];
        rPetType aPet = null;
        for (int i = 0; i < aData.Count; i++)
        {
            aAssignTime = 0;
            aAssignTime = GConverDateTime.ConverDateTime(GGameEngine.GameMgr.pServerTime).ToOADate();
            rWarAvailPeriodType aWarAvail = GLoadFileMgr.pWarAvailPeriodFile.GetDataByID(aData[i]);
            rWeekWarType aWeekWar = GLoadFileMgr.pWeekWarFile.GetRecordByID((int)aData[i]);
            // Consecutive entries with the same MainStageIdx as the last kept one are skipped,
            // leaving their ActivityNoti slot null. A value of 0 counts as none kept yet.
            if (aCheckStage == 0)
            {
                aCheckStage = aWeekWar.MainStageIdx;
            }
            else
            {
                if (aCheckStage == aWeekWar.MainStageIdx)
                {
                    continue;
                }
                else
                {
                    aCheckStage = aWeekWar.MainStageIdx;
                }
            }
            aNotifiData.ActivityNoti[i] = new rActivityNotiSaveType();
            aNotifiData.ActivityNoti[i].NotiID = aData[i];
            // Three handles per slot: end minus 12 hours, end minus one hour, and start. A value
            // of 0 marks a handle that was not scheduled.
            aNotifiData.ActivityNoti[i].NotiNum = new int[3];
            // 0.5 of an OLE day is 12 hours.
            if (aWarAvail.WarAvailET1 - aAssignTime > 0.5)
            {
                aAssignAppearTime = aWarAvail.WarAvailET1 - 0.5;
                TimeSpan aTimeSpan1 = aAssignAppearTime.ToDateTime() - aAssignTime.ToDateTime();
                aPet = GLoadFileMgr.pPetFile.GetRecordByID((int)aWeekWar.Bosspetid);
                if (Application.platform == RuntimePlatform.Android)
                {
                    aNotifiData.ActivityNoti[i].NotiNum[0] = EtceteraAndroid.scheduleNotification((int)aTimeSpan1.TotalSeconds,
                        aWeekWar.MainStageName, string.Format(GLoadFileMgr.pStringsFile.GetTextByID(435), aWeekWar.MainStageName, aWarAvail.WarAvailET1.ToDateTime().ToShortTimeString().ToString(), aPet.NAME),
                        string.Format(GLoadFileMgr.pStringsFile.GetTextByID(435), aWeekWar.MainStageName, aWarAvail.WarAvailET1.ToDateTime().ToShortTimeString().ToString(), aPet.NAME), "");
                }
            }
            else
            {
                aNotifiData.ActivityNoti[i].NotiNum[0] = 0;
            }
            // 1/24 of a day is one hour, so aShowTime is one hour before WarAvailET1.
            double aShowTime = 24;
            aShowTime = 1 / aShowTime;
            aShowTime = aWarAvail.WarAvailET1 - aShowTime;
            if (aShowTime > aAssignTime)
            {
                TimeSpan aTimeSpan1 = aShowTime.ToDateTime() - aAssignTime.ToDateTime();
                if (Application.platform == RuntimePlatform.Android)
                {
                    aNotifiData.ActivityNoti[i].NotiNum[1] = EtceteraAndroid.scheduleNotification((int)aTimeSpan1.TotalSeconds,
                        string.Format(GLoadFileMgr.pStringsFile.GetTextByID(436), aWeekWar.MainStageName, aWarAvail.WarAvailET1.ToDateTime().ToShortTimeString().ToString()), aWeekWar.MainStageName,
                         string.Format(GLoadFileMgr.pStringsFile.GetTextByID(436), aWeekWar.MainStageName, aWarAvail.WarAvailET1.ToDateTime().ToShortTimeString().ToString()), "");
                }
            }
            else
            {
                aNotifiData.ActivityNoti[i].NotiNum[1] = 0;
            }
            if (aWarAvail.WarAvailST1 > aAssignTime)
            {
                TimeSpan aTimeSpan1 = aWarAvail.WarAvailST1.ToDateTime() - aAssignTime.ToDateTime();
                aPet = GLoadFileMgr.pPetFile.GetRecordByID((int)aWeekWar.Bosspetid);
                if (Application.platform == RuntimePlatform.Android)
                {
                    aNotifiData.ActivityNoti[i].NotiNum[2] = EtceteraAndroid.scheduleNotification((int)aTimeSpan1.TotalSeconds,
                        aWeekWar.MainStageName, string.Format(GLoadFileMgr.pStringsFile.GetTextByID(437), aWeekWar.MainStageName, aWarAvail.WarAvailST1.ToDateTime().ToShortTimeString().ToString(), aPet.NAME),
                        string.Format(GLoadFileMgr.pStringsFile.GetTextByID(437), aWeekWar.MainStageName, aWarAvail.WarAvailST1.ToDateTime().ToShortTimeString().ToString(), aPet.NAME), "");
                }
            }
            else
            {
                aNotifiData.ActivityNoti[i].NotiNum[2] = 0;
            }
        }
        GLoadFileMgr.pNotifiSaveFile.AddData((ushort)aNotifiData.ID, aNotifiData);
        aData.Clear();
        aData = null;
    }
    /// <summary>
    /// 取消活動的設定
    /// </summary>
    public void CancelActivityNotifi()
    {
        rNotifiSaveType aNotifiData = GLoadFileMgr.pNotifiSaveFile.GetRecordByID((int)NotifiIndex.DaysNoti);
        if (aNotifiData == null)
        {
            return;
        }
        if (aNotifiData.ActivityNoti == null)
        {
            return;
        }
        for (int i = 0; i < aNotifiData.ActivityNoti.Length; i++)
        {
            if (aNotifiData.ActivityNoti[i] == null)
            {
                continue;
            }
            for (int j = 0; j < 3; j++)
            {
                if (aNotifiData.ActivityNoti[i].NotiNum[j] == 0)
                {
                    continue;
                }
                if (Application.platform == RuntimePlatform.Android)
                {
                    EtceteraAndroid.cancelNotification(aNotifiData.ActivityNoti[i].NotiNum[j]);
                }
            }
        }
    }
    /// <summary>
    /// 生活的設定
    /// </summary>
    public void SetDailyNotifi()
    {
        List<ushort> aData = new List<ushort>();
        DateTime aServerTime = GConverDateTime.ConverDateTime(GGameEngine.GameMgr.pServerTime);

        for (int i = 0; i < GLoadFileMgr.pWarAvailPeriodFile.GetRecordAmount(); i++)
        {
            rWarAvailPeriodType aPetData = GLoadFileMgr.pWarAvailPeriodFile.GetRecordByIndex(i);
            if (aPetData == null)
            {
                continue;
            }
            //完成的判斷
            if (aPetData.WarKind == (int)aServerTime.DayOfWeek)
            {
                aData.Add(aPetData.WarID);
            }
        }
        if (aData.Count <= 0)
        {
            return;
        }
        double aSendTime;
        rNotifiSaveType aNotifiData = new rNotifiSaveType();
        aNotifiData.ID = (int)NotifiIndex.DailyNoti;
        aNotifiData.DailyNoti = new rDailyNotiSaveType[aData.Count];
        for (int i = 0; i < aData.Count; i++)
        {
            aSendTime = 0;
            rWarAvailPeriodType aWarAvail = GLoadFileMgr.pWarAvailPeriodFile.GetDataByID(aData[i]);
            // The fractional part of an OLE date is the time of day; for example, 0.5 is noon.
            aSendTime = aServerTime.ToOADate() % 1;
            string aString1 = string.Empty;
            string aString2 = string.Empty;
            string aString3 = string.Empty;
            rWeekWarType aWeekWar = GLoadFileMgr.pWeekWarFile.GetRecordByID((int)aData[i]);
            aNotifiData.DailyNoti[i] = new rDailyNotiSaveType();
            aNotifiData.DailyNoti[i].NotiID = aData[i];
            // Four handles, one per start time ST1–ST4; any not set stay 0.
            aNotifiData.DailyNoti[i].NotiNum = new int[4];
            // <= lets a start equal to the current time of day still be scheduled, with a delay of
            // 0.
            if (aSendTime <= aWarAvail.WarAvailST1)
            {
                TimeSpan aTimeSpan1 = aWarAvail.WarAvailST1.ToDateTime() - aSendTime.ToDateTime();
                aString1 = aWeekWar.MainStageName;
                aString2 = aWarAvail.WarAvailST1.ToDateTime().ToShortTimeString().ToString();
                aString3 = aWarAvail.WarAvailET1.ToDateTime().ToShortTimeString().ToString();
                if (Application.platform == RuntimePlatform.Android)
                {
                    aNotifiData.DailyNoti[i].NotiNum[0] = EtceteraAndroid.scheduleNotification((int)aTimeSpan1.TotalSeconds, aString1, string.Format(GLoadFileMgr.pStringsFile.GetTextByID(438), aString1, aString2, aString3),
                        string.Format(GLoadFileMgr.pStringsFile.GetTextByID(438), aString1, aString2, aString3), "");
                }
            }
            if (aSendTime <= aWarAvail.WarAvailST2)
            {
                TimeSpan aTimeSpan1 = aWarAvail.WarAvailST2.ToDateTime() - aSendTime.ToDateTime();
                aString1 = aWeekWar.MainStageName;
                aString2 = aWarAvail.WarAvailST2.ToDateTime().ToShortTimeString().ToString();
                aString3 = aWarAvail.WarAvailET2.ToDateTime().ToShortTimeString().ToString();
                if (Application.platform == RuntimePlatform.Android)
                {
                    aNotifiData.DailyNoti[i].NotiNum[1] = EtceteraAndroid.scheduleNotification((int)aTimeSpan1.TotalSeconds, aString1, string.Format(GLoadFileMgr.pStringsFile.GetTextByID(438), aString1, aString2, aString3),
                        string.Format(GLoadFileMgr.pStringsFile.GetTextByID(438), aString1, aString2, aString3), "");
                }
            }
            if (aSendTime <= aWarAvail.WarAvailST3)
            {
                TimeSpan aTimeSpan1 = aWarAvail.WarAvailST3.ToDateTime() - aSendTime.ToDateTime();
                aString1 = aWeekWar.MainStageName;
                aString2 = aWarAvail.WarAvailST3.ToDateTime().ToShortTimeString().ToString();
                aString3 = aWarAvail.WarAvailET3.ToDateTime().ToShortTimeString().ToString();
                if (Application.platform == RuntimePlatform.Android)
                {
                    aNotifiData.DailyNoti[i].NotiNum[2] = EtceteraAndroid.scheduleNotification((int)aTimeSpan1.TotalSeconds, aString1, string.Format(GLoadFileMgr.pStringsFile.GetTextByID(438), aString1, aString2, aString3),
                        string.Format(GLoadFileMgr.pStringsFile.GetTextByID(438), aString1, aString2, aString3), "");
                }
            }
            if (aSendTime <= aWarAvail.WarAvailST4)
            {
                TimeSpan aTimeSpan1 = aWarAvail.WarAvailST4.ToDateTime() - aSendTime.ToDateTime();
                aString1 = aWeekWar.MainStageName;
                aString2 = aWarAvail.WarAvailST4.ToDateTime().ToShortTimeString().ToString();
                aString3 = aWarAvail.WarAvailET4.ToDateTime().ToShortTimeString().ToString();
                if (Application.platform == RuntimePlatform.Android)
                {
                    aNotifiData.DailyNoti[i].NotiNum[3] = EtceteraAndroid.scheduleNotification((int)aTimeSpan1.TotalSeconds, aString1, string.Format(GLoadFileMgr.pStringsFile.GetTextByID(438), aString1, aString2, aString3),
                        string.Format(GLoadFileMgr.pStringsFile.GetTextByID(438), aString1, aString2, aString3), "");
                }
            }
        }
        GLoadFileMgr.pNotifiSaveFile.AddData((ushort)aNotifiData.ID, aNotifiData);
        aData.Clear();
        aData = null;
    }
    /// <summary>
    /// 取消生活的設定
    /// </summary>
    public void CancelDailyNotifi()
    {
        rNotifiSaveType aNotifiData = GLoadFileMgr.pNotifiSaveFile.GetRecordByID((int)NotifiIndex.DailyNoti);
        if (aNotifiData == null)
        {
            return;
        }
        if (aNotifiData.DailyNoti == null)
        {
            return;
        }
        for (int i = 0; i < aNotifiData.DailyNoti.Length; i++)
        {
            if (aNotifiData.DailyNoti[i] == null)
            {
                continue;
            }
            for (int j = 0; j < 4; j++)
            {
                if (aNotifiData.DailyNoti[i].NotiNum[j] == 0)
                {
                    continue;
                }
                if (Application.platform == RuntimePlatform.Android)
                {
                    EtceteraAndroid.cancelNotification(aNotifiData.DailyNoti[i].NotiNum[j]);
                }
            }
        }
    }
    /// <summary>
    /// 關閉遊戲
    /// </summary>
    /// <param name="iObject">物件參數</param>
    public void GameQuit(object iObject)
    {
        SetNotifi();
        Application.Quit();
    }
    /// <summary>
    /// 前往地圖場景
    /// </summary>
    /// <param name="iSceneNo">場景編號</param>
    public void PreTravelMap(int iSceneNo)
    {
        GGUIController.RemoveAllMenu();
        switch(iSceneNo)
        {
            case 1:
            GGameEngine.Mono.StartCoroutine(Puzzle.Init());
                break;
            case 2:
                if(DefineProgram.mIsOpenPvP)
                {
                    GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu(GGameEngine.Mono, "PvPFight", new OpenMenuEvent(PuzzlePvP.Init), new CloseMenuEvent(PuzzlePvP.Free)));
                }
                break;
        }
    }
    /// <summary>
    /// Opens the login box, then battle kind 0 goes to scene 1. Any other kind reports a result of
    /// 0 for the current fight scene and hides the stage and main UI for raids. In both cases the
    /// friend's appearance time is updated.
    /// </summary>
    public void GoFight()
    {
        GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenLoginMessageBox(false, false, -50));
        if (GNetFight.mbattleKind == 0)
            GGameEngine.GameMgr.PreTravelMap(1);
        else
        {
            GClearUI.SetExpData(GGameEngine.GameMgr.mBaseType.LV, GGameEngine.GameMgr.mBaseType.PlayerEXP);
            GGameEngine.GameMgr.pSocketMgr.Send_32_2_GameResult(0, GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
            GFightStageUI.SetHideForRaids();
            GNewMainUI.SetHideForRaids();
        }
        GNewMainUI.UpdateFriendAppearTime((int)GFightStageUI.mStrangeData.FriendManID);
    }
    /// <summary>
    /// 設定場景FOG 
    /// </summary>
    /// <param name="iSceneID"></param>
    public void SetFog(ushort iSceneID)
    {
        rSceneType aData = GLoadFileMgr.pSceneFile.GetRecordByID(iSceneID);
        if (aData == null)
        {
            return;
        }

        RenderSettings.fog = aData.Fog_Open > 0 ? true : false;
        RenderSettings.fogColor = new Color(aData.Fog_ColorR / 255.0f, aData.Fog_ColorG / 255.0f, aData.Fog_ColorB / 255.0f);
        RenderSettings.fogMode = (FogMode)aData.FogMode;
        RenderSettings.fogDensity = aData.FogDensity;
        RenderSettings.fogStartDistance = aData.FogStartDistance;
        RenderSettings.fogEndDistance = aData.FogEndDistance;
        RenderSettings.ambientLight = new Color(aData.AmbientLightR / 255.0f, aData.AmbientLightG / 255.0f, aData.AmbientLightB / 255.0f, 255 / 255.0f);
        RenderSettings.haloStrength = aData.HaloStrength;
        RenderSettings.flareStrength = aData.FlareStrength;
    }
    /// <summary>
    /// www 的方式下載資料
    /// </summary>
    /// <param name="strUrl">網址路徑</param>
    /// <param name="strParm">參數</param>
    /// <param name="iHash">發送的網頁頭</param>
    /// <param name="iPosterSuccess">成功調用</param>
    /// <param name="iPosterFinish">完成調用</param>
    /// <returns></returns>
    public System.Collections.IEnumerator Poster(string strUrl, string strParm
        , Hashtable iHash = null, OnPosterSuccess iPosterSuccess = null
        , OnPostFinish iPosterFinish = null)
    {
        Debug.Log(strUrl);
        Debug.Log(strParm);
        WWW aWWW = new WWW(strUrl, strParm.ToByteArray(), iHash);
        yield return aWWW;
        if (aWWW.error != null
            && aWWW.error != string.Empty)
        {
            if(aWWW.error == "couldn't connect to host")
            {
                Debug.Log(aWWW.error);
            }
            else
            {
                Debug.Log(aWWW.error);
            }
        }
        else
        {
            // The empty test runs first, so Substring(0, 1) only sees non-empty text. A leading
            // "<" treats an HTML page as no message.
            if (aWWW.text == string.Empty || aWWW.text.Substring(0, 1) == "<")
            {
                Debug.Log("訊息是空的");
            }
            else
            {
                try
                {
                    Debug.Log(aWWW.text);
                    switch (aWWW.text)
                    {
                        case "0":
                            // For language 3, the box's button also runs CheckFortumoSucceed.
                            if (DefineProgram.mLanguageID == 3)
                            {
                                GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, aWWW.text + GLoadFileMgr.pStringsFile.GetTextByID(214), new OnUIButtonEvent(CheckFortumoSucceed), 1.0f, 1, -150.0f));
                            }
                            else
                            {
                                GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, aWWW.text + GLoadFileMgr.pStringsFile.GetTextByID(214), null, 1.0f, 1, -100.0f));
                            }
                            GGameEngine.GameMgr.pSocketMgr.Send_1_80_QueryMoneyPoint();
                            if (iPosterSuccess != null)
                            {
                                iPosterSuccess();
                            }
                            break;
                        case "1":
                            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, aWWW.text + GLoadFileMgr.pStringsFile.GetTextByID(215), null, 1.0f, 1, -100.0f));
                            break;
                        case "2":
                            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, aWWW.text + GLoadFileMgr.pStringsFile.GetTextByID(216), null, 1.0f, 1, -100.0f));
                            // With a reply of "2" and store stage 1, the Google product is
                            // consumed.
                            if (GStoreUI.mBuyMoneyStage == 1)
                            {
                                GoogleIAB.consumeProduct(GNewMainUI.mGoogleProductID);
                            }
                            break;
                        case "3":
                            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, aWWW.text + GLoadFileMgr.pStringsFile.GetTextByID(217), null, 1.0f, 1, -100.0f));
                            break;
                        case "4":
                            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, aWWW.text + GLoadFileMgr.pStringsFile.GetTextByID(218), null, 1.0f, 1, -100.0f));
                            break;
                        case "8":
                            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, aWWW.text + GLoadFileMgr.pStringsFile.GetTextByID(219), null, 1.0f, 1, -100.0f));
                            break;
                        case "9":
                            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, aWWW.text + GLoadFileMgr.pStringsFile.GetTextByID(220), null, 1.0f, 1, -100.0f));
                            break;
                        default:
                            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, aWWW.text + GLoadFileMgr.pStringsFile.GetTextByID(221), null, 1.0f, 1, -100.0f));
                            break;
                    }
                }
                catch (IOException aEx)
                {
                    if (aEx.Source != null)
                    {
                        Debug.Log(aEx.Source);
                    }
                }
                if (iPosterFinish != null)
                {
                    iPosterFinish(aWWW.text);
                }
            }
        }
        aWWW.Dispose();
        aWWW = null;
    }

    /// <summary>
    /// 取回大頭照圖檔Texture2D
    /// </summary>
    /// <param name="iPic"></param>
    /// <returns></returns>
    public Texture2D GetHeadPic(string iPic)
    {
        if (mTexture_Dict.ContainsKey(iPic))
        {
            return mTexture_Dict[iPic];
        }
        else
        {
            Texture2D aTexture = new Texture2D(128, 128, TextureFormat.ARGB32, false);
            string aPath = Application.persistentDataPath + GGameConst.mBundlePath;
            if (!File.Exists(aPath + GGameConst.mHeadPath + iPic + ".png"))
            {
                Debug.LogWarning(aPath + GGameConst.mHeadPath + iPic + ".png, 檔案不存在");
                return null;
            }
            try
            {
                using (FileStream stream = new FileStream(aPath + GGameConst.mHeadPath + iPic + ".png", FileMode.Open, FileAccess.Read))
                {
                    Byte[] Buffs = new Byte[stream.Length];
                    stream.Read(Buffs, 0, (int)stream.Length);

                    aTexture.LoadImage(Buffs);
                    Buffs = null;
                    stream.Dispose();
                }
                mTexture_Dict.Add(iPic, aTexture);
            }
            catch
            {
                return null;
            }
            return aTexture;
        }
    }
    /// <summary>
    /// Destroys every cached texture, so textures returned earlier by GetHeadPic become invalid,
    /// then empties the cache.
    /// </summary>
    public void ClearHeadPic()
    {
        foreach(KeyValuePair<string,Texture2D> aData in mTexture_Dict)
        {
            UnityEngine.Object.Destroy(aData.Value);
        }
        mTexture_Dict.Clear();
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// 取回大圖檔Texture2D
    /// </summary>
    /// <param name="iPic"></param>
    /// <returns></returns>
    public Texture GetFigurePic(string iPic)
    {
        Texture2D aTexture = new Texture2D(512, 512, TextureFormat.ARGB32, false);
        string aPath = Application.persistentDataPath + GGameConst.mBundlePath;
        if (!File.Exists(aPath + GGameConst.mFigurePath + iPic + ".png"))
        {
            Debug.LogWarning(aPath + GGameConst.mFigurePath + iPic + ".png, 檔案不存在");
            return null;
        }
        try
        {
            using (FileStream stream = new FileStream(aPath + GGameConst.mFigurePath + iPic + ".png", FileMode.Open, FileAccess.Read))
            {
                Byte[] Buffs = new Byte[stream.Length];
                stream.Read(Buffs, 0, (int)stream.Length);

                aTexture.LoadImage(Buffs);
                Buffs = null;
                stream.Dispose();
            }
        }
        catch
        {
            return null;
        }
        return aTexture;
    }
    /// <summary>
    /// 取回大圖檔Texture2D
    /// </summary>
    /// <param name="iPic"></param>
    /// <returns></returns>
    public Texture GetShowPic(string iPic)
    {
        Texture2D aTexture = new Texture2D(640, 960, TextureFormat.ARGB32, false);
        try
        {
            using (FileStream stream = new FileStream(Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mShowPicPath + iPic + ".png", FileMode.Open, FileAccess.Read))
            {
                Byte[] Buffs = new Byte[stream.Length];
                stream.Read(Buffs, 0, (int)stream.Length);

                aTexture.LoadImage(Buffs);
                Buffs = null;
                stream.Dispose();
            }
        }
        catch
        {
            return null;
        }
        return aTexture;
    }

    /// <summary>
    /// Pulls one pending Fortumo message ID. When it is positive, the payment is queried, and the
    /// callback runs only for a Billed status. The callback copies the response into a
    /// FortumoObject, adds it to the Fortumo save file under the ID from GetEmpty with Count 0 and
    /// IsDone false, and only then hands it to the store UI.
    /// </summary>
    public void PollBroadcastMessages()
    {
        long serviceId = Fortumo.PullBroadcastMessageId();
        if (serviceId > 0)
        {
            Fortumo.QueryPaymentResponse(serviceId, response =>
            {
                if (response != null && response.billingStatus == MessageStatus.Billed)
                {
                    FortumoObject aFortumoObject = new FortumoObject();
                    aFortumoObject.billingStatus = (int)response.billingStatus;
                    aFortumoObject.creditAmount = response.creditAmount;
                    aFortumoObject.creditName = response.creditName;
                    aFortumoObject.messageId = (int)response.messageId;
                    aFortumoObject.paymentCode = response.paymentCode;
                    aFortumoObject.priceAmount = response.priceAmount;
                    aFortumoObject.priceCurrency = response.priceCurrency;
                    aFortumoObject.productName = response.productName;
                    aFortumoObject.serviceId = response.serviceId;
                    aFortumoObject.userId = response.userId;
                    ushort aFortumoID = GLoadFileMgr.pFortumoSaveFile.GetEmpty();
                    rFortumoSaveType aFortumoData = new rFortumoSaveType();
                    aFortumoData.ID = aFortumoID;
                    aFortumoData.Count = 0;
                    aFortumoData.IsDone = false;
                    aFortumoData.FortumoObj = aFortumoObject;
                    GLoadFileMgr.pFortumoSaveFile.AddData(aFortumoData.ID, aFortumoData);
                    GStoreUI.PosterFortumo(aFortumoObject);
                }
            });
        }
    }

    /// <summary>
    /// 先進行fortumo確認 如果是溝真的儲值才溝通
    /// </summary>
    /// <param name="iObject"></param>
    public void CheckFortumoSucceed(object iObject)
    {
        //如果是死亡 跳出回到房子去
        if (DefineProgram.mLanguageID == 3 && Puzzle.Self != null && Puzzle.Self.mState == Puzzle.eState.PlayerDie && Puzzle.Self.IsPlayerDie() == true)
        {
            Puzzle.Self.CheckContinue(null);
        }
    }

    /// <summary>
    /// 開啟WebView
    /// </summary>
    public void OpenWebView(string iURL)
    {
        if (GGameEngine.Self.mWebView != null)
        {
            GGameEngine.Self.mWebView.LoadURL(iURL);
            GGameEngine.Self.mWebView.SetVisibility(true);  // 是否顯示
            GGameEngine.Self.mWebView.SetMargins(20, 40, 20, 20);   // margin
            GGameEngine.Self.mWebView.setCallback(mCallBack); // 事件接收
        }
    }
    /// <summary>
    /// 關閉WebView
    /// </summary>
    public void CloseWebView()
    {
        if (GGameEngine.Self.mWebView != null)
        {
            GGameEngine.Self.mWebView.SetVisibility(false);
        }
    }
    /// <summary>
    /// Destroys the system font object loaded in Init and clears the reference.
    /// </summary>
    public void Free()
    {
        if (mSysFontObj != null)
        {
            GameObject.DestroyObject(mSysFontObj);
            mSysFontObj = null;
        }
    }
}
