/*
 * Loads game assets by name, either from Resources or from asset bundles fetched over WWW, and
 * tracks how many loaded objects still use each bundle. A name is first mapped to a resource path
 * or bundle name through the RD table, which must finish loading before any lookup. The central
 * Load coroutine picks the load mode, handles bundles that are new, still downloading or already
 * present, then hands the object to a callback or a ResObj holder. AddGetObj and DestroyObj keep a
 * use count per object. The static dictionaries and lists are shared by every caller, so
 * concurrent requests for one bundle meet in ABList and TempList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.IO;
using System.Text;

public class RMS : MonoSingleton<RMS>
{
	private bool mStartLoad;
	private bool mIsLoadOk;
	private bool mIsSaveAB;
	private bool mIsUseCache;

	public GameObject mTempGameObj;
	public Texture2D mTempTex2D;
	public UIAtlas mAtlas;
	public AudioClip mTempAudio;

	public ResBytes mTempRb = new ResBytes ();

	/// <summary>
	/// Static state shared by all requests: RD maps names to paths, ABList holds bundles by bundle
	/// name, TempList holds callbacks waiting on a bundle that is still downloading, and GetList
	/// maps each loaded object to its use count and bundle name.
	/// </summary>
	private static RMSData RD = new RMSData ();
	private static Dictionary<string,UseAstData> ABList = new Dictionary<string, UseAstData>();
	private static List<TempData> TempList = new List<TempData>();
	private static Dictionary<UnityEngine.Object,GetData> GetList = new Dictionary<UnityEngine.Object, GetData>();

	protected override void Init()
	{
		mIsUseCache = true;
		
		if( mIsUseCache )
		{
			Caching.Authorize("CACHE_NAME_PLACEHOLDER", "http://www.game.example/", 1073741824, -1, "CACHE_SIGNATURE_PLACEHOLDER");
		}
	}

	#region Abstract Function 

	public override  string ResName
	{
		get{ return "RMS";} 
	}	
	#endregion
	
	#region [ public ]

	/// <summary>
	/// Only the first call starts RD.Load; later calls return at once, even before mIsLoadOk is
	/// set.
	/// </summary>
	public IEnumerator RDInit(bool ibLocal)
	{
		if( !mStartLoad )
		{
			mStartLoad = true;
			yield return StartCoroutine( RD.Load(ibLocal) );
			mIsLoadOk = true;
		}
	}

	/// <summary>
	/// Reloads the table from the non-local source without touching the start and finish flags.
	/// </summary>
	public IEnumerator RDReload()
	{
		yield return StartCoroutine( RD.Load(false) );
	}
	
	/// <summary>
	/// Returns an empty string and logs a warning for an unknown name; Load treats that empty
	/// result as error code 1.
	/// </summary>
	public string FindResPath( string name )
	{
		string rePath = string.Empty;
		if( RD.ResDataAy().ContainsKey(name) )
		{
			rePath = RD.ResDataAy()[name].ResPath;
		}
		else
		{
			Debug.LogWarning("GetResPath Error Not Find : " + name );
		}
		return rePath;
	}
	
	private string FindABName(string name)
	{
		string rePath = string.Empty;
		if( RD.ResDataAy().ContainsKey(name) )
		{
			rePath = RD.ResDataAy()[name].AstName;
		}
		else
		{
			Debug.LogWarning("GetAstName Error Not Find : " + name );
		}
		return rePath;
	}

    #region 读取二进制数据 （在有些环境不能使用）
    /// <summary>
    /// Results land in the shared mTempRb, so callers read mTempRb.data after this coroutine ends.
    /// </summary>
    public IEnumerator LoadData(MonoBehaviour mono, string name)
	{
		yield return mono.StartCoroutine(LoadData(name,mTempRb));
	}
	
	private Coroutine LoadData(MonoBehaviour mono, string name,ResBytes rb)
	{
		return mono.StartCoroutine(LoadData(name,rb));
	}
	
	public IEnumerator LoadData(string name, ResBytes rb)
	{
		// ChkStreamingAssetsHaveData returns true, so the streaming-assets branch is the one
		// taken.
		if( ChkStreamingAssetsHaveData(name) )
		{
			string aTxtPath = GetStreamingAssetsDataUrl( name );
			// On Android the file sits inside the APK under a jar:file URL, which WWW can read and
			// File.ReadAllBytes cannot.
			if( Application.platform == RuntimePlatform.Android )
			{
                using (WWW www = new WWW(aTxtPath))
                {
                    yield return www;
                    rb.data = www.bytes;
                }
            }
			else
			{
				rb.data = File.ReadAllBytes(aTxtPath);
			}
		}
		else
		{
			string urlPath = RMSGlobal.GetRMSPath();
			urlPath = urlPath + "Resources/" + name + ".txt";
            using (WWW www = new WWW(urlPath))
            {
                yield return www;
                rb.data = www.bytes;
            }
		}
	}
	
	#endregion
	
	#region 取得ABRp 资源 
	//不挂起 endevent->bject
	public void Load(string name , EndEvent endevent)
	{
		StartCoroutine( Load(name, null, endevent,null, typeof(GameObject)));
	}
	//不挂起 endevent->bject errorevent
	public void Load(string name , EndEvent endevent, ErrorEvent errorevent)
	{
		StartCoroutine( Load(name, null, endevent,errorevent, typeof(GameObject)));
	}
	//挂起
	public  IEnumerator Load(MonoBehaviour mono, string name)
	{
		yield return mono.StartCoroutine(Load(mono,name,typeof(GameObject)));
	}

	//挂起
	public IEnumerator Load(MonoBehaviour mono, string name,System.Type iType)
	{
		ResObj aObj = new ResObj();
		yield return mono.StartCoroutine(Load(name,aObj,null,null,iType));
		if( iType == typeof(GameObject) )
		{
			if( aObj.Obj == null )
			{
				mTempGameObj = null;
				yield break;
			}
			mTempGameObj = Instantiate(aObj.Obj) as GameObject;
			// GameObject copies are returned inactive, so the caller decides when they appear.
			mTempGameObj.SetActive(false);
		}
		else if( iType == typeof(Texture2D) )
		{
			if( aObj.Obj == null )
			{
				mTempTex2D = null;
				yield break;
			}
			// Instantiating a texture can throw, and the catch only logs, so mTempTex2D keeps its
			// previous value.
			try{
                mTempTex2D = Instantiate(aObj.Obj) as Texture2D;
            }catch{
				Debug.Log( aObj.Obj.name + "Is Not Read/Write" );
			}
			
		}
		else if( iType == typeof(UIAtlas) )
		{
			if( aObj.Obj == null )
			{
				mAtlas = null;
				yield break;
			}
			mAtlas = Instantiate(aObj.Obj) as UIAtlas;
		}
		else if( iType == typeof(AudioClip) )
		{
            if (aObj.Obj == null)
            {
                mTempAudio = null;
                yield break;
            }
            mTempAudio = Instantiate(aObj.Obj) as AudioClip;
		}
		aObj.DelObj();
		aObj = null;
	}

	public Coroutine Load(MonoBehaviour mono, string name, ResObj obj)
	{
		return mono.StartCoroutine(Load(name,obj,null,null,typeof(GameObject)));
	}
	
	public Coroutine Load(MonoBehaviour mono, string name, ResObj obj,System.Type iType)
	{
		return mono.StartCoroutine(Load(name,obj,null,null,iType));
	}
	
	/// <summary>
	/// Core loader. Any caller that arrives while RD is still loading polls once per frame until
	/// mIsLoadOk. A non-zero iLoadType overrides the platform choice from GetLaodType.
	/// </summary>
	public IEnumerator Load(string name , ResObj obj, EndEvent endevent, ErrorEvent errorevent,System.Type iType,LoadType iLoadType=0)
	{
		if( !mStartLoad )
		{
			mStartLoad = true;
			yield return StartCoroutine( RD.Load(false) );
			mIsLoadOk = true;
		}
		while (!mIsLoadOk)
		{
			yield return null;
		}
		
		string retPath = string.Empty;
		UnityEngine.Object reObj = null;
		LoadType aType = GetLaodType();
		if( iLoadType != 0 )
		{
			aType = iLoadType;
		}
		switch(aType)
		{
		case LoadType.Res:
			yield return 0;
			retPath = FindResPath(name);
			if( retPath == string.Empty )
			{
				if (errorevent != null)
				{
                    errorevent.Invoke (1);
				}
				yield break;
			}
			reObj =  Resources.Load(retPath, iType);
            break;
		case LoadType.Ast:
			// FindABData returns the shared ABList entry for this bundle, or a new UseAstData when
			// the bundle has not been seen.
			UseAstData ab  = FindABData(name);
			retPath = FindABName(name);
			if( retPath == string.Empty )
			{
				if (errorevent != null)
				{
                    errorevent.Invoke (1);
				}
				yield break;
			}
		
			switch(ab.ABType)
			{
			case ABLoadType.New:
                // The entry is marked Loading and added to ABList before the download yields, so a
                // second request for the same bundle during the download takes the Loading branch
                // and does not start a second download.
                ab.ABType = ABLoadType.Loading;
				ABList.Add(retPath,ab);
					WWW www = null;
				if( RMSGlobal.ChkWebPlayer() && mIsUseCache )
				{
							// In the web player with caching on, the bundle's Version from RD is
							// passed as the cache version; an unknown name yields version 1.
							www = WWW.LoadFromCacheOrDownload(GetUrlPath(retPath), GetVersion(name));
				}
				else
				{
                            www = new WWW(GetUrlPath(retPath));
				}
				yield return www;
				SaveWWW(www ,retPath);
				ab.ABType   = ABLoadType.Ok;
				ab.Bundle   = www.assetBundle;
				www.Dispose();
				reObj = ab.LoadBundle(name,iType);
				AddGetObj(retPath,reObj);
				break;
			case ABLoadType.Loading:
				// With a callback, the request is queued in TempList and reObj stays null, so this
				// coroutine ends at the null check below; SendTempData delivers the object once
				// the downloading request finishes.
				if( endevent != null )
				{
                        TempList.Add(new TempData(retPath, name, endevent));
                }
				else
				{
					// Without a callback, polls every 0.1 s until the bundle is set or the state
					// reaches Ok.
					while( !ab.Bundle && ab.ABType != ABLoadType.Ok )
					{
						yield return new WaitForSeconds(0.1f);
					}
					if( !ab.Bundle )
						yield break;
					reObj = ab.LoadBundle(name,iType);
					AddGetObj(retPath,reObj);
				}
				break;
			case ABLoadType.Ok:
					reObj = ab.LoadBundle(name,iType);
					AddGetObj(retPath,reObj);
				break;
			}
			break;

		}
       
        if (reObj == null)
		{
			yield break;
		}
		if( endevent != null )
		{
			endevent(reObj);
		}
		if( obj != null )
		{
			obj.Obj = reObj;
		}
		// Flushes callbacks queued in TempList for this bundle, now that it is ready.
		SendTempData(retPath);
		yield return new WaitForSeconds(0.1f);
	}
	
	#endregion
	
	#region [ Res Load]
	/// <summary>
	/// Synchronous Resources load regardless of GetLaodType; the copy is returned inactive. An
	/// unknown name gives an empty path to Resources.Load.
	/// </summary>
	public GameObject ResLoad(string name)
	{
		string retPath = MonoSingleton<RMS>.Inst.FindResPath(name);
		GameObject aObj = Instantiate(Resources.Load(retPath, typeof(GameObject))) as GameObject;
		aObj.SetActive(false);
		return aObj;
	}
	#endregion
	#endregion

	private void SendTempData(string str)
	{
		// Walks backwards so removing entry i does not shift entries not yet visited.
		for( int i = TempList.Count-1 ; i >= 0 ; i-- )
		{
			if( TempList[i].MainName == str )
			{
				UnityEngine.Object reObj = FindABData( TempList[i].AstName).LoadBundle(TempList[i].AstName);
				TempList[i].TempEvent(reObj);
					AddGetObj(TempList[i].MainName,reObj);
				TempList.Remove(TempList[i]);
			}
		}
	}
	
	#region [ Use Data]
	
	/// <summary>
	/// Counts uses per loaded object: the first load of an object stores 1 with its bundle name,
	/// each later load adds 1. A null object is only logged.
	/// </summary>
	private void AddGetObj(string str , UnityEngine.Object obj )
	{
		if( obj!=null )
		{
			if( GetList.ContainsKey(obj) )
			{
				GetList[obj].UseNum += 1;
			}
			else
			{
				GetList.Add( obj , new GetData(1,str) );
			}
		}
		else
		{
			Debug.LogError("AddUseObj Error : " + str );
		}
	}
	
	/// <summary>
	/// In Ast mode each call takes one use off the object; at zero the object is dropped from
	/// GetList. ChkABUse returns false, so the bundle stays in ABList. Every call ends with
	/// Resources.UnloadUnusedAssets and a full GC.Collect.
	/// </summary>
	public void DestroyObj( UnityEngine.Object obj )
	{
		string str = string.Empty;
		LoadType aType = GetLaodType();
		if( aType != LoadType.Res && GetList.ContainsKey(obj) )
		{
			GetList[obj].UseNum -= 1;
			if( GetList[obj].UseNum <= 0 )
			{
				str = GetList[obj].AstName;
				GetList.Remove(obj);
				if( ChkABUse( str ) )
				{
					ABList[ str ].Bundle.Unload(false);
					ABList.Remove(str);
				}
			}
		}
		else if( GetLaodType() == LoadType.Ast )
		{
			Debug.Log("ResourcesMag DestroyObj Not Find : " + obj.name);
		}
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
	
	private bool ChkABUse(string str)
	{
		return false;
	}
	
	/// <summary>
	/// Starts at Ast and switches to Res for the editor outside the web player and for the listed
	/// platforms; any other platform keeps Ast.
	/// </summary>
	private LoadType GetLaodType()
	{
		LoadType reKind = LoadType.Ast;

		if( RMSGlobal.ChkEditor() && !RMSGlobal.ChkWebPlayer())
		{
            reKind = LoadType.Res;
		}
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
            reKind = LoadType.Res;
       }
        if( Application.platform == RuntimePlatform.Android )
		{
            reKind = LoadType.Res;
		}
        if( Application.platform == RuntimePlatform.WindowsPlayer )
		{
			reKind = LoadType.Res;
		}
		if( Application.platform == RuntimePlatform.WindowsWebPlayer )
		{
            reKind = LoadType.Res;
        }
		return reKind;
	}
	
	private UseAstData FindABData(string name)
	{
		string astname = FindABName(name);
		if( astname != string.Empty && ABList.ContainsKey(astname) )
		{
			return ABList[astname];
		}
		else
		{
			return new UseAstData();
		}
	}
	
	#endregion
	#region [ Load Bundle Process ]
	
	/// <summary>
	/// Writes the raw bundle bytes to temporaryCachePath/name only when mIsSaveAB is set, outside
	/// the web player, and when no copy exists yet; GetUrlPath then prefers that copy on later
	/// loads.
	/// </summary>
	private void SaveWWW( WWW www, string name)
	{
		if( !mIsSaveAB | www==null )
		return;
		if( RMSGlobal.ChkWebPlayer() || ChkPersistentDataHaveAB(name) )
		return;
		try {
			string filename = Application.temporaryCachePath + "/" + name;
			using (BinaryWriter writer = new BinaryWriter(new FileStream(filename, FileMode.Create))) {
				writer.Write(www.bytes);
			}
		} catch (Exception ex) {
			Debug.LogError("Save " + www.url + " failed. " + ex.Message);
		}
	}

    private bool ChkPersistentDataHaveAB(string name)
    {
        bool hasCash = false;
        if (!RMSGlobal.ChkWebPlayer())
        {
            hasCash = File.Exists(Application.temporaryCachePath + "/" + name);
        }
        return hasCash;
    }


    private bool ChkStreamingAssetsHaveAB(string name)
    {
        if (!RMSGlobal.ChkWebPlayer())
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // Android reports true without a check, because files inside the APK cannot be
                // tested with File.Exists.
                return true;

            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return File.Exists(Application.dataPath + "/Raw/Bundle/"+name+".unity3d");
            }
            else
            {
                return File.Exists(Application.streamingAssetsPath + "/Bundle/" + name + ".unity3d");
            }
        }
        return false;
    }

    private bool ChkAssectBundleversion()
    {
        return false;
    }

    /// <summary>
    /// Source order: server in the web player, otherwise the saved copy in temporaryCachePath, then
    /// streaming assets, then the server. For bundle "ui" on desktop with nothing saved and no
    /// streaming copy, the result is GetRMSPath() + "Resources/Bundle/ui.unity3d".
    /// </summary>
    private string GetUrlPath( string name )
	{
		string reStr = string.Empty;
		if( RMSGlobal.ChkWebPlayer() )
		{
			reStr = GetServerUrl( name );
        }
		else if( ChkPersistentDataHaveAB( name ) )
		{
			reStr = GetPersistentDataUrl( name );
            }
		else if( ChkStreamingAssetsHaveAB( name ) )
		{
			reStr = GetStreamingAssetsUrl( name );
            }
		else
		{
			reStr = GetServerUrl( name );
        }
		return reStr;
	}
	
	private string GetServerUrl( string name )
	{
		string urlstr = RMSGlobal.GetRMSPath();
		return urlstr + "Resources/Bundle/" + name + ".unity3d";
	}
	
	private string GetStreamingAssetsUrl( string name )
	{
        if ( Application.platform == RuntimePlatform.Android )
		{
			return "jar:file://" + Application.dataPath + "!/assets/Bundle/" + name + ".unity3d";
		}
		else if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			return "file://" + Application.dataPath + "/Raw/Bundle/" + name + ".unity3d";
		}
		else
		{
			return "file://" + Application.streamingAssetsPath + "/Bundle/" + name + ".unity3d";
		}
	}
	
	private string GetPersistentDataUrl( string name )
	{
		string StringPath = "file://" + Application.temporaryCachePath + "/" + name;
		// Passing through Uri escapes the path for WWW, e.g. a space becomes %20.
		Uri rePath = new Uri(StringPath);
		StringPath = rePath.AbsoluteUri;
		return StringPath;
	}

    private int GetVersion(string iName)
    {
        if (RD.ResDataAy().ContainsKey(iName))
        {
                return RD.ResDataAy()[iName].Version;
        }
        else
        {
            Debug.LogWarning("GetVersion Error Not Find : " + iName);
            return 1;
        }
    }

    #endregion

    #region Tool to load txt

    private bool ChkStreamingAssetsHaveData(string name)
	{
		return true;
	}
	
	private string GetStreamingAssetsDataUrl( string name )
	{
        RuntimePlatform runtimePlatform = Application.platform;
       if(runtimePlatform == RuntimePlatform.Android)
        {
            return "jar:file://" + Application.dataPath + "!/assets/" + name + ".txt";
        }
        return Application.streamingAssetsPath + "/" + name + ".txt";
    }


	#endregion
	
	#region Util
	/// <summary>
	/// Res mode counts as always loaded; in Ast mode only a bundle in the Ok state counts, so a
	/// bundle still downloading returns false.
	/// </summary>
	public bool ChkLoadEnd(string name)
	{
		if( GetLaodType() == LoadType.Res )
		{
			return true;
		}
		else
		{
			string aName = FindABName(name);
			if( ABList.ContainsKey(aName) )
			{
				if( ABList[aName].ABType == ABLoadType.Ok )
				{
					return true;
				}
			}
			return false;
		}
	}
	public void ShowDataCount()
	{
		Debug.Log("ABList Num : " + ABList.Count );
		Debug.Log("GetList Num : " + GetList.Count );
	}
	#endregion

}
