// Stands in for the Unity 4 player's frame loop (host API PlayerLoop: Init, Frame, Frames, Roots, QuitRequested, Key, Pause,
// Gui, GuiPress, GuiType) and UnityEngine.Time. One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI,
// end-of-frame coroutines, destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> sRoots = new List<GameObject>();
        internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        internal static MonoBehaviour sPrefabWake;   // a placeholder's component, waking as in the active prefab copy
        static readonly List<Object> sDestroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly HashSet<KeyCode> sKeys = new HashSet<KeyCode>(), sKeysDown = new HashSet<KeyCode>();
        internal static readonly List<string> sGuiDrawn = new List<string>();
        internal static readonly Dictionary<int, string> sGuiTyped = new Dictionary<int, string>();
        internal static string sGuiPress;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        /// <summary>The last exception a script threw (logged, as Unity does, and the loop goes on).</summary>
        public static Exception LastException;

        /// <summary>The root GameObjects of the scene, in creation order.</summary>
        public static GameObject[] Roots => sRoots.ToArray();

        public static void Init(string iDataPath, string iPersistentDataPath)
        {
            foreach (GameObject g in sRoots.ToArray()) DestroyNow(g);
            sRoots.Clear(); sCoroutines.Clear(); sDestroyQueue.Clear(); sKeys.Clear(); sKeysDown.Clear(); sGuiDrawn.Clear(); sGuiTyped.Clear(); sGuiPress = null;
            Resources.sCache.Clear();
            Application.sDataPath = Path.GetFullPath(iDataPath).TrimEnd('/');
            Application.sPersistentDataPath = Path.GetFullPath(iPersistentDataPath).TrimEnd('/');
            Directory.CreateDirectory(Application.temporaryCachePath);
            Time.sTime = 0; Time.sFrame = 0; Time.sClock.Restart();
            QuitRequested = false; LastException = null;
        }

        /// <summary>Holds a key down (GetKey) or releases it; GetKeyDown is true during the next frame only.</summary>
        public static void Key(KeyCode iKey, bool iDown)
        {
            if (iDown && sKeys.Add(iKey)) sKeysDown.Add(iKey);
            if (!iDown) sKeys.Remove(iKey);
        }

        /// <summary>The GUI controls OnGUI drew in the last frame: button "TEXT", textfield N "TEXT", label "TEXT".</summary>
        public static string[] Gui => sGuiDrawn.ToArray();

        /// <summary>The GUI button of this text is pressed in the next frame's OnGUI.</summary>
        public static void GuiPress(string iText) { sGuiPress = iText; }

        /// <summary>The Nth text field (from 1) drawn in the next frame's OnGUI takes this text.</summary>
        public static void GuiType(int iField, string iText) { sGuiTyped[iField] = iText; }

        /// <summary>The app leaves (true) or returns to the screen: OnApplicationPause to the scene's behaviours.</summary>
        public static void Pause(bool iPause)
        {
            foreach (MonoBehaviour mb in Behaviours()) if (Live(mb)) Send(mb, "OnApplicationPause", iPause);
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static void Frame()
        {
            Time.sFrame++;
            Time.sTime += Time.kDelta;
            List<MonoBehaviour> aList = Behaviours();
            foreach (MonoBehaviour mb in aList)
                if (!mb.mStarted && Live(mb)) { mb.mStarted = true; Send(mb, "Start"); }
            foreach (string aMsg in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour mb in aList)
                    if (mb.mStarted && Live(mb)) Send(mb, aMsg);
            RunCoroutines(false);
            foreach (MonoBehaviour mb in aList)
                if (mb.mStarted && Live(mb)) Send(mb, "LateUpdate");
            sGuiDrawn.Clear();
            foreach (MonoBehaviour mb in aList)
                if (mb.mStarted && Live(mb)) Send(mb, "OnGUI");
            sGuiPress = null; sGuiTyped.Clear();
            RunCoroutines(true);
            while (sDestroyQueue.Count > 0)
            {
                Object[] a = sDestroyQueue.ToArray();
                sDestroyQueue.Clear();
                foreach (Object o in a) DestroyNow(o);
            }
            sKeysDown.Clear();
        }

        static bool Live(MonoBehaviour mb) => !mb.mDestroyed && mb.mEnabled && mb.mGameObject.mInScene && mb.mGameObject.activeInHierarchy;

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> aList = new List<MonoBehaviour>();
            void Visit(GameObject g)
            {
                if (!g.mActive || g.mDestroyed) return;
                foreach (Component c in g.mComps)
                    if (c is MonoBehaviour mb && mb.mAwoken && mb.mEnabled && !mb.mDestroyed) aList.Add(mb);
                foreach (Transform t in g.mTransform.mChildren) Visit(t.gameObject);
            }
            foreach (GameObject g in sRoots) Visit(g);
            return aList;
        }

        // ---- coroutines ----

        static void RunCoroutines(bool iEndOfFrame)
        {
            // Taken before stepping: a coroutine resumed in this pass waits at least for the next one.
            List<Coroutine> aList = sCoroutines.FindAll(c => iEndOfFrame == c.mWait is WaitForEndOfFrame);
            foreach (Coroutine c in aList)
                if (Ready(c, iEndOfFrame)) Step(c);
            sCoroutines.RemoveAll(c => c.mDone);
        }

        static bool Ready(Coroutine c, bool iEndOfFrame)
        {
            if (c.mDone || Dead(c)) return false;
            if (c.mWait is WaitForEndOfFrame) return iEndOfFrame;
            if (iEndOfFrame || c.mFrame >= Time.sFrame) return false;
            return c.mWait switch
            {
                WaitForSeconds _ => Time.sTime + 1e-6 >= c.mUntil,
                Coroutine k => k.mDone,
                WWW w => w.isDone,
                AsyncOperation a => a.isDone,
                _ => true
            };
        }

        // A coroutine ends with its behaviour's GameObject (destroyed or deactivated).
        static bool Dead(Coroutine c)
        {
            MonoBehaviour o = c.mOwner;
            if (o.mDestroyed || o.mGameObject == null || o.mGameObject.mDestroyed || !o.mGameObject.activeInHierarchy) c.mDone = true;
            return c.mDone;
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested, at once.
        internal static void Step(Coroutine c)
        {
            while (c.mStack.Count > 0 && !c.mDone)
            {
                IEnumerator e = c.mStack.Peek();
                bool aMore;
                try { aMore = e.MoveNext(); }
                catch (Exception ex) { Report(ex); c.mDone = true; return; }
                if (!aMore) { c.mStack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator n) { c.mStack.Push(n); continue; }
                c.mWait = y;
                c.mFrame = Time.sFrame;
                if (y is WaitForSeconds s) c.mUntil = Time.sTime + s.mSeconds;
                if (y is Coroutine k && !k.mDone) k.mWaiter = c;
                return;
            }
            c.mDone = true;
            Coroutine w = c.mWaiter;   // the coroutine that yielded this one goes on at once, as in Unity
            if (w != null && !w.mDone && w.mWait == c && !Dead(w)) Step(w);
        }

        // ---- messages ----

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            LastException = e;
            Console.Error.WriteLine("Exception: " + e);
        }

        static MethodInfo Method(Type iType, string iName)
        {
            if (sMethods.TryGetValue((iType, iName), out MethodInfo m)) return m;
            for (Type t = iType; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (x.Name == iName && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition) { m = x; if (x.GetParameters().Length == 0) break; }
            return sMethods[(iType, iName)] = m;
        }

        /// <summary>Calls the named method (no or one parameter) of the behaviour; false when it has none.</summary>
        internal static bool Send(MonoBehaviour mb, string iName, object iValue = null, bool iSendMessage = false)
        {
            MethodInfo m = Method(mb.GetType(), iName);
            if (m == null) return false;
            object r = null;
            try { r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { iValue }); }
            catch (Exception e) { Report(e); }
            if (r is IEnumerator e2 && (iName == "Start" || iSendMessage)) mb.StartCoroutine(e2);
            return true;
        }

        // ---- activity, awakening, destruction ----

        internal static void SetInScene(GameObject g, bool iInScene)
        {
            g.mInScene = iInScene;
            foreach (Transform t in g.mTransform.mChildren) SetInScene(t.gameObject, iInScene);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.mAwoken) { mb.mAwoken = true; Send(mb, "Awake"); }
            if (mb.mEnabled && !mb.mDestroyed) Send(mb, "OnEnable");
        }

        // Awake (once) and OnEnable for the active part of a hierarchy that just became active in the scene.
        internal static void Activate(GameObject g)
        {
            if (!g.mActive || g.mDestroyed) return;
            foreach (Component c in g.mComps.ToArray())
                if (c is MonoBehaviour mb && !mb.mDestroyed && g.mActive) Wake(mb);
            foreach (Transform t in g.mTransform.mChildren.ToArray()) Activate(t.gameObject);
        }

        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.mComps.ToArray())
                if (c is MonoBehaviour mb && mb.mAwoken && mb.mEnabled && !mb.mDestroyed) Send(mb, "OnDisable");
            foreach (Transform t in g.mTransform.mChildren.ToArray()) if (t.gameObject.mActive) Deactivate(t.gameObject);
        }

        internal static void ActivityChanged(GameObject g, bool iWasActive)
        {
            if (!g.mInScene) return;
            bool aNow = g.activeInHierarchy;
            if (aNow && !iWasActive) Activate(g);
            else if (!aNow && iWasActive)
            {
                Deactivate(g);
                foreach (Coroutine c in sCoroutines)   // Unity stops a deactivated object's coroutines
                    if (!c.mOwner.mGameObject.activeInHierarchy) c.mDone = true;
            }
        }

        internal static void QueueDestroy(Object o)
        {
            if (!(o is null) && !o.mDestroyed && !sDestroyQueue.Contains(o)) sDestroyQueue.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.mDestroyed) return;
            if (o is GameObject g)
            {
                Kill(g, g.mInScene && g.activeInHierarchy);
                Transform p = g.mTransform.mParent;
                if (p != null) p.mChildren.Remove(g.mTransform); else sRoots.Remove(g);
            }
            else if (o is Transform) Debug.LogError("Destroying the Transform component is not allowed.");
            else if (o is Component c)
            {
                KillComponent(c, c.mGameObject != null && c.mGameObject.mInScene && c.mGameObject.activeInHierarchy);
                c.mGameObject?.mComps.Remove(c);
            }
            else o.mDestroyed = true;
        }

        static void Kill(GameObject g, bool iActive)
        {
            foreach (Component c in g.mComps.ToArray()) KillComponent(c, iActive);
            foreach (Transform t in g.mTransform.mChildren.ToArray()) Kill(t.gameObject, iActive && t.gameObject.mActive);
            g.mDestroyed = true;
        }

        static void KillComponent(Component c, bool iActive)
        {
            if (c.mDestroyed) return;
            if (c is MonoBehaviour mb && mb.mAwoken)
            {
                if (iActive && mb.mEnabled) Send(mb, "OnDisable");
                Send(mb, "OnDestroy");
            }
            c.mDestroyed = true;
        }
    }

    public static class Time
    {
        internal const float kDelta = 1f / 30f;
        internal static double sTime;
        internal static int sFrame;
        internal static readonly Stopwatch sClock = Stopwatch.StartNew();
        public static float deltaTime => kDelta;
        public static float time => (float)sTime;
        public static float realtimeSinceStartup => (float)sClock.Elapsed.TotalSeconds;
        public static int frameCount => sFrame;
    }
}
