/*
 * Debug panel that deletes the persistent save folder after a typed confirmation, removing its
 * contents depth-first.
 */
using UnityEngine;
using System.IO;

public class DebugDeleteSave : MonoBehaviour
{
    /// <summary>
    /// These offsets are static and shared by every instance, so changing them moves both the text
    /// field and the button.
    /// </summary>
    public static float mPosX = 150f;
    public static float mPosY = 0f;

    private string mIdxText = string.Empty;
    void OnGUI()
    {
        mIdxText = GUI.TextField(new Rect(mPosX + 100, mPosY + 80, 80, 26), mIdxText, 25);

        if (GUI.Button(new Rect(mPosX + 100, mPosY + 0, 100, 60), "Delete"))
        {

            // Nothing is deleted unless the text field holds exactly this value.
            if (mIdxText != "1111")
            {
                return;
            }
            if (Directory.Exists(Application.persistentDataPath + GGameConst.mDataPath))
            {
                DeleteDirectory(Application.persistentDataPath + GGameConst.mDataPath);
            }
        }
    }
    /// <summary>
    /// An empty folder is removed at once and returns without logging. Otherwise each subfolder is
    /// cleared first, then the files are deleted, so the final Delete call sees an empty folder.
    /// </summary>
    private static void DeleteDirectory(string dir)
    {
        // 取得資料夾裡的所有項目
        if (Directory.GetDirectories(dir).Length == 0 &&
            Directory.GetFiles(dir).Length == 0)
        {
            // 是空資料夾，就直接刪除
            Directory.Delete(dir);
            return;
        }
        foreach (string item in Directory.GetDirectories(dir))
        {
            // 資料夾，呼叫自訂方法進行遞迴處理
            DeleteDirectory(item);
        }
        foreach (string file in Directory.GetFiles(dir))
        {
            // 檔案，直接刪除
            File.Delete(file);
        }
        // 最後，自己也要刪除
        Directory.Delete(dir);
        
        Debug.Log("Save檔已清除");
    }
}
