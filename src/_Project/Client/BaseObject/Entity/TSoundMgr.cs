/*
 * Plays one-shot sound effects chosen by a numeric ID, looked up in the sound table for an asset
 * name and a volume. Each PlaySound call loads its clip from a bundle file and adds its own
 * temporary AudioSource to the "Music" child of "Main Camera". It then waits until playback ends
 * and destroys both clip and source. When ibSave is set, the ID and clip are also recorded in
 * m_AudioDict, and the saved system setting can turn effects off entirely.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TSoundMgr : BaseObject
{
    /// <summary>
    /// Sound ID to clip; each ID is added at most once, because later saves of an ID already
    /// present are skipped.
    /// </summary>
    private Dictionary<ushort,AudioClip> m_AudioDict = new Dictionary<ushort,AudioClip>();

    //==============================================================================
    /**

    Function : TSoundMgr

    Purpose  : 建構子

    Remarks  : 

    Return   :

    Example  :

    */
    //==============================================================================
    public TSoundMgr( MonoBehaviour iMono )
    {
        mMono = iMono;
    }

    //==============================================================================
    /**

    Function : Init

    Purpose  : 初始化

    Remarks  : 

    Return   :

    Example  :

    */
    //==============================================================================
    public IEnumerator Init()
    {
        yield break;
    }

    //==============================================================================
    /**

    Function : PlaySound

    Purpose  : 播放音效

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public IEnumerator PlaySound(ushort iSoundID, bool ibSave = false, GameObject iGameObj = null)
    {
        rSystemSaveType aSystemSave = GLoadFileMgr.pSystemSaveFile.GetRecordByID((int)1);
        if (aSystemSave != null)
        {
            if (aSystemSave.mSetting.mIsPlayGameSound == 2)
            {
                // A stored mIsPlayGameSound of 2 ends the call before the table lookup or any
                // loading.
                yield break;
            }
        }

        rSoundType aSoundType = GLoadFileMgr.pSoundFile.GetRecordByID((int)iSoundID);
        if (aSoundType == null)
        {
            // An ID with no row in the sound table plays nothing.
            yield break;
        }

        string aStr = "file://" + Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mNewSoundPath + aSoundType.SoundName + ".unity3d";
        System.Uri aUri = new System.Uri(aStr);
        aStr = aUri.AbsoluteUri;

        WWW aWWW = new WWW(aStr);
        yield return aWWW;
        if(aWWW == null)
        {
            yield break;
        }

        if (aWWW.assetBundle == null)
        {
            yield break;
        }

        // Load is synchronous, so the clip is ready at once, unlike the LoadAsync used for music.
        AudioClip aClip = aWWW.assetBundle.Load(aSoundType.SoundName, typeof(AudioClip)) as AudioClip;

        aWWW.assetBundle.Unload(false);
        aWWW.Dispose();
        aWWW = null;
        

        GameObject aSoundObj = GameObject.Find("Main Camera").transform.FindChild("Music").gameObject;
        // A separate source per call lets effects overlap each other and the music on the same
        // object without touching the music source's clip.
        AudioSource aAduioSource = aSoundObj.AddComponent<AudioSource>();
        aAduioSource.clip = aClip;
        aAduioSource.panLevel = 0;
        // SoundValue is treated as a percentage: 80 gives a volume of 0.8.
        aAduioSource.volume = aSoundType.SoundValue / 100.0f;
        aAduioSource.loop = false;        
        aAduioSource.Play();          
        // Polling once per frame holds the coroutine until the clip finishes, so the cleanup below
        // runs only after playback.
        while (aAduioSource.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        if (ibSave && !m_AudioDict.ContainsKey(iSoundID))
        {
            m_AudioDict.Add(iSoundID, aAduioSource.clip);
        }
        //以前是使用aAduioSource.clip=null,現在改為直接砍掉
        Object.DestroyImmediate(aAduioSource.clip ,true );
        // The source component itself is removed too, so effects leave no extra components on the
        // object.
        Object.DestroyImmediate(aAduioSource , true);
        
        yield break;
    }
}
