/*
 * Keeps a table of ResData entries keyed by string and moves it to and from JSON text with
 * Newtonsoft.Json. AddData fills the table without replacing existing keys. Save writes it as
 * indented JSON, by default to a file in the streaming assets folder named by joining
 * RESMAGDATA_PATH and DATA_EXT. The Load coroutine reads that same file name and replaces the
 * table with what it parses. ResDataAy returns the live table object, so a reference taken before
 * Load still points at the old table, which Load empties first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.IO;
using System.Text;

/// <summary>
/// RMS data.
/// </summary>
[System.Serializable]
public class RMSData 
{
	private Dictionary<string,ResData> ResDataList = new Dictionary<string, ResData>();
	
	public Dictionary<string,ResData> ResDataAy()
	{
		return ResDataList;
	}
	
	/// <summary>
	/// The cut is made at the last match; no match (-1) and a match at index 0 both return empty.
	/// For example, with path "Res/Hero.prefab" and chkstr "/", a is 3: kind -1 gives "Res" and
	/// kind 1 gives "Hero.prefab". If a+kind is past the end of the string, Substring throws.
	/// </summary>
	public string GetSubString(string path,string chkstr,int kind)
	{
		int a =  path.LastIndexOf(chkstr);
		if( a <= 0 )
		{
			return string.Empty;
		}
		if( kind < 0 )
		{
			return path.Substring(0,a);
		}
		else
		{
			return path.Substring(a+kind);
		}
	}
	 
	/// <summary>
	/// A duplicate key only logs a warning and keeps the first entry. A null key makes ContainsKey
	/// throw, and that exception is caught and logged as an error.
	/// </summary>
	public void AddData(string key, ResData data)
	{
		try
		{
			if( !ResDataList.ContainsKey(key) )
			{
				ResDataList.Add(key,data);
			}
			else
			{
				Debug.LogWarning("Repeat to add : " + key );
			}
		}
		catch
		{
			Debug.LogError("Add Data Error : " + key );
		}
	}
	
	#region [ Save ]
	
	public void Save()
	{
		string savePath = "Assets/StreamingAssets";
		// Makes sure the relative project folder exists before the file is written.
		if( !Directory.Exists(savePath))
		{
			Directory.CreateDirectory(savePath);
		}
		string tempPath = Application.streamingAssetsPath + "/" + RMSGlobal.RESMAGDATA_PATH + RMSGlobal.DATA_EXT;
		Save(tempPath);
	}
	
	public void Save( string savepath )
	{
		// This StreamWriter overload overwrites any existing file and writes UTF-8, which matches
		// the decoding Load uses.
		using (StreamWriter sw = new StreamWriter(savepath))
		{       
            string json = JsonConvert.SerializeObject(ResDataList,Newtonsoft.Json.Formatting.Indented);
			sw.Write(json);
		}
		
	}
	
	#endregion
	
	#region [ Load ]

	/// <summary>
	/// Tries up to two sources in order: index 0 is the persistent data copy and index 1 is the
	/// streaming assets copy. The loop stops at the first one that yields bytes.
	/// </summary>
	public IEnumerator Load(bool ibLocal = false)
	{
        byte[] byteay = null;
        if (!RMSGlobal.ChkWebPlayer())
        {
            for (int i = 0; i < 2; i++)
            {
                // Setting i to 1 skips the persistent copy, so only the streaming assets copy is
                // tried.
                if (DefineProgram.mIsInternalRes)
                {
                    i = 1;
                }
                if (ibLocal)
                {
                    i = 1;
                }
                string resDataLoadPath = string.Empty;
                switch (i)
                {
                    case 0:
                        resDataLoadPath = Application.persistentDataPath + GGameConst.mBundlePath + RMSGlobal.RESMAGDATA_PATH + RMSGlobal.DATA_EXT;
                        break;
                    case 1:
                        resDataLoadPath = Application.streamingAssetsPath + "/" + RMSGlobal.RESMAGDATA_PATH + RMSGlobal.DATA_EXT;
                        break;
                }
                // On Android the streaming assets path is inside the package and can't be opened
                // as a plain file, so it is fetched through WWW instead; any error discards the
                // bytes.
                if (Application.platform == RuntimePlatform.Android && i == 1)
                {
                    using (WWW www = new WWW(resDataLoadPath))
                    {
                        yield return www;
                        byteay = www.bytes;
                        if (www.error != null)
                        {
                            byteay = null;
                        }
                    }
                }
                else
                {
                    // A missing or unreadable file is swallowed here, which leaves byteay null so
                    // the loop falls through to the next source.
                    try
                    {
                        using (StreamReader reader = new StreamReader(resDataLoadPath))
                        {
                            byteay = reader.CurrentEncoding.GetBytes(reader.ReadToEnd());
                        }
                    }
                    catch { }

                    if (byteay != null)
                    {
                        // Content shorter than 10 bytes counts as missing.
                        if (byteay.Length < 10)
                        {
                            byteay = null;
                        }
                    }
                }
                if (byteay != null)
                {
                    break;
                }
            }
        }
        else
        {
            // The web URL adds "Resources/" before the file name, unlike the local paths.
            string urlPath = RMSGlobal.GetRMSPath();
            urlPath += RMSGlobal.DATA_PATH + RMSGlobal.RESMAGDATA_PATH + RMSGlobal.DATA_EXT;
            WWW www = new WWW(urlPath);
            yield return www;
            byteay = www.bytes;
            www.Dispose();
            if (byteay == null)
            {
                Debug.LogError("ResMagData Load From WWW Error");
            }
        }

        // Yielding break here leaves the current table untouched.
        if (byteay == null)
        {
            Debug.LogError("ResMagData is null");
            yield break;
        }

        using (MemoryStream ms = new MemoryStream(byteay))
        using (StreamReader reader = new StreamReader(ms, Encoding.UTF8))
        {
            // Clearing first empties the table that earlier ResDataAy callers hold before the
            // field is pointed at the newly parsed one.
            ResDataList.Clear();
            string jsonStr = reader.ReadToEnd();
            ResDataList = JsonConvert.DeserializeObject<Dictionary<string, ResData>>(jsonStr);
        }
	}

	/// <summary>
	/// Synchronous variant: a missing file or bad JSON throws to the caller, and the old table is
	/// replaced without being cleared.
	/// </summary>
	public void Load( string loadpath )
	{
		using (StreamReader sr = new StreamReader(loadpath))
		{       
			string toJsonTex = sr.ReadToEnd();
			ResDataList  = JsonConvert.DeserializeObject<Dictionary<string,ResData>>(toJsonTex);
		}
	}
	
	#endregion
}
