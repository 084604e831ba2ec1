// Stand-in of the Unity player (the host program): it builds the game's boot scene ("Main Camera" with its "Music"
// child, and the object holding TGameEngine) and runs the frame loop, reading typed commands on standard input:
// click PATH | press PATH | release PATH | hover PATH | drop PATH TARGETPATH | drag PATH DX DY | type PATH TEXT | back |
// pause | resume | wait N | screen | quit
// | gui TEXT (presses OnGUI's button of that text) | guitype N TEXT (types into the Nth text field OnGUI drew)
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

public static class Player
{
    // The boot scene of the game: what Unity's scene file held.
    public static void BuildBootScene(string iPersistentPath)
    {
        PlayerLoop.Init(Path.Combine(FindRepoRoot(), "src", "Assets"), iPersistentPath);
        GameObject aCamera = new GameObject("Main Camera");
        GameObject aMusic = new GameObject("Music");
        aMusic.transform.parent = aCamera.transform;
        new GameObject("GameEngine").AddComponent<TGameEngine>();
    }

    public static string FindRepoRoot()
    {
        string aDir = AppContext.BaseDirectory;
        while (aDir != null && !File.Exists(Path.Combine(aDir, "Program.csproj")))
            aDir = Path.GetDirectoryName(aDir);
        return aDir ?? Directory.GetCurrentDirectory();
    }

    // Runs one typed command; returns false on quit.
    public static bool Command(string iLine, TextWriter iOut)
    {
        string[] aPart = iLine.Trim().Split(new[] { ' ' }, iLine.TrimStart().StartsWith("type") || iLine.TrimStart().StartsWith("drop") ? 3 : 2, StringSplitOptions.RemoveEmptyEntries); // other paths may hold spaces
        if (aPart.Length == 0) return true;
        Match aDrag = Regex.Match(iLine, @"^\s*drag\s+(.+)\s+(\S+)\s+(\S+)\s*$");
        if (aDrag.Success) aPart = new[] { "drag", aDrag.Groups[1].Value, aDrag.Groups[2].Value, aDrag.Groups[3].Value };
        GameObject aObj = aPart.Length > 1 ? GameObject.Find(aPart[1]) : null;
        if (aPart.Length > 1 && aPart[0] != "wait" && !aPart[0].StartsWith("gui") && aObj == null)
        {
            iOut.WriteLine("no object " + aPart[1]);
            return true;
        }
        switch (aPart[0])
        {
            case "click": UICamera.Click(aObj); break;
            case "press": UICamera.Press(aObj, true); break;
            case "release": UICamera.Press(aObj, false); break;
            case "hover": UICamera.Hover(aObj, true); break;
            case "drop": UICamera.Drop(aObj, aPart.Length > 2 ? GameObject.Find(aPart[2]) : null); break;
            case "drag": UICamera.Drag(aObj, new Vector2(float.Parse(aPart[2], CultureInfo.InvariantCulture), float.Parse(aPart[3], CultureInfo.InvariantCulture))); break;
            case "back": PlayerLoop.Key(KeyCode.Escape, true); Frame(); PlayerLoop.Key(KeyCode.Escape, false); break;
            case "pause": PlayerLoop.Pause(true); break;
            case "resume": PlayerLoop.Pause(false); break;
            case "type": aObj.GetComponent<UIInput>().text = aPart.Length > 2 ? aPart[2] : string.Empty; break;
            case "wait": for (int i = aPart.Length > 1 ? int.Parse(aPart[1]) : 1; i > 0; i--) Frame(); break;
            case "screen": iOut.Write(Screen()); break;
            case "gui": if (Array.IndexOf(PlayerLoop.Gui, "button \"" + aPart[1] + "\"") < 0) iOut.WriteLine("no gui button " + aPart[1]); else PlayerLoop.GuiPress(aPart[1]); break;
            case "guitype": string[] aField = aPart[1].Split(new[] { ' ' }, 2); PlayerLoop.GuiType(int.Parse(aField[0]), aField.Length > 1 ? aField[1] : string.Empty); break;
            case "quit": return false;
            default: iOut.WriteLine("unknown command " + aPart[0]); break;
        }
        return true;
    }

    // Every active GameObject under the UI root, with the text of its UILabel and the name of its UISprite; then the GUI
    // controls OnGUI drew.
    public static string Screen()
    {
        StringBuilder aText = new StringBuilder();
        foreach (GameObject aRoot in PlayerLoop.Roots)
            if (aRoot != null && aRoot.name.StartsWith("UI_Root"))
            {
                // GetComponent would give a placeholder a new label: look the labels up without making any
                Dictionary<GameObject, UILabel> aLabels = new Dictionary<GameObject, UILabel>();
                foreach (UILabel aLabel in aRoot.GetComponentsInChildren<UILabel>()) aLabels.TryAdd(aLabel.gameObject, aLabel);
                Dictionary<GameObject, UISprite> aSprites = new Dictionary<GameObject, UISprite>();
                foreach (UISprite aSprite in aRoot.GetComponentsInChildren<UISprite>()) aSprites.TryAdd(aSprite.gameObject, aSprite);
                Print(aRoot.transform, aRoot.name, aText, aLabels, aSprites);
            }
        foreach (string aControl in PlayerLoop.Gui) aText.AppendLine("GUI " + aControl);
        return aText.ToString();
    }

    static void Print(Transform iNode, string iPath, StringBuilder iText, Dictionary<GameObject, UILabel> iLabels, Dictionary<GameObject, UISprite> iSprites)
    {
        if (!iNode.gameObject.activeSelf) return;
        UILabel aLabel;
        UISprite aSprite;
        iText.Append(iLabels.TryGetValue(iNode.gameObject, out aLabel) && !string.IsNullOrEmpty(aLabel.text) ? iPath + " \"" + aLabel.text + "\"" : iPath);
        iText.AppendLine(iSprites.TryGetValue(iNode.gameObject, out aSprite) && !string.IsNullOrEmpty(aSprite.spriteName) ? " [sprite " + aSprite.spriteName + "]" : "");
        foreach (Transform aChild in iNode) Print(aChild, iPath + "/" + aChild.name, iText, iLabels, iSprites);
    }

    public static void Main(string[] iArgs)
    {
        string aPersistent = iArgs.Length > 0 ? iArgs[0] : Path.Combine(Path.GetTempPath(), "PuzzlePlayer");
        Directory.CreateDirectory(aPersistent);
        BuildBootScene(aPersistent);
        BlockingCollection<string> aLines = new BlockingCollection<string>();
        new Thread(() => { string aLine; while ((aLine = Console.ReadLine()) != null) aLines.Add(aLine); aLines.CompleteAdding(); }) { IsBackground = true }.Start();
        while (!PlayerLoop.QuitRequested)
        {
            string aLine;
            if (aLines.TryTake(out aLine, 0) && !Command(aLine, Console.Out)) break;
            if (aLines.IsCompleted) break;
            Frame();
        }
    }

    static readonly System.Diagnostics.Stopwatch mClock = System.Diagnostics.Stopwatch.StartNew();
    static double mNextFrame;

    // One frame, paced at Time.deltaTime in real time, so that game time and the network's time agree.
    public static void Frame()
    {
        PlayerLoop.Frame();
        mNextFrame = Math.Max(mNextFrame + Time.deltaTime, mClock.Elapsed.TotalSeconds - 0.1);
        int aSleep = (int)((mNextFrame - mClock.Elapsed.TotalSeconds) * 1000);
        if (aSleep > 0) Thread.Sleep(aSleep);
    }
}
