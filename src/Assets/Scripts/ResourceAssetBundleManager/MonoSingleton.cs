/*
 * Lazily creates the instance on first Inst access, on a GameObject kept across scene loads. The
 * object is renamed to ResName once the component exists, and Init runs after that.
 */
using UnityEngine;

/// <summary>
/// 單例 MonoBehaviour：第一次取 Inst 時建立自己的 GameObject(名為 ResName)並呼叫 Init
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T mInst = null;

    public static T Inst
    {
        get
        {
            if (mInst == null)
            {
                GameObject aObj = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(aObj);
                mInst = aObj.AddComponent<T>();
                aObj.name = mInst.ResName;
                mInst.Init();
            }
            return mInst;
        }
    }

    public abstract string ResName { get; }

    protected virtual void Init()
    {
    }
}
