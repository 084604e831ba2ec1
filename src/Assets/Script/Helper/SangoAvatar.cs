/*
 * Drives one character's animations and face. Static coroutines download face textures and
 * animation clips with WWW into static caches that all instances share, keyed by name. Each
 * instance turns eSangoAnim values into clip names built from mBodyType and mWeaponType and passes
 * playback to its Avatar component. A cache entry holding null marks a download in progress, so a
 * second request for the same key waits on it instead of fetching again. LoadAnim must have filled
 * mAnims before ChkAnim can attach that clip to the role's Animation component. The layer ChkAnim
 * gives a clip decides whether the speed overload of PlayAnim waits for the clip and then returns
 * the face to mIdleAnim.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Unity adds an Avatar component when this one is attached, so the GetComponent call in Awake
/// finds one.
/// </summary>
[RequireComponent( typeof( Avatar ) )]

public class SangoAvatar : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake from the Avatar on the same object; every playback call goes through it.
    /// </summary>
    public Avatar mAvatar;
    public GameObject oRole;

    /// <summary>
    /// Zero means no NPC is assigned; Clear returns at once when it is already zero.
    /// </summary>
    public int mNPCID;
    public int mDataIdx;
    public int mFaceType;
    public string mBodyType;
    public string mWeaponType;
    public bool mDoAct;

    public GameObject mWeapon;
    public GameObject mShadow;

    public Material mFace;
    public Texture mFaceTexture;
    /// <summary>
    /// Reset to zero when a layer-2 action finishes in the speed overload of PlayAnim.
    /// </summary>
    public int mNowFaceTimeID;

    /// <summary>
    /// State to settle back into. PlayAnim records every clip whose layer is not 2 here. ChkIdle
    /// sets it to Sitting or Idle. After a layer-2 action the face is switched to match it.
    /// </summary>
    public eSangoAnim mIdleAnim;

    /// <summary>
    /// Outside the editor this builds a jar: URL that points inside the packaged application's
    /// assets folder. In the editor it is a plain file: URL into StreamingAssets. Both end in a
    /// slash so a bundle name can be appended directly.
    /// </summary>
    public static string AssetbundleBaseURL {
        get
        {
            if ( !Application.isEditor ) return "jar:file://" + Application.dataPath + "!/assets/Android/AnimBundle/";
            return "file://" + Application.dataPath + "/StreamingAssets/Android/AnimBundle/"; }
    }
    /// <summary>
    /// Same layout one folder higher; LoadFace appends FACE/&lt;kind&gt;/&lt;name&gt;.unity3d to
    /// it.
    /// </summary>
    public static string BundleBaseURL {
        get
        {
            if ( !Application.isEditor ) return "jar:file://" + Application.dataPath + "!/assets/Android/";
            return "file://" + Application.dataPath + "/StreamingAssets/Android/";
        }
    }

    private static Dictionary< string, int> mAnimTable1;
    private static Dictionary< string, int> mAnimTable2;
    private static Dictionary< string, int> mAnimTable3;
    /// <summary>
    /// Static, so every avatar shares it. Maps a clip name to its clip, or to null while LoadAnim
    /// is still downloading that clip. FreeAnim empties it.
    /// </summary>
    private static Dictionary< string, AnimationClip > mAnims = new Dictionary< string, AnimationClip >();
    /// <summary>
    /// Face textures kept by LoadFace, using the same null-while-loading scheme as mAnims.
    /// </summary>
    private static Dictionary< string, Texture > mFaces = new Dictionary< string, Texture >();

    private string[] mHungerMonsterID = new string[]{ "sc012", "sc013", "sc014", "sc015" };

    // Use this for initialization
    private void Awake()
    {
        mAvatar = gameObject.GetComponent< Avatar >();
    }

    public IEnumerator SetNPCID( int aID )
    {
        yield break;
    }

    /// <summary>
    /// Resets the identity fields and hides the shadow hierarchy; mShadow must be assigned. Because
    /// of the early return, calling it twice does nothing the second time.
    /// </summary>
    public IEnumerator Clear()
    {
        if ( this.mNPCID == 0 ) yield break;
        this.mNPCID = 0;
        this.mDataIdx = 0;
        this.mFaceType = 0;
        this.mShadow.SetActiveRecursively(false);
    }

    public void SetLowQuality()
    {
        Renderer[] aRenderers = this.mAvatar.mRole.gameObject.GetComponentsInChildren< SkinnedMeshRenderer >();
        Shader aShader;
        if (QualitySettings.GetQualityLevel() == 0)
        {
            aShader = Shader.Find("Custom/Texture");
        }
        else
        {
            aShader = Shader.Find("Custom/OneSidedAlpha");
        }
        Shader aShader2 = Shader.Find("Custom/Transparent");
        bool aChged = false;
        foreach (SkinnedMeshRenderer aRenderer in aRenderers)
        {
            foreach (Material aMaterial in aRenderer.materials)
            {
                aChged = false;
            }
        }
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// Coroutine that puts one face texture into mFaces. Callers yield on it and then read
    /// mFaces[aFaceStr]. That key is absent if the download failed or a wait timed out, and may
    /// hold null if the bundle gave no texture. aFaceStr needs at least two characters, or
    /// Substring throws.
    /// </summary>
    public static IEnumerator LoadFace( string aFaceStr )
    {
        float aTime = 0;

        // The first two characters choose the face kind and also name the subfolder. For example
        // "MG0123" gives kind MG and the path FACE/MG/MG0123.unity3d. Any other prefix ends the
        // coroutine without loading.
        string aFaceKind = aFaceStr.Substring( 0, 2 );
        switch ( aFaceKind )
        {
            case "LB":
            case "MB":
            case "LG":
            case "MG":
                break;
            default:
                yield break;
        }

        // The key exists, either already loaded or null because another LoadFace call is
        // downloading it, so wait for that call instead of starting a second download.
        if ( mFaces.ContainsKey( aFaceStr ) )
        {
            // The loop also stops if the other loader removed the key after an error. After 20
            // seconds of summed frame time the placeholder is removed, so a later call can try
            // again.
            while ( mFaces.ContainsKey( aFaceStr ) && mFaces[ aFaceStr ] == null )
            {
                aTime += Time.deltaTime;
                if ( aTime > 20 )
                {
                    mFaces.Remove( aFaceStr );
                    Debug.Log( "Load " + aFaceStr + " Time out" );
                    yield break;
                }
                yield return null;
            }
            yield break;
        }

        // Claims the key before the first yield, so callers that arrive during the download take
        // the waiting branch above.
        mFaces.Add( aFaceStr, null );

        WWW aWWW = null;
        aWWW = new WWW( SangoAvatar.BundleBaseURL + "FACE/" + aFaceKind + "/" + aFaceStr + ".unity3d" );

        yield return aWWW;

        // On a download error the placeholder is removed, leaving the key absent so a later call
        // can retry.
        if ( ( aWWW.error != null ) && ( aWWW.error != string.Empty ))
        {
            // Downloading error handling
            Debug.Log( aWWW.url + " " + aWWW.error );
            aWWW.Dispose();
            mFaces.Remove( aFaceStr );
            Debug.Log( "Load " + aFaceStr + " Error" );
            yield break;
        }

        // A waiter that timed out may have removed the key during the download; in that case it is
        // added again. A non-null value already present is kept. Exceptions are only logged. A
        // null result leaves the entry null, so later callers wait 20 seconds and then remove it.
        try
        {
            if ( mFaces.ContainsKey( aFaceStr ) )
            {
                if ( mFaces[ aFaceStr ] == null ) mFaces[ aFaceStr ] = aWWW.assetBundle.Load( aFaceStr ) as Texture2D;
            }
            else
            {
                mFaces.Add( aFaceStr, aWWW.assetBundle.Load( aFaceStr ) as Texture2D );
            }
        }
        catch ( System.Exception e )
        {
            Debug.Log( aFaceStr + "  " + e );
        }

        // Unload(false) drops the bundle itself but keeps the texture already loaded from it,
        // which stays referenced by the cache.
        aWWW.assetBundle.Unload( false );
        aWWW.Dispose();
    }

    /// <summary>
    /// Empties both static caches, so the next request downloads again. A load still in flight adds
    /// its key back when it finishes, because its completion step adds a missing key.
    /// </summary>
    public static void FreeAnim()
    {
        mAnims.Clear();
        mFaces.Clear();
    }

    /// <summary>
    /// Same placeholder, 20-second wait and retry rules as LoadFace, but it reads
    /// AssetbundleBaseURL + name + ".assetbundle". The bundle must hold an object named Anim whose
    /// AnimHolder.mContent is the clip. If that object is missing, reading mContent throws; the
    /// exception is only logged and the entry stays null.
    /// </summary>
    public static IEnumerator LoadAnim( string aAnimStr  )
    {
        float aTime = 0;
        if ( mAnims.ContainsKey( aAnimStr ) )
        {
            while ( mAnims.ContainsKey( aAnimStr ) && mAnims[ aAnimStr ] == null )
            {
                yield return null;
                aTime += Time.deltaTime;
                if ( aTime > 20 )
                {
                    mAnims.Remove( aAnimStr );
                    Debug.Log( "Load " + aAnimStr + " Time out" );
                    yield break;
                }
            }
            yield break;
        }

        mAnims.Add( aAnimStr, null );

        WWW aWWW = null;
        aWWW = new WWW( SangoAvatar.AssetbundleBaseURL + aAnimStr + ".assetbundle");

        yield return aWWW;

        if ( ( aWWW.error != null ) && ( aWWW.error != string.Empty ))
        {
            // Downloading error handling
            Debug.Log( aWWW.url + " " + aWWW.error );
            aWWW.Dispose();
            mAnims.Remove( aAnimStr );
            Debug.Log( "Load " + aAnimStr + " Error" );
            yield break;
        }

        try
        {
            if ( mAnims.ContainsKey( aAnimStr ) )
            {
                if ( mAnims[ aAnimStr ] == null )
                  mAnims[ aAnimStr ] = (aWWW.assetBundle.Load("Anim") as AnimHolder).mContent;
            }
            else
            {
                mAnims.Add( aAnimStr, (aWWW.assetBundle.Load("Anim") as AnimHolder).mContent );
            }
        }
        catch ( System.Exception e )
        {
            Debug.Log( aAnimStr + "  " + e );
        }

        aWWW.assetBundle.Unload( false );
        aWWW.Dispose();
    }

    // Body Anim 初始狀態
    private IEnumerator ChkAnim( string aAnimStr  )
    {
        switch ( mBodyType )
        {
            case "MB":
            case "LB":
            case "MG":
            case "LG":
                break;
            default:
                yield break;
        }

        // Already attached, so the existing layer and wrap settings are left untouched.
        if ( mAvatar.oRole.animation[ aAnimStr ] != null ) yield break;
        if ( !mAnims.ContainsKey( aAnimStr ) || mAnims[ aAnimStr ] == null )
        {
            Debug.Log( "Load " + aAnimStr + " Error" );
            yield break;
        }

        mAvatar.oRole.animation.AddClip( mAnims[ aAnimStr ], aAnimStr );

        // Clips that loop go on layer 1 and one-shot actions on layer 2; PlayAnim later reads this
        // layer. Matching is by substring. For example "MB@sw_idle_fight" contains "idle" and
        // loops, while "MB@sw_atk_01" plays once.
        if ( aAnimStr.Contains( "idle" ) ||
             aAnimStr.Contains( "ready" ) ||
             aAnimStr.Contains( "weak" ) ||
             aAnimStr.Contains( "walk" ) ||
             aAnimStr.Contains( "run" ) ||
             aAnimStr.Contains( "bust_2" ) ||
             aAnimStr.Contains( "sit01b" ) ||
             aAnimStr.Contains( "talk" ) ||
             aAnimStr.Contains( "def" )
             )
        {
            mAvatar.oRole.animation[ aAnimStr ].layer = 1;
            mAvatar.oRole.animation[ aAnimStr ].wrapMode = WrapMode.Loop;
        }
        else
        {
            mAvatar.oRole.animation[ aAnimStr ].layer = 2;
            mAvatar.oRole.animation[ aAnimStr ].wrapMode = WrapMode.Once;
        }
    }

    /// <summary>
    /// Builds the clip name as body type, "@", then a suffix. Weapon-specific states put
    /// mWeaponType into the suffix: body "LB" with weapon "bow" and Idle gives "LB@bow_idle". With
    /// weapon type "un" several states switch to a clip without the weapon, such as "LB@idle01".
    /// Values not listed return an empty string.
    /// </summary>
    public string GetAnimStr( eSangoAnim aAnim )
    {
        switch ( aAnim )
        {
            case eSangoAnim.Atk1:
                return ( mBodyType + "@" + mWeaponType + "_atk_01" );
            case eSangoAnim.Atk2:
                return ( mBodyType + "@" + mWeaponType + "_atk_02" );
            case eSangoAnim.SpAtk1:
                return ( mBodyType + "@" + mWeaponType + "_ski_01" );
            case eSangoAnim.SpAtk2:
                return ( mBodyType + "@" + mWeaponType + "_ski_02" );
            case eSangoAnim.SpAtk3:
                return ( mBodyType + "@" + mWeaponType + "_ski_03" );
            case eSangoAnim.Hited:
                if ( mWeaponType == "un" ) return ( mBodyType + "@hit01" );
                return ( mBodyType + "@" + mWeaponType + "_hit" );
            case eSangoAnim.Die:
                return ( mBodyType + "@die01" );
            case eSangoAnim.Ready:
                if ( mWeaponType == "un" ) return ( mBodyType + "@ready01" );
                return ( mBodyType + "@" + mWeaponType + "_idle_fight" );
            case eSangoAnim.Idle:
                if ( mWeaponType == "un" ) return ( mBodyType + "@idle01" );
                return ( mBodyType + "@" + mWeaponType + "_idle" );
            case eSangoAnim.Weak:
                if ( mWeaponType == "un" ) return ( mBodyType + "@weak01" );
                return ( mBodyType + "@" + mWeaponType + "_weak" );
            case eSangoAnim.Walk:
                return ( mBodyType + "@walk01" );
            case eSangoAnim.Run:
                return ( mBodyType + "@run01" );
            case eSangoAnim.Jump:
                return ( mBodyType + "@jump_1" );
            case eSangoAnim.Bust:
                return ( mBodyType + "@bust_2" );
            case eSangoAnim.Dash:
                if ( mWeaponType == "un" ) return ( mBodyType + "@dash" );
                return ( mBodyType + "@" + mWeaponType + "_dash" );
            case eSangoAnim.Def:
                if ( mWeaponType == "un" ) return ( mBodyType + "@def" );
                return ( mBodyType + "@" + mWeaponType + "_def" );
            case eSangoAnim.Equip:
                // With weapon type "un" there is no clip for this state, so callers get an empty
                // name.
                if ( mWeaponType == "un" ) return string.Empty;
                return ( mBodyType + "@" + mWeaponType + "_leisure" );

            case eSangoAnim.Dizzy:
                if ( mWeaponType == "un" ) return ( mBodyType + "@dizzy01" );
                return ( mBodyType + "@" + mWeaponType + "_dizzy" );
            case eSangoAnim.Dodge:
                if ( mWeaponType == "un" ) return ( mBodyType + "@dodge01" );
                return ( mBodyType + "@" + mWeaponType + "_dodge" );
            case eSangoAnim.Down:
                return ( mBodyType + "@down01" );
            case eSangoAnim.Wave:
                return ( mBodyType + "@wave" );
            case eSangoAnim.Salute:
                return ( mBodyType + "@salute" );
            case eSangoAnim.Talk1:
                return ( mBodyType + "@talk01" );
            case eSangoAnim.Talk2:
                return ( mBodyType + "@talk02" );
            case eSangoAnim.Talk3:
                return ( mBodyType + "@talk03" );
            case eSangoAnim.Talk4:
                return ( mBodyType + "@talk04" );
            case eSangoAnim.Cry:
                return ( mBodyType + "@cry" );
            case eSangoAnim.Lol:
                return ( mBodyType + "@lol" );
            case eSangoAnim.Cheer:
                return ( mBodyType + "@cheer" );
            case eSangoAnim.Kiss:
                return ( mBodyType + "@kiss" );
            case eSangoAnim.Shy:
                return ( mBodyType + "@shy" );
            case eSangoAnim.Angry:
                return ( mBodyType + "@angry" );
            case eSangoAnim.Surprise:
                return ( mBodyType + "@surprise" );
            case eSangoAnim.Smile:
                return ( mBodyType + "@smile" );
            case eSangoAnim.Orz:
                return ( mBodyType + "@orz" );
            case eSangoAnim.Pride:
                return ( mBodyType + "@pride" );
            case eSangoAnim.Dull:
                return ( mBodyType + "@dull" );
            case eSangoAnim.Provoke:
                return ( mBodyType + "@provoke" );
            case eSangoAnim.Fear:
                return ( mBodyType + "@fear" );
            case eSangoAnim.SitDown:
                return ( mBodyType + "@sit01a" );
            case eSangoAnim.Sitting:
                return ( mBodyType + "@sit01b" );
            case eSangoAnim.StandUp:
                return ( mBodyType + "@sit01c" );
        }
        return string.Empty;
    }

    public float GetAnimTime( eSangoAnim aAnim )
    {
        return mAvatar.GetAnimTime( GetAnimStr( aAnim ) );
    }

    /// <summary>
    /// True for the four listed body types. For any other body type it is true only if the Atk2
    /// clip is already attached to the role's Animation.
    /// </summary>
    public bool ChkAtk2()
    {
        switch ( mBodyType )
        {
            case "MB":
            case "LB":
            case "MG":
            case "LG":
                return true;
        }

        return ( mAvatar.oRole.animation[ GetAnimStr( eSangoAnim.Atk2 ) ] != null );
    }

    public bool IsPlaying( eSangoAnim iAnim )
    {
        string aStr = GetAnimStr( iAnim );
        return mAvatar.IsPlaying( aStr );
    }

    public IEnumerator PlayAnim( eSangoAnim iAnim )
    {
        if ( !gameObject.activeSelf ) yield break;
    }

    public IEnumerator PlayAnim( eSangoAnim iAnim, int iFaceTimeID )
    {
        if ( !gameObject.activeSelf ) yield break;
    }

    /// <summary>
    /// Chooses what to settle into after a one-shot animation. After SitDown it plays the Sitting
    /// loop; after the emotes and StandUp it plays Idle. It records that choice in mIdleAnim. Any
    /// other value changes nothing.
    /// </summary>
    public IEnumerator ChkIdle( eSangoAnim aAnim )
    {
        string aIdle;
        switch ( aAnim )
        {
            case eSangoAnim.SitDown:
                aIdle = GetAnimStr( eSangoAnim.Sitting );
                mIdleAnim = eSangoAnim.Sitting;
                mAvatar.PlayAnim( aIdle );
                break;
            case eSangoAnim.Wave:
            case eSangoAnim.Salute:
            case eSangoAnim.Cry:
            case eSangoAnim.Lol:
            case eSangoAnim.Cheer:
            case eSangoAnim.Kiss:
            case eSangoAnim.Shy:
            case eSangoAnim.Angry:
            case eSangoAnim.Surprise:
            case eSangoAnim.Smile:
            case eSangoAnim.Orz:
            case eSangoAnim.Pride:
            case eSangoAnim.Dull:
            case eSangoAnim.Provoke:
            case eSangoAnim.Fear:
            case eSangoAnim.StandUp:
                aIdle = GetAnimStr( eSangoAnim.Idle );
                mIdleAnim = eSangoAnim.Idle;
                mAvatar.PlayAnim( aIdle );
                break;
        }
        yield break;
    }

    /// <summary>
    /// Plays aAnim at iSpeed. For a layer-2 clip it changes the face, plays the clip and waits for
    /// the time Avatar reports. It then resets mNowFaceTimeID and changes the face back to
    /// mIdleAnim, leaving mIdleAnim itself as it was. For any other layer aAnim becomes the new
    /// mIdleAnim before it plays.
    /// </summary>
    public IEnumerator PlayAnim( eSangoAnim aAnim, int iFaceTimeID, float iSpeed )
    {
        if ( !gameObject.activeSelf ) yield break;
        string aStr = GetAnimStr( aAnim );

        if ( !gameObject.activeSelf ) yield break;

        if ( mAvatar.GetAnimLayer( aStr ) == 2 )
        {
            StartCoroutine( ChgFace( aAnim, iFaceTimeID ) );
            mAvatar.PlayAnimSpeed( aStr, iSpeed );
            yield return new WaitForSeconds( mAvatar.GetAnimTime( aStr ) );
            mNowFaceTimeID = 0;
            // The component may have been destroyed or the object deactivated during the wait.
            // Unity's overloaded null check catches destruction, and the activeSelf check keeps
            // StartCoroutine off an inactive object.
            if ( this != null && gameObject != null && gameObject.activeSelf )
            {
                StartCoroutine( ChgFace( mIdleAnim, 0 ) );
            }
            yield break;
        }
        else
        {
            mIdleAnim = aAnim;
            if ( this != null && gameObject != null && gameObject.activeSelf )
            {
                StartCoroutine( ChgFace( aAnim, iFaceTimeID ) );
            }
        }

        mAvatar.PlayAnimSpeed( aStr, iSpeed );
    }

    private IEnumerator ChgFace( eSangoAnim aAnim, int iFaceTimeID )
    {
        yield break;
    }

    private IEnumerator PlayFace( int iFaceTimeID )
    {
        yield break;
    }

    /// <summary>
    /// Resolves the name and passes aTime to Avatar.PlayAnim; the coroutine finishes in the same
    /// frame.
    /// </summary>
    public IEnumerator PlayAnimTime( eSangoAnim aAnim, float aTime )
    {
        string aStr = GetAnimStr( aAnim );
        mAvatar.PlayAnim( aStr, aTime );
        yield break;
    }

    public IEnumerator PlayAnimSpeed( eSangoAnim aAnim, float aSpeed )
    {
        string aStr = GetAnimStr( aAnim );
        mAvatar.PlayAnimSpeed( aStr, aSpeed );
        yield break;
    }

    public IEnumerator CoPlayAnimSpeed( eSangoAnim aAnim, float aSpeed )
    {
        mDoAct = true;
        string aStr = GetAnimStr( aAnim );
        mDoAct = false;
        yield break;
    }

    /// <summary>
    /// Picks a random attack and passes aTime on to Avatar. The integer Random.Range leaves out its
    /// upper bound, so the draw is 0–1 (two basic attacks) when the body type name is not two
    /// characters long. Otherwise it is 0–4, where values 2–4 are the three skill clips.
    /// </summary>
    public void PlayAtk( float aTime )
    {
        int aRandAtk;
        if ( mBodyType.Length != 2 )
            aRandAtk = UnityEngine.Random.Range( 0, 2 ); // 怪物只有兩種攻擊
        else
            aRandAtk = UnityEngine.Random.Range( 0, 5 ); // 人物有五種攻擊

        switch ( aRandAtk )
        {
            case 0:
                mAvatar.PlayAnim( ( mBodyType + "@" + mWeaponType + "_atk_01" ), aTime );
                break;
            case 1:
                mAvatar.PlayAnim( ( mBodyType + "@" + mWeaponType + "_atk_02" ), aTime );
                break;
            case 2:
                mAvatar.PlayAnim( ( mBodyType + "@" + mWeaponType + "_ski_01" ), aTime );
                break;
            case 3:
                mAvatar.PlayAnim( ( mBodyType + "@" + mWeaponType + "_ski_02" ), aTime );
                break;
            case 4:
                mAvatar.PlayAnim( ( mBodyType + "@" + mWeaponType + "_ski_03" ), aTime );
                break;
        }
    }
    public IEnumerator PlayAtk()
    {
        string aStr = string.Empty;
        int aRandAtk;
        if ( mBodyType.Length != 2 )
            aRandAtk = UnityEngine.Random.Range( 0, 2 ); // 怪物只有兩種攻擊
        else
            aRandAtk = UnityEngine.Random.Range( 0, 5 ); // 人物有五種攻擊

        switch ( aRandAtk )
        {
            case 0:
                aStr = ( mBodyType + "@" + mWeaponType + "_atk_01" );
                break;
            case 1:
                aStr = ( mBodyType + "@" + mWeaponType + "_atk_02" );
                break;
            case 2:
                aStr = ( mBodyType + "@" + mWeaponType + "_ski_01" );
                break;
            case 3:
                aStr = ( mBodyType + "@" + mWeaponType + "_ski_02" );
                break;
            case 4:
                aStr = ( mBodyType + "@" + mWeaponType + "_ski_03" );
                break;
        }

        mDoAct = false;
        yield break;
    }
}
