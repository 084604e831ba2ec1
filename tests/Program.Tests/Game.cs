using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the Player does (same boot scene, same frame loop), against the game server stand-in on
// 127.0.0.1:15800, with a new save folder (so a new account) for each boot. Call it inside Isolated.Run.
public static class Game
{
    public const string Root = "UI_Root(Clone)/Camera/";
    public const string Login = Root + "LoginUI(Clone)/";
    public static void Boot()
    {
        Boot(NewSaveDir());
        // Booting is done only when the fast-login button answers clicks.
        Assert.True(Until(() => Clickable(Login + "Login/But_event_01/But_Fastlogin")), "login screen");
    }

    // Starts the program on a save folder: a later start on the same folder goes on with its account and login kind
    // (pass the folder through Isolated.Run to boot again with fresh static state).
    public static void Boot(string iSaveDir) { Player.BuildBootScene(iSaveDir); }

    public static string NewSaveDir()
    {
        // A unique folder per boot, so each boot starts with a new account.
        string aDir = Path.Combine(Path.GetTempPath(), "PuzzleTest" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(aDir);
        return aDir;
    }

    // Runs frames until the condition holds; a few milliseconds a frame leave the server time to answer.
    public static bool Until(Func<bool> iCondition, int iMaxFrames = 1500)
    {
        for (int i = 0; i < iMaxFrames; i++)
        {
            if (iCondition()) return true;
            PlayerLoop.Frame();
            // The 3 ms pause lets the server's replies arrive between frames.
            Thread.Sleep(3);
        }
        // One more check after the last frame, so a condition met on that frame still counts.
        return iCondition();
    }

    public static void Frames(int iCount)
    {
        for (int i = 0; i < iCount; i++) { PlayerLoop.Frame(); Thread.Sleep(3); }
    }

    public static bool Clickable(string iPath)
    {
        GameObject aObj = GameObject.Find(iPath);
        // A button counts only if it exists, has a click event and is active through its parents.
        return aObj != null && aObj.GetComponent<TUIClick>()?.mEvent != null && aObj.activeInHierarchy;
    }

    // Waits until the button answers a click, then clicks it as the Player's `click` does.
    public static void Click(string iPath)
    {
        Assert.True(Until(() => Clickable(iPath)), "no button " + iPath);
        // The command returns true when the click reached the button.
        Assert.True(Player.Command("click " + iPath, Console.Out));
    }

    public static string Screen() { return Player.Screen(); }

    // Boots, logs in fast with a new account, names the player and takes the fire pet: the main screen opens.
    public static void LoginNewPlayer(string iName = "Tester", string iSaveDir = null)
    {
        // With a folder given, the boot goes on with that folder's account.
        if (iSaveDir == null) Boot(); else Boot(iSaveDir);
        Click(Login + "Login/But_event_01/But_Fastlogin");
        Click(Login + "Hitmessage/Button_Sure");
        // The name input takes no click, so it is waited for by Find rather than Click.
        Assert.True(Until(() => GameObject.Find(Login + "KeyName/KeyInPanel/IDInput") != null));
        Player.Command("type " + Login + "KeyName/KeyInPanel/IDInput " + iName, Console.Out);
        Click(Login + "KeyName/KeyInPanel/Button_Sure");
        Click(Login + "SelectPet/Button_fire");
        Click(Login + "Sure/Button_Sure");
        // The message carries the last exception and the screen, to show where login stopped.
        Assert.True(Until(() => GGUIController.FindMenu("NewMainUI") != null), "main screen " + PlayerLoop.LastException + Screen());
    }
}
