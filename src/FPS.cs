/*
 * Shows the frame rate in the top-left corner, averaged and refreshed about once a second.
 */
using UnityEngine;

/// <summary>
/// 內部版顯示每秒張數
/// </summary>
public class FPS : MonoBehaviour
{
    private float mTime;
    private int mFrames;
    private float mFps;

    void Update()
    {
        mTime += Time.deltaTime;
        mFrames++;
        if (mTime >= 1f)
        {
            // Example: 58 frames over 1.02 s gives 56.9, and both counters then restart.
            mFps = mFrames / mTime;
            mTime = 0;
            mFrames = 0;
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 100, 20), "FPS:" + mFps.ToString("F1"));
    }
}
