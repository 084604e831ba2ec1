// Stand-in of the game's download server (HTTP GET, 127.0.0.1:15801, DefineProgram.mHttpWeb): serves what
// TGameMgr.DownloadData asks for, made at start from the project's own files: the data bundle (a zip of
// Resources/Data/*.txt) with its version (Update3.txt), ResMagData.txt, and the lists of the head, figure and story
// pictures, music, sounds and scenes the tables name, each file a blank placeholder (missing art).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    /// <summary>Starts the download server on 127.0.0.1:iPort; iDataDir holds the tables (default src/Assets/Resources/Data)</summary>
    public static HttpListener StartDownload(int iPort, string iDataDir = null)
    {
        Dictionary<string, byte[]> aFiles = MakeDownloads(iDataDir ?? FindDataDir());
        HttpListener aListener = new HttpListener();
        aListener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
        aListener.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    HttpListenerContext aContext = aListener.GetContext();
                    byte[] aBytes;
                    // the pictures' address is mHttpWeb + "/" + folder (GetRMSPath less "Android/" and the version)
                    if (!aFiles.TryGetValue(Regex.Replace(aContext.Request.Url.AbsolutePath, "/+", "/"), out aBytes))
                    {
                        aContext.Response.StatusCode = 404;
                        aBytes = new byte[0];
                    }
                    aContext.Response.OutputStream.Write(aBytes, 0, aBytes.Length);
                    aContext.Response.Close();
                }
            }
            catch (HttpListenerException) { }
            catch (ObjectDisposedException) { }
        }) { IsBackground = true }.Start();
        return aListener;
    }

    // Path (from mHttpWeb's folder) → bytes, as TGameMgr.DownloadDataBundle and GetDownloadInfo ask for them.
    private static Dictionary<string, byte[]> MakeDownloads(string iDataDir)
    {
        Dictionary<string, byte[]> aFiles = new Dictionary<string, byte[]>();
        string aWeb = new Uri(DefineProgram.mHttpWeb).AbsolutePath;
        string aVer = aWeb + DefineProgram.mDataVersion + "/" + RMSGlobal.SERVER_KIND;
        MemoryStream aZip = new MemoryStream();
        using (ZipArchive aArchive = new ZipArchive(aZip, ZipArchiveMode.Create, true))
            foreach (string aTable in Directory.GetFiles(iDataDir, "*.txt").OrderBy(f => f, StringComparer.Ordinal))
            {
                ZipArchiveEntry aEntry = aArchive.CreateEntry(Path.GetFileName(aTable));
                aEntry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                using (Stream aOut = aEntry.Open()) aOut.Write(File.ReadAllBytes(aTable));
            }
        byte[] aBundle = aZip.ToArray();
        aFiles[aVer + RMSGlobal.DATA_PATH + GGameConst.mDataBundle + GGameConst.mDataExt] = aBundle;
        aFiles[aVer + RMSGlobal.DATA_PATH + GGameConst.mUpdate3] = Encoding.UTF8.GetBytes(((BitConverter.ToInt32(MD5.HashData(aBundle), 0) & 0x7FFFFFFF) | 1).ToString());
        aFiles[aVer + RMSGlobal.DATA_PATH + "ResMagData.txt"] = File.ReadAllBytes(Path.Combine(iDataDir, "..", "..", "StreamingAssets", "ResMagData.txt"));

        Func<string, string, IEnumerable<string>> aNames = (iTable, iField) =>
            JArray.Parse(File.ReadAllText(Path.Combine(iDataDir, iTable + ".txt"))).Select(r => (string)r[iField]).Where(n => !string.IsNullOrEmpty(n));
        IEnumerable<string> aScenes = new[] { "NormalWar", "StoryWar", "WeekWar" }.SelectMany(t => aNames(t, "SceneID"))
            .SelectMany(n => new[] { "map_" + n.ToInt().ToString("00") + "_sence_bg", "map_" + n.ToInt().ToString("00") + "_sence" });
        byte[] aPng = new UnityEngine.Texture2D(1, 1).EncodeToPNG();
        MemoryStream aEmpty = new MemoryStream();
        new ZipArchive(aEmpty, ZipArchiveMode.Create, true).Dispose();
        byte[] aEmptyBundle = aEmpty.ToArray();
        AddList(aFiles, aWeb + GGameConst.mHeadPath, GGameConst.mHeadTxt, aNames("Pet", "Icon"), ".png", aPng);
        AddList(aFiles, aWeb + GGameConst.mFigurePath, GGameConst.mFigureTxt, aNames("Pet", "Photo"), ".png", aPng);
        AddList(aFiles, aWeb + GGameConst.mShowPicPath, GGameConst.mShowPicTxt, aNames("StroyPicName", "StroyPicName"), ".png", aPng);
        AddList(aFiles, aVer + GGameConst.mNewMusicPath, GGameConst.mNewMusicTxt, new string[0], ".unity3d", aEmptyBundle);
        AddList(aFiles, aVer + GGameConst.mNewSoundPath, GGameConst.mNewSoundTxt, aNames("Sound", "SoundName"), ".unity3d", aEmptyBundle);
        AddList(aFiles, aVer + GGameConst.mNewScenesPath, GGameConst.mNewScenesTxt, aScenes, ".unity3d", aEmptyBundle);
        return aFiles;
    }

    // The list GetDownloadInfo reads (name → ResData with the MD5 of the served bytes) and each file it names.
    private static void AddList(Dictionary<string, byte[]> iFiles, string iPath, string iList, IEnumerable<string> iNames, string iExt, byte[] iBytes)
    {
        Dictionary<string, ResData> aList = new Dictionary<string, ResData>();
        string aMD5 = Convert.ToHexString(MD5.HashData(iBytes)).ToLowerInvariant();
        foreach (string aName in iNames.Distinct())
        {
            aList[aName] = new ResData(aName, string.Empty, aName, 1, aMD5);
            iFiles[iPath + aName + iExt] = iBytes;
        }
        iFiles[iPath + iList] = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(aList));
    }
}
