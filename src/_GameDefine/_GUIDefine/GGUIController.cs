/*
 * Keeps a static registry of open UI menus, keyed by resource name, each holding a loaded object
 * as a TActor plus an optional close callback. Init must run first: it stores the MonoBehaviour
 * used to start coroutines and opens "UI_Root". Every later menu is attached under the root's
 * "Camera". Close, hide and show look a menu up by name and do nothing when the name is unknown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Registry entry that pairs a menu's actor with the callback that CloseMenu or RemoveAllMenu
/// invokes before freeing the actor.
/// </summary>
public class TMenuType
{
	public TActor				 	Actor;						// the Actor
	public CloseMenuEvent			CloseEvent;					// the close event

	public TMenuType()
	{
		Actor		= null;
		CloseEvent	= null;
	}
};

public static class GGUIController
{
	private static MonoBehaviour mMono					= null;
	/// <summary>
	/// Each name appears at most once, so asking to open "Shop" twice reshows the first actor
	/// instead of loading a second copy.
	/// </summary>
	private static Dictionary<string, TMenuType> mUIActorDict	= new Dictionary<string,TMenuType>();

	public static IEnumerator Init(MonoBehaviour iMono)
	{
		mMono				= iMono;

		yield return mMono.StartCoroutine(OpenMenu(mMono, "UI_Root"));

		yield break;
	}

	public static IEnumerator OpenMenu(MonoBehaviour iMono, string iUIName, OpenMenuEvent iEvent = null, CloseMenuEvent iCloseEvent = null)
	{
		// 呼叫 UI 的 Initial Data
		yield return mMono.StartCoroutine(MonoSingleton<RMS>.Inst.RDInit(true));

		// 已經存在 return
		if (FindMenu(iUIName) != null)
		{
			ShowMenu(iUIName);
			yield break;
		}
		// 把物件加進來
		GameObject aResObj = MonoSingleton<RMS>.Inst.ResLoad(iUIName);
		OpenMenu(iUIName, aResObj, iEvent, iCloseEvent);

		yield break;
	}

	/// <summary>
	/// A duplicate name returns early without running either callback. The new actor is attached to
	/// the root's Camera only if the root is already registered, so "UI_Root" itself is never
	/// attached to anything.
	/// </summary>
	private static void OpenMenu(string iUIName, GameObject iObj, OpenMenuEvent iEvent = null, CloseMenuEvent iCloseEvent = null)
	{
		// 已經存在 return
		if (mUIActorDict.ContainsKey(iUIName))
			return;

		TMenuType	aMenuType	= new TMenuType();
		TActor		aActor		= new TActor(iObj);
		// 顯示出來
		aActor.bHidden		= false;

		if (Application.platform == RuntimePlatform.Android && iUIName == "UI_Root")
        {
            aActor.Transform.FindChild("Camera").GetComponent<Camera>().aspect = 2f / 3f;
        } 

		if (mUIActorDict.ContainsKey("UI_Root"))
		{
			TActor aSuperActor  = (mUIActorDict["UI_Root"]).Actor;
			if (!aActor.AttachToBone(aSuperActor, "Camera"))
				Debug.LogWarning("AttachToBone Error");
		}	

		aMenuType.Actor			= aActor;
		aMenuType.CloseEvent	= iCloseEvent;

		mUIActorDict.Add(iUIName, aMenuType);

		if (iEvent != null)
			iEvent(aActor);
	}

	public static TActor FindMenu(string iUIName)
	{
		if (mUIActorDict.ContainsKey(iUIName))
			return (mUIActorDict[iUIName]).Actor;
		return null;
	}

	public static void CloseMenu(string iUIName)
	{
		if (FindMenu(iUIName) == null)
			return;

		if (mUIActorDict[iUIName].CloseEvent != null)
			mUIActorDict[iUIName].CloseEvent();

		mUIActorDict[iUIName].Actor.Free();
		mUIActorDict.Remove(iUIName);
	}

	public static void HideMenu(string iUIName)
	{
		if (FindMenu(iUIName) == null)
			return;
		mUIActorDict[iUIName].Actor.bHidden = true;
	}

	public static void ShowMenu(string iUIName)
	{
		if (FindMenu(iUIName) == null)
			return;
		mUIActorDict[iUIName].Actor.bHidden = false;
	}

	public static void RemoveAllMenu()
	{
		// Both entries must already exist, or the indexer throws before any menu is freed. They
		// are saved here and added back after Clear, so they survive the purge.
		TMenuType aRootMenu = mUIActorDict["UI_Root"];
		TMenuType aLoadingMenu = mUIActorDict["LoginLoading"];

		// 把除了 Root,Loading 全移掉
		foreach (var aActor in mUIActorDict)
		{
			if (aActor.Key == "UI_Root")
				continue;

			if (aActor.Key == "LoginLoading")
				continue;

			if (aActor.Value.CloseEvent != null)
				aActor.Value.CloseEvent();

			aActor.Value.Actor.Free();
		}

		mUIActorDict.Clear();
		mUIActorDict.Add("UI_Root", aRootMenu);
		mUIActorDict.Add("LoginLoading", aLoadingMenu);

		
		Resources.UnloadUnusedAssets();
	}

	public static IEnumerator Free()
	{
		yield break;
	}
}
