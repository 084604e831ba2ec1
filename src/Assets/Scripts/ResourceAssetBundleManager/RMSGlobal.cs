/*
 * Shared path pieces and environment checks for the resource data files, which RMSData joins to
 * build its load and save paths.
 */
using UnityEngine;

public static class RMSGlobal
{
	public static string SERVER_PATH = "http://192.168.38.20/PuzzleHero/";
	public const string ASSETS_PATH = "Assets/";
	public const string RESMAGDATA_PATH = "ResMagData";
	public const string DATA_EXT       = ".txt";
	public const string DATA_PATH      = "Resources/";
	public const string ASSETBUNDLE_EXT = ".unity3d";
	public const string ASSETBUNDLE_PATH = "Resources/Bundle/";
	public const string ASSETBUNDLE_TEMP_PATH = "Resources_temp/";
	public const string SAVE_BUNBLE_PATH = "Bundle/Bundle/";
	public const string SAVE_BUNBLEDATA_PATH = "Bundle/Txt/";
	public const string SAVE_DATABUNDLE_PATH = "14.Data/Bundle/";
	public const string SERVER_KIND = "Android/";
	

	/// <summary>
	/// Both checks return false as written.
	/// </summary>
	public static bool ChkEditor()
	{
		return false;
	}
	
	public static bool ChkWebPlayer()
	{
		return false;
	}

	/// <summary>
	/// With a page URL, the result keeps everything up to and including the last "/", so
	/// ".../game/index.html" becomes ".../game/". A URL with no "/" gives an empty string. Without
	/// a URL, the result is the server path plus the data version plus "/Android/".
	/// </summary>
	public static string GetRMSPath()
	{
		string reData = Application.absoluteURL;
		if( reData != string.Empty )
		{
            int ai = reData.LastIndexOf("/");
            reData = reData.Substring(0, ai + 1);
        }
		else
		{
			reData = RMSGlobal.SERVER_PATH + DefineProgram.mDataVersion + "/Android/";
        }
		return reData;
	}
}
