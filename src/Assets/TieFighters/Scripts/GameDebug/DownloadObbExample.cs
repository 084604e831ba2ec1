/*
 * Sets the Android key on the Google Play downloader, initializes it, then reads the expansion
 * file path. With no path it draws a warning label; otherwise it resolves the main and patch OBB
 * paths.
 */
using UnityEngine;

/**
 * Sample script for Google Play Downloader inteded to be driven by OnGUI()
 */
public class DownloadObbExample : MonoBehaviour 
{
	void OnStart () 
    {
        GooglePlayDownloader.mAndroidKey = DefineProgram.mAndroidKey;
        GooglePlayDownloader.SetGooglePlayDownloader();

        string expPath = GooglePlayDownloader.GetExpansionFilePath ();
		if (expPath == null) 
        {
			GUI.Label (new Rect (10, 10, Screen.width-10, 20), "External storage is not available!");
		} 
        else
        {
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
		}
	}
}
