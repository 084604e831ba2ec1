/*
 * Plays one background track at a time through an AudioSource that Init attaches to the "Music"
 * child of "Main Camera", so Init must finish before PlayMusic, Pause or Play have a source to
 * use. PlayMusic skips a request whose name matches the current track, or when the saved system
 * setting turns background music off. Otherwise it destroys the previous clip, loads the named
 * clip from its asset bundle file under the persistent data path, and starts it.
 */
using UnityEngine;
using System.Collections;

public class TMusicMgr : BaseObject
{
    public AudioSource mNowSong;

    public string mSongName = string.Empty;

    //==============================================================================
    /**

    Function : TMusicMgr

    Purpose  : 建構子

    Remarks  : 

    Return   :

    Example  :

    */
    //==============================================================================
    public TMusicMgr(MonoBehaviour iMono)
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
        GameObject aSoundObj = GameObject.Find("Main Camera").transform.FindChild("Music").gameObject;
        if (aSoundObj == null)
        {
            yield break;
        }
        // AddComponent always adds a new source, so calling Init again attaches another one and
        // mNowSong then refers to the newest.
        mNowSong = aSoundObj.AddComponent<AudioSource>();
        yield break;
    }

    //==============================================================================
    /**

    Function : PlayMusic

    Purpose  : 播放背景音樂

    Remarks  : 

    Return   :

    Example  :

    */
    //==============================================================================
    public IEnumerator PlayMusic(string iName, bool iLoop = false, float iVolume = 1)
    {              
         //相同的音樂就不需要播放新的
        if (mSongName == iName)
        {
            yield break;
        }

        rSystemSaveType aSystemSave = GLoadFileMgr.pSystemSaveFile.GetRecordByID((int)1);
        if (aSystemSave != null)
        {
            if (aSystemSave.mSetting.mIsPlayBGSound == 2)
            {
                // A stored mIsPlayBGSound of 2 ends the call before the current clip or name is
                // touched, so whatever is playing keeps playing.
                yield break;
            }
        }
        //先清除掉之前播放的音效
        if (mNowSong != null)
        {
            // Passing true lets DestroyImmediate remove the clip asset loaded from the bundle
            // itself, not just drop the reference.
            Object.DestroyImmediate(mNowSong.clip, true);
            mNowSong.clip = null;
        }

        // The name is recorded before the download, so a later request for the same name is
        // skipped even if this load ends early below.
        mSongName = iName;

        string aStr;
        aStr = "file://" + Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mNewMusicPath + iName + ".unity3d";
        System.Uri aUri = new System.Uri(aStr);
        aStr = aUri.AbsoluteUri;

        WWW aWWW = new WWW(aStr);
        yield return aWWW;
        if (aWWW == null)
        {
            yield break;
        }
        if (aWWW.assetBundle == null)
        {
            yield break;
        }


        // The clip inside the bundle is looked up by the same name as the bundle file.
        AssetBundleRequest aReq = aWWW.assetBundle.LoadAsync(iName, typeof(AudioClip));
        yield return aReq;

        AudioClip aClip = aReq.asset as AudioClip;
       
        // Unload(false) frees the bundle but keeps the assets already loaded from it, so aClip
        // stays usable.
        aWWW.assetBundle.Unload(false);
        aWWW.Dispose();
        aWWW = null;

        mNowSong.clip = aClip;
        // A panLevel of 0 plays the music as 2D sound, unaffected by where the source sits.
        mNowSong.panLevel = 0;
        mNowSong.volume = iVolume;
        mNowSong.loop = true;
        mNowSong.Play();      
        yield break;
    }

    public void Pause()
    {
        if (mNowSong == null)
        {
            return;
        }
        mNowSong.Pause();
    }

    public void Play()
    {
        if (mNowSong == null)
        {
            return;
        }
        mNowSong.Play();
    }
}
