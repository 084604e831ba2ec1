/*
 * Wraps an AssetBundle with its ABLoadType and loads named assets from it, using GameObject as the
 * default requested type.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UseAstData
{
	public UseAstData()
	{
		
	}
	public ABLoadType ABType{get;set;}
	
	public AssetBundle Bundle{get;set;}
	
	public UnityEngine.Object LoadBundle(string iName)
	{
		return LoadBundle(iName,typeof(GameObject));
	}
	
	public UnityEngine.Object LoadBundle(string iName,System.Type iType)
	{
        // Bundle has to be set before either overload is called.
        return Bundle.Load(iName, iType);
	}
	
}
