// Stands in for Unity 4's UnityEngine.Resources, TextAsset, AssetBundle, AssetBundleRequest, WWW and Caching.
// Text files under <dataPath>/Resources load as TextAssets; missing art loads as a blank placeholder. WWW reads file://
// (or plain paths) at once and http(s):// in the background; an AssetBundle is a zip whose entries are its assets.
// A prefab's view file (<name>.view beside where the prefab would be) lists the parts of it that the code never makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Resources
    {
        internal static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
        static readonly string[] kText = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".htm", ".yaml" };

        internal static bool IsText(string iFile) => Array.IndexOf(kText, Path.GetExtension(iFile).ToLowerInvariant()) >= 0;

        public static Object Load(string iPath) => Load(iPath, typeof(Object));

        public static Object Load(string iPath, Type iType)
        {
            iType ??= typeof(Object);
            string aKey = iType.FullName + ":" + iPath;
            if (sCache.TryGetValue(aKey, out Object aHit) && aHit) return aHit;
            Object r = null;
            string aDir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(iPath) ?? "");
            if (Directory.Exists(aDir))
                foreach (string f in Directory.GetFiles(aDir, Path.GetFileName(iPath) + ".*"))
                {
                    if (Path.GetFileNameWithoutExtension(f) != Path.GetFileName(iPath)) continue;
                    if (IsText(f) && iType.IsAssignableFrom(typeof(TextAsset))) r = new TextAsset(File.ReadAllBytes(f), iPath);
                    else if (!IsText(f) && iType.IsAssignableFrom(typeof(Texture2D)) && iType != typeof(Object) && f.EndsWith(".png"))
                    {
                        Texture2D t = new Texture2D(2, 2) { name = Path.GetFileName(iPath) };
                        t.LoadImage(File.ReadAllBytes(f));
                        r = t;
                    }
                    if (r != null) break;
                }
            // A path with no matching file gives a blank asset of the type here, where Unity
            // returns null. Only a TextAsset request gives null in this stub.
            if (r == null && iType != typeof(TextAsset)) r = Blank(iType, Path.GetFileName(iPath));
            string aView = Path.Combine(aDir, Path.GetFileName(iPath) + ".view");
            if (r is GameObject aPrefab && File.Exists(aView)) View(aPrefab, File.ReadAllLines(aView));
            if (r != null) sCache[aKey] = r;
            return r;
        }

        // Missing art: a placeholder prefab (not in the scene) for GameObjects, else a blank asset of the type.
        internal static Object Blank(Type iType, string iName)
        {
            if (iType == typeof(Object) || iType == typeof(GameObject)) return GameObject.Placeholder(iName);
            if (typeof(Component).IsAssignableFrom(iType)) return GameObject.Placeholder(iName).GetComponent(iType, true);
            if (iType.IsAbstract) return null;
            Object o = (Object)Activator.CreateInstance(iType, true);
            o.name = iName;
            return o;
        }

        // One "child/path: Component, Component" a line ('#' a comment): the blank children, with the components named.
        static void View(GameObject iPrefab, string[] iLines)
        {
            foreach (string aLine in iLines)
            {
                string[] aParts = aLine.Split(':');
                if (aLine.StartsWith("#") || aParts.Length != 2) continue;
                GameObject g = iPrefab.transform.Find(aParts[0].Trim()).gameObject;
                foreach (string aName in aParts[1].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                    g.AddComponent(TypeNamed(aName));
            }
        }

        // Components by type name, from the assemblies of this load context (the game's, the stand-ins').
        static Type TypeNamed(string iName)
        {
            foreach (Assembly a in AssemblyLoadContext.GetLoadContext(typeof(Resources).Assembly).Assemblies)
                if (a.GetType(iName) is Type t) return t;
            return null;
        }

        /// <summary>
        /// This stub frees nothing and only returns a new operation, unlike Unity, which unloads
        /// the assets that nothing references any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        public static Object[] FindObjectsOfTypeAll(Type iType) => Object.All(iType);
    }

    public class TextAsset : Object
    {
        readonly byte[] mBytes;
        internal TextAsset(byte[] iBytes, string iName) { mBytes = iBytes; name = Path.GetFileName(iName); }
        public byte[] bytes => mBytes;
        public string text => WWW.Decode(mBytes);
    }

    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> mEntries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> mLoaded = new Dictionary<string, Object>();
        readonly string mFirst;

        // An unreadable or missing bundle is missing art too: an empty bundle whose loads give blanks.
        internal AssetBundle(byte[] iZip, string iName)
        {
            name = iName;
            if (iZip == null) return;
            try
            {
                using ZipArchive z = new ZipArchive(new MemoryStream(iZip), ZipArchiveMode.Read);
                foreach (ZipArchiveEntry e in z.Entries)
                {
                    if (e.FullName.EndsWith("/")) continue;
                    using MemoryStream m = new MemoryStream();
                    using (Stream s = e.Open()) s.CopyTo(m);
                    mEntries[e.FullName] = m.ToArray();
                    mFirst ??= e.FullName;
                }
            }
            catch (InvalidDataException) { Debug.LogWarning("AssetBundle " + iName + " is not a zip: it holds nothing"); }
        }

        string Entry(string iName)
        {
            if (mEntries.ContainsKey(iName)) return iName;
            foreach (string k in mEntries.Keys)
                if (string.Equals(Path.GetFileNameWithoutExtension(k), iName, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(k), iName, StringComparison.OrdinalIgnoreCase)) return k;
            return null;
        }

        public Object mainAsset => mFirst == null ? null : Load(Path.GetFileNameWithoutExtension(mFirst));

        public bool Contains(string iName) => Entry(iName) != null;

        public Object Load(string iName) => Load(iName, typeof(Object));

        public Object Load(string iName, Type iType)
        {
            iType ??= typeof(Object);
            string aKey = iType.FullName + ":" + iName;
            if (mLoaded.TryGetValue(aKey, out Object aHit) && aHit) return aHit;
            string e = Entry(iName);
            // A missing entry gives a blank asset here, or null only when a TextAsset is asked
            // for, where Unity returns null when the bundle holds no such asset. An entry that is
            // not text also loads as a blank.
            Object r = e != null && (iType == typeof(TextAsset) || (Resources.IsText(e) && iType.IsAssignableFrom(typeof(TextAsset))))
                ? new TextAsset(mEntries[e], iName)
                : iType == typeof(TextAsset) ? null : Resources.Blank(iType, iName);
            if (r != null) mLoaded[aKey] = r;
            return r;
        }

        /// <summary>
        /// The asset is loaded at once, before the request is returned, where Unity loads it in the
        /// background over later frames.
        /// </summary>
        public AssetBundleRequest LoadAsync(string iName, Type iType) => new AssetBundleRequest(Load(iName, iType));

        public void Unload(bool iUnloadAllLoadedObjects)
        {
            if (iUnloadAllLoadedObjects)
                foreach (Object o in mLoaded.Values) PlayerLoop.DestroyNow(o);
            mLoaded.Clear();
            mEntries.Clear();
        }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        readonly Object mAsset;
        internal AssetBundleRequest(Object iAsset) { mAsset = iAsset; }
        public Object asset => mAsset;
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient sHttp = new HttpClient();
        readonly string mUrl;
        volatile bool mDone;
        byte[] mBytes;
        string mError;
        AssetBundle mBundle;
        Texture2D mTexture;

        public WWW(string iUrl) : this(iUrl, null, null) { }

        public WWW(string iUrl, byte[] iPostData, Hashtable iHeaders)
        {
            mUrl = iUrl;
            if (iUrl.StartsWith("http://") || iUrl.StartsWith("https://")) { Task.Run(() => Fetch(iPostData, iHeaders)); return; }
            // Android's "jar:file://<apk>!/assets/..." is the StreamingAssets folder.
            string aPath = iUrl.StartsWith("jar:") ? iUrl.Substring(4).Replace("!/assets/", "/StreamingAssets/") : iUrl;
            if (aPath.StartsWith("file://")) aPath = Uri.UnescapeDataString(aPath.Substring(7));
            try { mBytes = File.ReadAllBytes(aPath); }
            catch (Exception) { mError = "Couldn't open file " + aPath; }
            mDone = true;
        }

        async Task Fetch(byte[] iPostData, Hashtable iHeaders)
        {
            try
            {
                HttpRequestMessage q = new HttpRequestMessage(iPostData != null ? HttpMethod.Post : HttpMethod.Get, mUrl);
                if (iPostData != null) q.Content = new ByteArrayContent(iPostData);
                if (iHeaders != null)
                    foreach (DictionaryEntry h in iHeaders)
                        if (!q.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value?.ToString()))
                            q.Content?.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value?.ToString());
                using HttpResponseMessage r = await sHttp.SendAsync(q);
                mBytes = await r.Content.ReadAsByteArrayAsync();
                if (!r.IsSuccessStatusCode) mError = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { mError = e.Message; }
            mDone = true;
        }

        internal static string Decode(byte[] b) =>
            b == null ? "" : b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? Encoding.UTF8.GetString(b, 3, b.Length - 3) : Encoding.UTF8.GetString(b);

        /// <summary>
        /// The version is ignored and nothing is cached: this stub simply makes a new WWW for the
        /// URL, unlike Unity, which keeps the bundle in its cache under the URL and version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string iUrl, int iVersion) => new WWW(iUrl);

        public string url => mUrl;
        public bool isDone => mDone;
        public string error => mDone ? mError : null;
        public byte[] bytes => mDone ? mBytes ?? new byte[0] : new byte[0];
        public string text => mDone ? Decode(mBytes) : "";
        public AssetBundle assetBundle => mDone ? mBundle ??= new AssetBundle(mBytes, Path.GetFileNameWithoutExtension(mUrl)) : null;

        public Texture2D texture
        {
            get
            {
                if (mTexture == null && mDone) { mTexture = new Texture2D(2, 2); mTexture.LoadImage(mBytes); }
                return mTexture;
            }
        }

        /// <summary>
        /// The empty body aborts nothing, unlike Unity, whose Dispose aborts a download still in
        /// progress.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class Caching
    {
        // Unity's licensed shared cache: a licence check, so the stand-in always refuses (the game goes on without it).
        public static bool Authorize(string iName, string iDomain, long iSize, int iExpiration, string iSignature) => false;
    }
}
