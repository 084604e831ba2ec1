/*
 * Gives the attached UILabel the shared system font, loading the "word_st" bundle when no shared
 * font exists yet. SetSystemWord applies a font right away. When it had to load its own copy, it
 * sets bDeleteObj, and Update later swaps that copy for GameMgr.mSysFontObj once that is set,
 * destroying the loaded object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 背包字體載入
/// </summary>

public class AddBundleFont : MonoBehaviour {

    //傳進來準備要放置的字型位置
    public GameObject   mSysFontObj;
    /// <summary>
    /// Label scale applied together with the font; z is always written as 0.
    /// </summary>
    public float        mFontScaleX;
    public float        mFontScaleY;
    bool                bDeleteObj = false;

    // Use this for initialization
    void Start()
    {
        GGameEngine.Mono.StartCoroutine(SetSystemWord());
    }

    void Update()
    {
        // Waits until a shared font exists, then destroys the copy that SetSystemWord loaded and
        // reapplies font and scale from the shared one. Clearing the flag makes this happen only
        // once.
        if (bDeleteObj == true)
            if (GGameEngine.GameMgr.mSysFontObj != null)
            {
                if (mSysFontObj != null)
                {
                    DestroyObject(mSysFontObj);
                    mSysFontObj = null;
                }
                bDeleteObj = false;
                mSysFontObj = GGameEngine.GameMgr.mSysFontObj;

                //不是空物件的時候才執行
                if (transform.GetComponent<UILabel>() != null)
                {
                    //設定物件的參數
                    transform.GetComponent<UILabel>().font = mSysFontObj.GetComponent<UIFont>();
                    transform.GetComponent<UILabel>().LocalScale(new Vector3(mFontScaleX, mFontScaleY, 0));
                }
                Debug.Log("字型重新設定");
            }
    }

    public IEnumerator SetSystemWord()
    {
        //先核對是否資源有存再
        if (GGameEngine.GameMgr.mSysFontObj == null)
        {
            //開始複製資源,共3個步驟
            //1.共用字型bundle
            yield return GGameEngine.Mono.StartCoroutine(MonoSingleton<RMS>.Inst.Load(GGameEngine.Mono, "word_st"));

            //2.取出bundle裡的物件
            mSysFontObj = MonoSingleton<RMS>.Inst.mTempGameObj;

            //3.確認有無資源
            while (mSysFontObj == null)
            {
                //等下一楨
                yield return new WaitForEndOfFrame();
            }
            // Marks the loaded font as a temporary copy for Update to replace.
            bDeleteObj = true;

        }
        else
        {
            mSysFontObj = GGameEngine.GameMgr.mSysFontObj;
        }

        //不是空物件的時候才執行
        if (transform.GetComponent<UILabel>() != null)
        {
            //設定物件的參數
            transform.GetComponent<UILabel>().font = mSysFontObj.GetComponent<UIFont>();
            transform.GetComponent<UILabel>().LocalScale(new Vector3(mFontScaleX, mFontScaleY, 0));
        }
        yield break;
    }
}
