/*
 * Lets a tester type an account ID and a server IP, then raise the backup flag and connect through
 * the game's socket manager on a fixed port. All three values are static, so other code can read
 * them after the button is pressed.
 */
using UnityEngine;

public class DebugBackUpSave : MonoBehaviour
{
    public static string mAccountID = string.Empty;
    public static string mIP = string.Empty;
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    void OnGUI()
    {
        mAccountID = GUI.TextField(new Rect(150, 70, 300, 26), mAccountID, 40);
        mIP = GUI.TextField(new Rect(350, 120, 150, 26), mIP, 40);
        //DebugAccountID
        if (GUI.Button(new Rect(150, 120, 150, 80), "登入備檔使用"))
        {
            DebugBackUpSave.bReadBackUp = true;
            GGameEngine.GameMgr.pSocketMgr.Connect(mIP, 15800);
            Debug.Log(mAccountID);
        }
    }

    public static bool bReadBackUp = false;
}
