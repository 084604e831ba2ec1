/*
 * Scrolls this object's main texture vertically for about one second after the static Start call;
 * the flag and timestamps are static, so every instance starts and stops together.
 */
using UnityEngine;

public class RoomScroll : MonoBehaviour
{
    private static float PreTime = 0;

    private float ScrollSpeed = 0.1f;
    private static bool mFlag = false;
    public static bool Flag
    {
        get
        {
            return mFlag;
        }
    }
    private static float StartTime;

    void Update()
    {
        if (true == mFlag)
        {

            float lRandom;
            float lTempTime = Time.time;
            lRandom = renderer.material.GetTextureOffset("_MainTex").y;
            if (lRandom < -1)
            {
                renderer.material.mainTextureOffset = new Vector2(0, 1);
            }
            else
            {
                // The offset advances by the frame's elapsed seconds times ScrollSpeed, so 0.5 s
                // adds 0.05.
                lRandom = lRandom + (float)((lTempTime - PreTime) * ScrollSpeed);
                renderer.material.mainTextureOffset = new Vector2(0f, lRandom);
            }
            PreTime = lTempTime;

            if (Time.time - StartTime > 1.0f)
                Stop();
        }
    }

    public static void Stop()
    {
        mFlag = false;
    }
    public static void Start()
    {
        mFlag = true;
        // Resetting both timestamps makes the first frame's step and the one-second limit count
        // from this call.
        PreTime = Time.time;
        StartTime = Time.time;
    }
}
