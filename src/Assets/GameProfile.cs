/*
 * Provides an in-game memory and timing profiler for a Unity scene. GameProfile serves as the
 * static entry point once its Awake has run. Update toggles an overlay with RightAlt+P, and OnGUI
 * then draws a gray backdrop, per-type memory totals for thirteen Unity types refreshed at most
 * every half second, an optional sorted list of objects of one chosen type, and the slowest
 * sampled method. BeginSample and EndSample calls wrap code in a method. MethodMonitor keeps a
 * stack of open samples and aggregates hit count, total, average and peak time per calling class,
 * method and parameter. Other helpers write GameObject hierarchies, component lists and per-type
 * object counts to text files under a dated Profile folder in the working directory.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Singleton timing aggregator fed by GameProfile.BeginSample/EndSample; the private constructor
/// means the static Instance is the only object, and each BeginMonitor must be closed by an
/// EndMonitor reached from the same calling method.
/// </summary>
internal class MethodMonitor
{
    private static MethodMonitor _Instance = new MethodMonitor();
    /// <summary>
    /// Sort orders offered to SortData; this enum is separate from GameProfile's own SortKind of
    /// the same name.
    /// </summary>
    internal enum SortKind
    {
        ByTotalCost,
        ByAvgTime,
        ByhitCount,
        ByMaxTime
    }
    /// <summary>
    /// Widest identifier and parameter text seen so far, kept as running maxima in EndMonitor.
    /// </summary>
    internal struct DataLength
    {
        public int MethodName;
        public int Param;
    }
    private MethodMonitor()
    {

    }
    public static MethodMonitor Instance { get { return _Instance; } }
    TimeMonitor _CostTimeMonitor = new TimeMonitor();
    /// <summary>
    /// Holds the enclosing sample while a nested one is open, so BeginSample calls can nest and
    /// unwind in LIFO order.
    /// </summary>
    Stack<TimeMonitor> _MonitorStack = new Stack<TimeMonitor>();
    /// <summary>
    /// Aggregated results per key built in EndMonitor from class name, method name and parameter.
    /// </summary>
    Dictionary<string, TimeMonitor> _CostTimeMap = new Dictionary<string, TimeMonitor>();
    /// <summary>
    /// Record of the method whose single call took longest; replaced in EndMonitor whenever a call
    /// beats its PeekTime.
    /// </summary>
    TimeMonitor _PeekCost = new TimeMonitor();
    DataLength _MaxLen = new DataLength();
    /// <summary>
    /// Pushes the currently open sample and starts a new one stamped with the caller's identity and
    /// the real-time clock, so time spent in nested samples also counts toward the outer one.
    /// </summary>
    internal void BeginMonitor(string Param)
    {
        StackTrace st = new StackTrace();
        _MonitorStack.Push(_CostTimeMonitor);
        _CostTimeMonitor = new TimeMonitor();
        // Frame 0 is this method and frame 1 is GameProfile.BeginSample, so frame 2 is the method
        // that called BeginSample; calling BeginMonitor by any other route records a different
        // method.
        _CostTimeMonitor.ClassName = st.GetFrame(2).GetMethod().DeclaringType.Name;
        _CostTimeMonitor.MethodName = st.GetFrame(2).GetMethod().Name;
        _CostTimeMonitor.Param = Param;
        _CostTimeMonitor.BeginTime = Time.realtimeSinceStartup;
    }
    /// <summary>
    /// Closes the open sample, folds its duration into _CostTimeMap, updates the peak record and
    /// width maxima, then restores the enclosing sample.
    /// </summary>
    internal void EndMonitor()
    {
        StackTrace st = new StackTrace();
        // If the caller is not the method that opened the current sample, the call is ignored and
        // nothing is popped, so the sample stays open until its own method calls EndSample.
        if (_CostTimeMonitor.ClassName != st.GetFrame(2).GetMethod().DeclaringType.Name)
            return;
        if (_CostTimeMonitor.MethodName != st.GetFrame(2).GetMethod().Name)
            return;
        _CostTimeMonitor.EndTime = Time.realtimeSinceStartup;
        // Param is appended directly, so one method sampled with different parameters gets
        // separate entries, e.g. class Player, method Move, Param "run" gives "Player .Moverun".
        string Identify = _CostTimeMonitor.ClassName + " ." + _CostTimeMonitor.MethodName + _CostTimeMonitor.Param;
        float CostTime = _CostTimeMonitor.EndTime - _CostTimeMonitor.BeginTime;
        TimeMonitor TimeData;
        // Example: calls of 2 ms then 4 ms; the first adds an entry with HitCount 1, TotalCost
        // 0.002 and PeekTime 0.002; the second gives HitCount 2, TotalCost 0.006, AvgTime 0.003
        // and PeekTime 0.004.
        if (_CostTimeMap.TryGetValue(Identify, out TimeData))
        {
            TimeData.HitCount++;
            TimeData.TotalCost += CostTime;
            TimeData.AvgTime = TimeData.TotalCost / TimeData.HitCount;
            TimeData.PeekTime = Math.Max(TimeData.PeekTime, CostTime);
            // Writes the updated record back under the same key so the map holds the new totals.
            _CostTimeMap[Identify] = TimeData;
        }
        else
        {
            TimeData = new TimeMonitor();
            _CostTimeMonitor.HitCount = 1;
            _CostTimeMonitor.TotalCost += CostTime;
            // The first hit stores the just-finished sample itself as the map entry.
            TimeData = _CostTimeMonitor;
            TimeData.PeekTime = Math.Max(TimeData.PeekTime, CostTime);
            _CostTimeMap.Add(Identify, TimeData);
        }
        // find cost time method
        if (CostTime > _PeekCost.PeekTime)
            _PeekCost = TimeData;

        // track max length;
        _MaxLen.MethodName = Math.Max(GetIdentify(TimeData).Length, _MaxLen.MethodName);
        // GetIdentify uses a plain "." while the map key uses " .", so this width tracks the
        // displayed name rather than the key.
        _MaxLen.Param = Math.Max(TimeData.Param.Length, _MaxLen.Param);
        // Restores the sample that was open before the matching BeginMonitor, or starts a blank
        // one when nothing was nested.
        _CostTimeMonitor = _MonitorStack.Count > 0 ? _MonitorStack.Pop() : new TimeMonitor();
    }

    /// <summary>
    /// Summary line for the overlay, naming the slowest single call recorded so far and its peak
    /// time in milliseconds.
    /// </summary>
    internal string GetSimpleInfo()
    {
        return " PeekCostMethod= " + _PeekCost.ClassName + "." + _PeekCost.MethodName + "  Param=" + _PeekCost.Param +
                " PeekTime=" + ConvertToMillSec(_PeekCost.PeekTime);
    }

    internal void PrintMethodCost()
    {
        if (!GameProfile.EnableLog)
            return;
    }
    /// <summary>
    /// Sorts Data in place with Algorithm.QuickSort over the whole range, using the comparer that
    /// matches Kind; each comparer returns true when the first item holds the larger value.
    /// </summary>
    void SortData(SortKind Kind, ref TimeMonitor[] Data)
    {
        switch (Kind)
        {
            case SortKind.ByTotalCost:
                Algorithm.QuickSort(ref Data, CostTimeMore, 0, Data.Length - 1);
                break;

            case SortKind.ByAvgTime:
                Algorithm.QuickSort(ref Data, CostAvgTimeMore, 0, Data.Length - 1);
                break;

            case SortKind.ByhitCount:
                Algorithm.QuickSort(ref Data, CostHitcountMore, 0, Data.Length - 1);
                break;
            case SortKind.ByMaxTime:
                Algorithm.QuickSort(ref Data, CostMaxTimeMore, 0, Data.Length - 1);
                break;
        }
    }

    string GetIdentify(TimeMonitor Data)
    {
        return Data.ClassName + "." + Data.MethodName;
    }

    bool CostTimeMore(TimeMonitor Item1, TimeMonitor Item2)
    {
        return Item1.TotalCost > Item2.TotalCost;
    }
    bool CostAvgTimeMore(TimeMonitor Item1, TimeMonitor Item2)
    {
        return Item1.AvgTime > Item2.AvgTime;
    }
    bool CostMaxTimeMore(TimeMonitor Item1, TimeMonitor Item2)
    {
        return Item1.PeekTime > Item2.PeekTime;
    }
    bool CostHitcountMore(TimeMonitor Item1, TimeMonitor Item2)
    {
        return Item1.HitCount > Item2.HitCount;
    }

    /// <summary>
    /// Seconds to a millisecond string with three decimals, e.g. 0.0125 becomes "12.500 ms".
    /// </summary>
    string ConvertToMillSec(float time)
    {
        return (time * 1000).ToString("0.000") + " ms";
    }
}

/// <summary>
/// Awake must have run on a GameObject for the static helpers to work, because they return early
/// while _Instance is null.
/// </summary>
public class GameProfile : MonoBehaviour
{
    #region Client ResourceSystemDefinition

    /// <summary>
    /// Thirteen slots filled in Awake; the index is both the overlay row and the number shown on
    /// that row's trace button.
    /// </summary>
    UnityTypeInfo[] ObjectTypes = new UnityTypeInfo[13];
    string _MemoryInfo = string.Empty;
    /// <summary>
    /// Overlay layout: rows are 20 pixels tall and start 80 pixels from the top, and the header row
    /// sits one row above that.
    /// </summary>
    readonly int _PanelTop = 80;
    readonly int _ObjectHeight = 20;
    readonly int _ObjectMinlife = 6000;
    public static bool EnableLog = true;
    public static bool Print_ObjectCount = false;
    /// <summary>
    /// Resolves to a file in the folder above Application.dataPath.
    /// </summary>
    public static string MessageLogPath = Application.dataPath + "/../MessageLog.dat";
    /// <summary>
    /// Real-time stamp of the last memory refresh, used to throttle GetMemoryUsed to once every 0.5
    /// seconds.
    /// </summary>
    float _LastUpdateTick = 0.0f;
    /// <summary>
    /// Stamp of the last overlay toggle, used by Update to debounce the key combination.
    /// </summary>
    float _LastInputTick = 0.0f;
    float _LastPrintTick = 0.0f;
    /// <summary>
    /// Index into ObjectTypes whose objects are listed in the overlay; -1 means no type is traced.
    /// </summary>
    int _TraceTypeID = -1;
    /// <summary>
    /// Set by Update and checked first in OnGUI, so nothing is drawn or measured while it is false.
    /// </summary>
    bool _Visible = false;
    RenderTexture TraceRTexture;
    int PrintRoutineInfoThreashold = 400;
    bool PrintDetail = true;
    BackgroundInfo Background = new BackgroundInfo();
    Queue<byte[]> _RecordMessage = new Queue<byte[]>();
    HashSet<string> _ResourceDir = new HashSet<string>();
    public static string LineBreak = "\r\n";
    public static string TablChar = "\t";
    /// <summary>
    /// Captures the static instance, builds a screen-sized gray texture at half alpha for the
    /// overlay backdrop, and registers the tracked types.
    /// </summary>
    void Awake()
    {
        _Instance = gameObject.GetComponent<GameProfile>();
        Background.Image = new Texture2D(Screen.width, Screen.height);
        Background.Rectangle = new Rect(0, 0, Screen.width, Screen.height);
        Color[] Tmp = Background.Image.GetPixels();
        for (int i = 0; i < Tmp.Length; ++i)
        {
            // Setting a color then lowering alpha gives gray at 50 percent opacity, so the scene
            // stays visible under the overlay.
            Tmp[i] = Color.gray;
            Tmp[i].a = 0.5f;
        }
        // SetPixels only changes the CPU copy; Apply uploads it so DrawTexture shows the gray.
        Background.Image.SetPixels(Tmp);
        Background.Image.Apply();

        // Slot 0 covers every Unity object, so its totals include all the other rows, just as
        // Component includes MonoBehaviour and Texture includes RenderTexture.
        ObjectTypes[0].TypeName = "UnityEngine.Object";
        ObjectTypes[0].ObjectType = typeof(UnityEngine.Object);

        ObjectTypes[1].TypeName = "Texture";
        ObjectTypes[1].ObjectType = typeof(Texture);

        ObjectTypes[2].TypeName = "AudioClip";
        ObjectTypes[2].ObjectType = typeof(AudioClip);
        ObjectTypes[3].TypeName = "Mesh";
        ObjectTypes[3].ObjectType = typeof(Mesh);

        ObjectTypes[4].TypeName = "Material";
        ObjectTypes[4].ObjectType = typeof(Material);

        ObjectTypes[5].TypeName = "GameObject";
        ObjectTypes[5].ObjectType = typeof(GameObject);

        ObjectTypes[6].TypeName = "Component";
        ObjectTypes[6].ObjectType = typeof(Component);

        ObjectTypes[7].TypeName = "AnimationClip";
        ObjectTypes[7].ObjectType = typeof(AnimationClip);

        ObjectTypes[8].TypeName = "ParticleSystem";
        ObjectTypes[8].ObjectType = typeof(ParticleSystem);

        ObjectTypes[9].TypeName = "ParticleEmitter";
        ObjectTypes[9].ObjectType = typeof(ParticleEmitter);

        ObjectTypes[10].TypeName = "AssetBundle";
        ObjectTypes[10].ObjectType = typeof(AssetBundle);

        ObjectTypes[11].TypeName = "MonoBehaviour";
        ObjectTypes[11].ObjectType = typeof(MonoBehaviour);
        
        ObjectTypes[12].TypeName = "RenderTexture";
        ObjectTypes[12].ObjectType = typeof(RenderTexture);
    }
    /// <summary>
    /// Exact-type lookup: a subclass of a registered type does not match, and an unregistered type
    /// returns -1.
    /// </summary>
    int GetResourceIndex(Type type)
    {
        for (int i = 0; i < ObjectTypes.Length; ++i)
        {
            if (ObjectTypes[i].ObjectType == type)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Counts loaded textures whose name contains "TempBuffer" and sums their runtime memory into
    /// the ref outputs, which are reset first; it returns true in every case.
    /// </summary>
    bool GetTempBufferInfo(ref int Count, ref long Size)
    {
        UnityEngine.Object[] TempBuffer = Resources.FindObjectsOfTypeAll(typeof(Texture));
        Count = 0;
        Size = 0;
        for (int i = 0; i < TempBuffer.Length; ++i)
        {
            // FindObjectsOfTypeAll can include objects Unity already treats as destroyed, and the
            // overloaded == reports those as null, so they are skipped.
            if (TempBuffer[i] == null)
                continue;

            if (TempBuffer[i].name.Contains("TempBuffer"))
            {
                Count++;
                Size += Profiler.GetRuntimeMemorySize(TempBuffer[i]);
            }
        }
        return true;
    }

    void PrintObjectOfTypeInfo(Type type, ObjectMemoryInfo[] ObjectMem)
    {

    }

    void PrintNoParentsObject()
    {
        return;
 

    }
    /// <summary>
    /// Set in Awake; every static entry point checks it and does nothing while it is null.
    /// </summary>
    static GameProfile _Instance;
    /// <summary>
    /// Reports the UnityEngine.Object total, which already spans every tracked type, as of the last
    /// GetMemoryUsed refresh.
    /// </summary>
    long GetApplicationMemory() 
    {
        long Apply = 0;
        Apply += ObjectTypes[0].MemoryUsed;
        return Apply;
    }
    /// 当前场景 ***需要外部设置
    int _CurrentSceneID = 0;
    /// <summary>
    /// Has no effect until Awake has set _Instance.
    /// </summary>
    public static void SetCurrentSceneID(int SceneID)
    {
        if (_Instance == null)
            return;
        _Instance._CurrentSceneID = SceneID;
    }

    /// <summary>
    /// Returns 0 while no instance exists.
    /// </summary>
    public static int GeCurrentSceneID()
    {
        if (_Instance == null)
            return 0;
        return _Instance._CurrentSceneID;
    }
    public static void PrintMemoryUsage(int SceneID)
    {
        if (EnableLog == false)
            return;
        if (_Instance == null)
            return;
        return;
    }


    void PrintObjectCount(string FilePath, string Content) {

    }

    void PrintObjectCount(string FilePath, int SceneID)
    {
    }

    void PrintRoutineSession()
    {
        return;
    }

    /// <summary>
    /// Appends one line ending in LineBreak, creating the file on first use, so repeated calls with
    /// the same path accumulate lines.
    /// </summary>
    public static void WriteContent(string FilePath, string Content)
    {
        if (!File.Exists(FilePath))
            File.WriteAllText(FilePath, Content + LineBreak);
        else
            File.AppendAllText(FilePath, Content + LineBreak);
    }

    /// <summary>
    /// Writes two text files: every loaded GameObject as a root-to-leaf path, and every component
    /// with its owner, followed by per-type counts.
    /// </summary>
    void PrintGameObjectAndComponentInfo() 
    {
        UnityEngine.Object[] InLevelObject = Resources.FindObjectsOfTypeAll(typeof(GameObject));
        UnityEngine.Object[] InLevelCompoment = Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Component));

        string[] GameObjectState = new string[InLevelObject.Length];

        for (int i = 0; i < InLevelObject.Length; ++i)
        {

            GameObject TmpNode = InLevelObject[i] as GameObject;
            string TreeNode = (TmpNode as UnityEngine.Object).name;

            //遍历到最上节点
            while ((TmpNode as GameObject).transform.parent)
            {
                TmpNode = ((TmpNode as GameObject).transform.parent as Component).gameObject;
                TreeNode = (TmpNode as UnityEngine.Object).name + "<=" + TreeNode;
            }
            GameObjectState[i] = TreeNode;
        }
        // Sorts the path strings with CompareStr; the other two sorts use name comparers.
        Algorithm.QuickSort(ref GameObjectState, CompareStr, 0,GameObjectState.Length-1);
        Algorithm.QuickSort(ref InLevelObject, CompareGameObjectName, 0, InLevelObject.Length - 1);
        Algorithm.QuickSort(ref InLevelCompoment, CompareComponentAttachName, 0, InLevelCompoment.Length - 1);

        string DayFormat = "yyyy/MM/dd";
        // Removing the slashes from the yyyy/MM/dd format yields a yyyyMMdd folder name per day.
        string Year = System.DateTime.Now.ToString(DayFormat).Replace("/", string.Empty);
        string PrintPath = Directory.GetCurrentDirectory() + "\\Profile\\" + Year + "\\GameObjectInfo\\";
        string Content;

        string TimeFormat = "HH_mm_ss";
        // File names have one-second resolution, and WriteContent appends, so two dumps within the
        // same second share one file.
        string Time = PrintPath + System.DateTime.Now.ToString(TimeFormat) + ".txt";
        if (!Directory.Exists(PrintPath))
            Directory.CreateDirectory(PrintPath);

        for (int i = 0; i < GameObjectState.Length;++i )
        {
            WriteContent(Time, GameObjectState[i]);
        }
        WriteContent(Time,string.Format("Count={0}",GameObjectState.Length));

        PrintPath = Directory.GetCurrentDirectory() + "\\Profile\\" + Year + "\\CompnentInfo\\";
        TimeFormat = "HH_mm_ss";
        Time = PrintPath + System.DateTime.Now.ToString(TimeFormat) + ".txt";
        if (!Directory.Exists(PrintPath))
            Directory.CreateDirectory(PrintPath);

        Dictionary<Type, int> TypeCount = new Dictionary<Type, int>();
        foreach (Component Item in InLevelCompoment)
        {
            // Writes "OwnerName<=ComponentType", or just the type name when the GameObject reads
            // as null.
            Content = (Item.gameObject == null)? Item.GetType().UnderlyingSystemType.ToString():string.Format("{0}<={1}", (Item as Component).gameObject.name, Item.GetType().UnderlyingSystemType);
            WriteContent(Time, Content);
            Type Kind = ((Item as Component).GetType() as Type).UnderlyingSystemType;
            // Tallies components by concrete runtime type for the summary lines written after the
            // full list.
            if (TypeCount.ContainsKey(Kind))
            {
                TypeCount[Kind]++;
            }
            else
            {
                TypeCount.Add(Kind, 1);
            }
        }
        WriteContent(Time, string.Format("Count={0}", InLevelCompoment.Length));
        foreach (KeyValuePair<Type, int> Item in TypeCount)
        {
            WriteContent(Time, string.Format("Type={0} Count={1}", Item.Key, Item.Value));
        }

    }

    /// <summary>
    /// True when Item1 sorts after Item2 by ordinal-culture string comparison.
    /// </summary>
    bool CompareStr(string Item1, string Item2)
    {
        return Item1.CompareTo(Item2) > 0;
    }

    bool CompareGameObjectName(UnityEngine.Object Item1, UnityEngine.Object Item2)
    {
        return ((Item1 as GameObject) as UnityEngine.Object).name.CompareTo(((Item2 as GameObject) as UnityEngine.Object).name) > 0;
    }

    /// <summary>
    /// Orders components by owner GameObject name, treating a missing owner as an empty name.
    /// </summary>
    bool CompareComponentAttachName(UnityEngine.Object Item1, UnityEngine.Object Item2)
    {
        Component Item1Com = Item1 as Component;
        Component Item2Com = Item2 as Component;

        string Item1Name = (Item1Com.gameObject != null) ? Item1Com.gameObject.name : string.Empty;
        string Item2Name = (Item2Com.gameObject != null) ? Item2Com.gameObject.name : string.Empty;


        GameObject object1 = Item1Com.gameObject;
        GameObject object2 = Item2Com.gameObject;
        return Item1Name.CompareTo(Item2Name) > 0;
    }

    /// 打印当前内存使用
    void PrintMemoryUsed(PrintCause cause, int SceneID)
    {
        if (EnableLog == false)
            return;
        return;

    }

    /// <summary>
    /// Only checks keys once 0.3 seconds have passed since the last toggle, so holding RightAlt+P
    /// flips the overlay at most about three times a second.
    /// </summary>
    void Update()
    {
        if ((Time.realtimeSinceStartup - _LastInputTick) < 0.3f)
            return;

        if (Input.GetKey(KeyCode.P) && Input.GetKey(KeyCode.RightAlt))
        {
            _Visible = !_Visible;
            _LastInputTick = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Divides by 1024 while the value is strictly greater than 1024, up to GB; 1024 gives
    /// "1024.00BYTE", 1536 gives "1.50KB" and 5242880 gives "5.00MB".
    /// </summary>
    public static string ConvertSize(long size)
    {
        string UsedSize = "BYTE";
        double MemorySize = size;
        if (MemorySize > 1024)
        {
            MemorySize = MemorySize / 1024;
            UsedSize = "KB";
        }

        if (MemorySize > 1024)
        {
            MemorySize = MemorySize / 1024;
            UsedSize = "MB";
        }
        if (MemorySize > 1024)
        {
            MemorySize = MemorySize / 1024;
            UsedSize = "GB";
        }
        return MemorySize.ToString("f2") + UsedSize;
    }

    /// <summary>
    /// Counts every loaded object by concrete type, sorts the counts with CompareTypeCount, and
    /// writes one line per type plus a total to TypeOverView_HH_mm_ss.txt in the dated Profile
    /// folder.
    /// </summary>
    void PrintTypeOverview()
    {
        Dictionary<Type, UsedTypeOverView> Tmp = new Dictionary<Type, UsedTypeOverView>();
        UnityEngine.Object[] ResourcesArray = Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Object));
        UsedTypeOverView TmpOverView;
        foreach (UnityEngine.Object Item in ResourcesArray)
        {
            Type Kind = Item.GetType().UnderlyingSystemType;

            // The entry is read, incremented and stored back under the same key so the dictionary
            // holds the new count.
            if (Tmp.TryGetValue(Kind, out TmpOverView))
            {
                TmpOverView.Count++;
                Tmp[Kind] = TmpOverView;

            }
            else
            {
                TmpOverView = new UsedTypeOverView();
                TmpOverView.type = Kind;
                TmpOverView.Count = 1;
                Tmp.Add(Kind, TmpOverView);
            }
        }
        string DayFormat = "yyyy/MM/dd";
        string Year = System.DateTime.Now.ToString(DayFormat).Replace("/", string.Empty);
        string PrintPath = Directory.GetCurrentDirectory() + "\\Profile\\" + Year + "\\";
        string Content = string.Empty;
        string FullPath = string.Empty;
        UsedTypeOverView[] CountOverArray = new UsedTypeOverView[Tmp.Count];
        Tmp.Values.CopyTo(CountOverArray, 0);
        Algorithm.QuickSort(ref CountOverArray, CompareTypeCount, 0, CountOverArray.Length - 1);

        foreach (UsedTypeOverView Item in CountOverArray)
        {
            Content += string.Format("Type={0}    Count={1}", Item.type, Item.Count) + LineBreak;
        }
        Content += string.Format("Total TypeCount={0}", CountOverArray.Length) + LineBreak;
        // The total line is always appended, so Content is never empty here and a file is always
        // written; WriteAllText replaces a file made in the same second.
        if (Content != string.Empty)
        {
            if (!Directory.Exists(PrintPath))
                Directory.CreateDirectory(PrintPath);

            DayFormat = "HH_mm_ss";
            string Time = System.DateTime.Now.ToString(DayFormat);

            FullPath = PrintPath + "TypeOverView_" + Time + ".txt";
            File.WriteAllText(FullPath, Content);
        }
    }
    /// <summary>
    /// Draws the overlay text for one OnGUI pass: the type rows, a heap line and the slowest-method
    /// line below them, and when a type is traced, its first 30 objects in a second column.
    /// </summary>
    void ShowMemInfo() {
        string UnitStr = string.Empty;
        int BaseUI = 0;

        long usedHeapSize = 0;
        GUIStyle _DebugStyle = new GUIStyle();
        usedHeapSize = Profiler.usedHeapSize;

        
        _MemoryInfo = "usedHeapSize: " + ConvertSize(usedHeapSize);
        // Placed below the thirteen type rows: y = 80 + (13 + 0) * 20 = 340, with the method line
        // next at 360.
        GUI.Label(new Rect(10,
                                              _PanelTop + (ObjectTypes.Length + (BaseUI)) * _ObjectHeight,
                                              300,
                                              _ObjectHeight), _MemoryInfo);
        BaseUI++;
        PROCESS_MEMORY_COUNTERS info;
        info = new PROCESS_MEMORY_COUNTERS();
        _DebugStyle.normal.textColor = Color.yellow;
        GUI.Label(new Rect(10,
                                              _PanelTop + (ObjectTypes.Length + (BaseUI)) * _ObjectHeight,
                                              1000,
                                              _ObjectHeight), 
                                              MethodMonitor.Instance.GetSimpleInfo(),_DebugStyle);
        BaseUI++;
        if (_TraceTypeID >= 0)
        {
            // The list is rebuilt from FindObjectsOfTypeAll on every OnGUI pass while tracing,
            // ordered by the current _SortKind.
            ObjectMemoryInfo[] TopCostObject = GetTopCostObject(ObjectTypes[_TraceTypeID].ObjectType,30);
            if (TopCostObject != null)
            {
                for (int i = 0; i < TopCostObject.Length; ++i)
                {
                    // Objects destroyed since the list was built read as false and are skipped.
                    if (!TopCostObject[i].Object)
                        continue;
                    _MemoryInfo = TopCostObject[i].Object.name + ": " + ConvertSize(TopCostObject[i].MemoryUsed);
                    GUI.Label(new Rect(400,
                                                          _PanelTop + i * _ObjectHeight,
                                                          300,
                                                          _ObjectHeight), _MemoryInfo);
                }
 
            }

            if (TraceRTexture)
            {
                GUI.DrawTexture(new Rect(600, _PanelTop, TraceRTexture.width, TraceRTexture.height), TraceRTexture);
            }
            TopCostObject = null;
        }

        // Shows the cached values from the last GetMemoryUsed, so rows can lag by up to half a
        // second.
        for (int i = 0; i < ObjectTypes.Length; ++i)
        {
 
            UnitStr = ConvertSize(ObjectTypes[i].MemoryUsed);

            _MemoryInfo = ObjectTypes[i].TypeName + ": " + UnitStr
                        + " Count=" + ObjectTypes[i].ObjectCount;

            GUI.Label(new Rect(10,
                                               _PanelTop + i * _ObjectHeight,
                                               350,
                                               _ObjectHeight), _MemoryInfo);
 
        }
        // The refresh after drawing is throttled to once per 0.5 seconds because OnGUI can run
        // several times per frame.
        if (Time.realtimeSinceStartup - _LastUpdateTick < 0.5f)
        {
            return;
        }
        GetMemoryUsed();
        _LastUpdateTick = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Returns all objects of the type in the current sort order and writes the chosen display name
    /// back onto each object's name.
    /// </summary>
    ObjectMemoryInfo[] GetObjectsInfo(Type type,ref int Count,ref long Size)
    {
        UnityEngine.Object[] InLevelObject = Resources.FindObjectsOfTypeAll(type);
        ObjectMemoryInfo[] SortObjectMemory = GetTopCostObject(type,InLevelObject.Length);
 
        for (int i = 0; i < SortObjectMemory.Length; ++i)
        {
            string Name = String.Empty;
            if(Name == string.Empty)
                Name = SortObjectMemory[i].Object.name;

            // For an AssetBundle that still has no name, the bundle's mainAsset name is used when
            // one is present.
            if (type == typeof(AssetBundle) && Name == string.Empty && 
                        InLevelObject[i] is AssetBundle)
            {
                AssetBundle TmpBundle = InLevelObject[i] as AssetBundle;
                if (TmpBundle.mainAsset)
                {
                    Name = TmpBundle.mainAsset.name;
                }
            }


            SortObjectMemory[i].Object.name = Name;

        }

        return SortObjectMemory;
    }
    /// <summary>
    /// Refreshes byte totals and counts for every tracked type and keeps MaxMemoryUsed as a running
    /// peak; rows overlap because base types include their subclasses.
    /// </summary>
    void GetMemoryUsed()
    {
        for (int i = 0; i < ObjectTypes.Length; ++i)
        {
            ObjectTypes[i].MemoryUsed = GetMemorySize(ObjectTypes[i].ObjectType, ref ObjectTypes[i].ObjectCount);
            ObjectTypes[i].MaxMemoryUsed = Math.Max(ObjectTypes[i].MaxMemoryUsed, ObjectTypes[i].MemoryUsed);
        }
    }

    long GetBundleSize(string RelatedPath)
    {
        long BundleSize = 0;
        return BundleSize;
    }

    void PrintBundlePoolSize(int SceneID)
    {
        return;
    }
 
    /// <summary>
    /// The blank header button clears tracing; numbered row buttons select that type, and choosing
    /// any type other than RenderTexture clears TraceRTexture.
    /// </summary>
    void ShowButton()
    {
        string UnitStr = string.Empty;
        

        if (GUI.Button(new Rect(350, _PanelTop - _ObjectHeight,50, _ObjectHeight), string.Empty))
        {
            _TraceTypeID = -1;
        }

        for (int i = 0; i < ObjectTypes.Length; ++i)
        {
            if (GUI.Button(new Rect(350,_PanelTop + i * _ObjectHeight, 50, _ObjectHeight), i.ToString()))
            {
                _TraceTypeID = (byte)i;
                if (ObjectTypes[_TraceTypeID].ObjectType != typeof(RenderTexture))
                    TraceRTexture = null;
             }
        }
    }
    /// <summary>
    /// Stretches the gray texture made in Awake to the current screen size, so a resized window
    /// stays covered.
    /// </summary>
    void ShowBackground()
    {
        if (Screen.width != Background.Rectangle.width ||
                    Screen.height != Background.Rectangle.height)
        {
            Background.Rectangle.width = Screen.width;
            Background.Rectangle.height = Screen.height;
        }
        GUI.DrawTexture(Background.Rectangle, Background.Image);
  
    }

    enum SortKind
    {
        SortbySize,
        SortbyName
    }
    SortKind _SortKind = SortKind.SortbySize;
    
    /// <summary>
    /// Two toggles act as a radio pair: clicking the unchecked one makes GUI.Toggle return true and
    /// switches _SortKind, while clicking the checked one changes nothing.
    /// </summary>
    void ShowToggle()
    {
        bool IsSort = false;
        bool IsSortName = false;
        switch (_SortKind)
        {
            case SortKind.SortbySize:
                IsSort = true;
                break;
            case SortKind.SortbyName:
                IsSortName = true;
                break;
        }
        if (GUI.Toggle(new Rect(410, _PanelTop - _ObjectHeight, 100, _ObjectHeight),IsSort,"SortBySize"))
        {
            _SortKind = SortKind.SortbySize;
            // Clearing IsSortName before the second toggle is drawn stops it from also reporting
            // true in the same pass.
            IsSortName = false;
            
        }
        if (GUI.Toggle(new Rect(510, _PanelTop - _ObjectHeight, 100, _ObjectHeight), IsSortName, "SortbByName"))
        {
            _SortKind = SortKind.SortbyName;
            IsSort = false;
        }
    }

    /// <summary>
    /// The drawing order matters: the backdrop goes first so the labels, buttons and toggles appear
    /// on top of it.
    /// </summary>
    void OnGUI() {
        if (!_Visible)
            return;
        ShowBackground();
        ShowMemInfo();
        ShowButton();
        ShowToggle();

    }

    /// <summary>
    /// ObjectCount is reset before the search, so a type with no loaded objects reports 0 bytes and
    /// a count of 0.
    /// </summary>
    long GetMemorySize(Type type, ref int ObjectCount)
    {
        long MemorySize = 0;
        ObjectCount = 0;

        UnityEngine.Object[] ObjectArray = Resources.FindObjectsOfTypeAll(type);
        if (ObjectArray == null || ObjectArray.Length < 1)
            return 0;
        ObjectCount = ObjectArray.Length;
        foreach (UnityEngine.Object item in ObjectArray)
        {
            MemorySize += UnityEngine.Profiler.GetRuntimeMemorySize(item);
        }
        return MemorySize;
    }

    /// <summary>
    /// Returns null when PrintDetail is off; otherwise returns every object of the type with its
    /// runtime size, sorted by CompareNameMore.
    /// </summary>
    ObjectMemoryInfo[] GetMemInfo(Type type)
    {
        ObjectMemoryInfo[] SortObjectMemory = null;
        if (PrintDetail)
        {
            UnityEngine.Object[] InLevelObject = null;

            InLevelObject = Resources.FindObjectsOfTypeAll(type);

            SortObjectMemory = new ObjectMemoryInfo[InLevelObject.Length];
            for (int i = 0; i < InLevelObject.Length; ++i)
            {
                SortObjectMemory[i].Object = InLevelObject[i];
                SortObjectMemory[i].MemoryUsed = UnityEngine.Profiler.GetRuntimeMemorySize(InLevelObject[i]);
                string FilePath = string.Empty;

                if (FilePath != string.Empty)
                    SortObjectMemory[i].FilePath = FilePath;
            }
            Algorithm.QuickSort(ref SortObjectMemory, CompareNameMore, 0, SortObjectMemory.Length - 1);
        }
        return SortObjectMemory;
    }

    /// <summary>
    /// Measures every object of the type, sorts by the overlay's current _SortKind, and copies the
    /// first TopCount entries; requesting 30 when 12 exist returns 12.
    /// </summary>
    ObjectMemoryInfo[] GetTopCostObject(Type type,int TopCount)
    {
        UnityEngine.Object[] InLevelObject = Resources.FindObjectsOfTypeAll(type);
        ObjectMemoryInfo[] SortObjectMemory = new ObjectMemoryInfo[InLevelObject.Length];
        for (int i = 0; i < InLevelObject.Length; ++i)
        {
            SortObjectMemory[i].Object = InLevelObject[i];
            SortObjectMemory[i].MemoryUsed = UnityEngine.Profiler.GetRuntimeMemorySize(InLevelObject[i]);
            string FilePath = string.Empty;
            if (FilePath != string.Empty)
                SortObjectMemory[i].Object.name = FilePath;
        }
        switch (_SortKind)
        {
            case SortKind.SortbyName:
                Algorithm.QuickSort(ref SortObjectMemory, CompareNameMore, 0, SortObjectMemory.Length - 1);
                break;
            case SortKind.SortbySize:
                Algorithm.QuickSort(ref SortObjectMemory, CompareSizeMore, 0, SortObjectMemory.Length - 1);
                break;
 
        }

        TopCount = Math.Min(TopCount, SortObjectMemory.Length);
        ObjectMemoryInfo[] TopCost = new ObjectMemoryInfo[TopCount];
        for(int i = 0; i < TopCount; ++ i)
        {
            TopCost[i] = SortObjectMemory[i];
        }
        return TopCost;
    }
    #region SortComp
    bool CompareSizeMore(ObjectMemoryInfo Item1, ObjectMemoryInfo Item2)
    {
        return Item1.MemoryUsed > Item2.MemoryUsed;
    }
    /// <summary>
    /// Name comparison ignores case by lowering both names first, so "Rock" and "rock" compare as
    /// equal.
    /// </summary>
    bool CompareNameMore(ObjectMemoryInfo Item1, ObjectMemoryInfo Item2)
    {
        string temp1 = Item1.Object.name;
        string temp2 = Item2.Object.name;
        string templ = string.Empty;
        string temp2l = string.Empty;
        if (templ != string.Empty)
            temp1 = templ;
        if (temp2l != string.Empty)
            temp2 = temp2l;
        temp1 = temp1.ToLower();
        temp2 = temp2.ToLower();
        return temp1.CompareTo(temp2) > 0;
    }
    bool CompareTypeCount(UsedTypeOverView Item1, UsedTypeOverView Item2)
    {
        return Item1.Count > Item2.Count;
    }
    #endregion

    #region Profile Function
   
    /// <summary>
    /// Opens a timing sample for the calling method when an instance exists and PrintDetail is on;
    /// it must be paired with EndSample from the same method.
    /// </summary>
    public static void BeginSample()
    {
        if (_Instance == null)
            return;
        if (!_Instance.PrintDetail)
            return;

        MethodMonitor.Instance.BeginMonitor(string.Empty);
    }
    /// <summary>
    /// Closes the innermost sample; MethodMonitor ignores the call if it comes from a different
    /// method than the one that opened it.
    /// </summary>
    public static void EndSample()
    {
        if (_Instance == null)
            return;
        if (!_Instance.PrintDetail)
            return;

        MethodMonitor.Instance.EndMonitor();
    }
    /// <summary>
    /// Same as BeginSample() but keys the result by Param as well, and it checks only for an
    /// instance, not PrintDetail.
    /// </summary>
    public static void BeginSample(string Param)
    {
        if (_Instance == null)
            return;
        MethodMonitor.Instance.BeginMonitor(Param);
    }
    #endregion
    public static PushMessageFunc MessageDelegate = null;
    #endregion
}
