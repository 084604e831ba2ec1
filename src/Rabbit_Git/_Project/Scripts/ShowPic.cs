/*
 * Shows full-screen story pictures in a shared "ShowPic" menu, either one at a time or as
 * sequences, and hides or restores the game's other menus around them. Every entry coroutine looks
 * the menu up and opens it if needed, places its "Picture" child, assigns a texture or atlas, and
 * then either waits a fixed time or registers a click handler on "Picture/Picture". The handlers
 * (FuncEvent_Close, FuncEvent_OneBtn, NextPicEvent, FuncEvent) end a display by hiding the menu,
 * running the caller's callback or flipping a static flag that a waiting loop polls. The static
 * fields mIsNextPic, ShowPicTime and bUIMoveIn carry that state between the coroutines and their
 * click handlers, so only one display of each kind should run at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//----------播放雷貝琦劇場------------
public static class GShow
{
    /// <summary>
    /// Cleared by ShowContinueTexture before it registers NextPicEvent, set by that click handler,
    /// and polled each frame until it becomes true.
    /// </summary>
    static bool mIsNextPic = false;   //點擊秀下一張
    /// <summary>
    /// Used only by the click-driven sequence: ShowContinuePicWithCkick sets it to 1 and FuncEvent
    /// sets it to 0. OpenPicWithTime and ShowContinuePic declare locals with the same name, which
    /// hide this field.
    /// </summary>
    static float ShowPicTime = 1;    //秀圖的時間
    /// <summary>
    /// UiMove waits while this is false; OpenPicWithClick clears it and FuncEvent_Close,
    /// OpenPicWithTexture and OpenTextures set it back to true.
    /// </summary>
    public static bool bUIMoveIn = true;
    //=========根據遊戲需求，秀出Texture===========
    public static IEnumerator OpenPicWithTexture(string iPicName, OnUIButtonEvent iCheckEvent = null)
    {
        // Find-or-open: when the menu does not exist yet, OpenMenu runs to completion and the menu
        // is looked up again, because the first lookup returned null.
        TActor aUIActor = GGUIController.FindMenu("ShowPic");
        if(aUIActor == null)
        {
            yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu(GGameEngine.Mono, "ShowPic"));
            aUIActor = GGUIController.FindMenu("ShowPic");
        }
        else
        {
            GGUIController.ShowMenu("ShowPic");
        }

        // The menu stays inactive while the sound starts, the picture is moved to (0, 0, -200) and
        // its texture is swapped, and it is reactivated afterwards.
        aUIActor.m_GameObject.SetActive(false);
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(81));
        aUIActor.FindChild("Picture").gameObject.LocalPostion(new Vector3(0, 0, -200));
        UITexture aTexture = aUIActor.FindChild("Picture/PicTexture").gameObject.GetComponent<UITexture>();
        aTexture.mainTexture = GGameEngine.GameMgr.GetShowPic(iPicName);
        aUIActor.m_GameObject.SetActive(true);
        // The other menus are hidden only after the picture is visible; FuncEvent_Close brings
        // them back.
        HideUI();
        bUIMoveIn = true;
        // The panel is refreshed after reactivation so the new texture is drawn.
        aUIActor.FindChild("Picture").gameObject.GetComponent<UIPanel>().Refresh();
        // The coroutine ends as soon as the handler is registered and does not wait for the click.
        // iCheckEvent is passed as the handler's argument, and FuncEvent_Close casts it back to
        // OnUIButtonEvent.
        aUIActor.OnUIClick("Picture/Picture", FuncEvent_Close, iCheckEvent);
    }

    /// <summary>
    /// Closes a single picture: it hides ShowPic, passes a null handler for the clicked child,
    /// drops the texture, runs the caller's callback, and then reactivates the menus that HideUI
    /// turned off. The callback therefore runs before those menus are visible again.
    /// </summary>
    static void FuncEvent_Close(object iObject)
    {
        // A null argument gives a null delegate, and no callback runs. Any other object type
        // throws at the cast.
        OnUIButtonEvent aEvent = (OnUIButtonEvent)iObject;
        StopShowPic();
        TActor CloseUI = GGUIController.FindMenu("ShowPic");
        CloseUI.OnUIClick("Picture/Picture", null);
        // Clearing mainTexture removes this component's reference to the picture that was shown.
        CloseUI.FindChild("Picture/PicTexture").gameObject.GetComponent<UITexture>().mainTexture = null;
        if (aEvent != null)
        {
            aEvent(null);
        }
        // HideUI turned off both LotteryUI and FightStageUI, but only the one that matches the
        // current GNewMainUI function kind is restored. In any other mode both stay hidden.
        if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.Lottery)
        {
            CloseUI = GGUIController.FindMenu("LotteryUI");
            if (CloseUI != null)
            {
                GGUIController.FindMenu("LotteryUI").m_GameObject.SetActive(true);
                GGUIController.FindMenu("LotteryUI").m_GameObject.GetComponent<UIPanel>().Refresh();
            }
        }
        else if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.Fight)
        {
            CloseUI = GGUIController.FindMenu("FightStageUI");
            if (CloseUI != null)
            {
                GGUIController.FindMenu("FightStageUI").m_GameObject.SetActive(true);
                GGUIController.FindMenu("FightStageUI").m_GameObject.GetComponent<UIPanel>().Refresh();
            }
        }
        // NewMainUI and NewPlayerTeach are restored in every mode, each only if it has been
        // opened.
        CloseUI = GGUIController.FindMenu("NewMainUI");
        if (CloseUI != null)
        {
            GGUIController.FindMenu("NewMainUI").m_GameObject.SetActive(true);
            GGUIController.FindMenu("NewMainUI").m_GameObject.GetComponent<UIPanel>().Refresh();
        }
        CloseUI = GGUIController.FindMenu("NewPlayerTeach");
        if (CloseUI != null)
        {
            GGUIController.FindMenu("NewPlayerTeach").m_GameObject.SetActive(true);
            GGUIController.FindMenu("NewPlayerTeach").m_GameObject.GetComponent<UIPanel>().Refresh();
        }

        // Releases any coroutine waiting in UiMove.
        bUIMoveIn = true;
    }

    /// <summary>
    /// Deactivates the four menus that can sit behind a picture. A menu that has not been opened is
    /// skipped, so calling this is harmless when some of them are missing.
    /// </summary>
    public static void HideUI()
    {
        TActor CloseUI = GGUIController.FindMenu("FightStageUI");
        if(CloseUI != null)
        {
            GGUIController.FindMenu("FightStageUI").m_GameObject.SetActive(false);
        }

        CloseUI = GGUIController.FindMenu("LotteryUI");
        if(CloseUI != null)
        {
            GGUIController.FindMenu("LotteryUI").m_GameObject.SetActive(false);
        }

        CloseUI = GGUIController.FindMenu("NewMainUI");
        if (CloseUI != null)
        {
            GGUIController.FindMenu("NewMainUI").m_GameObject.SetActive(false);
        }

        CloseUI = GGUIController.FindMenu("NewPlayerTeach");
        if (CloseUI != null)
        {
            GGUIController.FindMenu("NewPlayerTeach").m_GameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does the same as FuncEvent_Close, except that the picture texture stays assigned and
    /// bUIMoveIn is left unchanged.
    /// </summary>
    static void FuncEvent_Hide(object iObject)
    {
        OnUIButtonEvent aEvent = (OnUIButtonEvent)iObject;
        StopShowPic();
        TActor CloseUI = GGUIController.FindMenu("ShowPic");
        CloseUI.OnUIClick("Picture/Picture", null);
        if (aEvent != null)
        {
            aEvent(null);
        }
        if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.Lottery)
        {
            CloseUI = GGUIController.FindMenu("LotteryUI");
            if (CloseUI != null)
            {
                GGUIController.FindMenu("LotteryUI").m_GameObject.SetActive(true);
                GGUIController.FindMenu("LotteryUI").m_GameObject.GetComponent<UIPanel>().Refresh();
            }
        }
        else if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.Fight)
        {
            CloseUI = GGUIController.FindMenu("FightStageUI");
            if (CloseUI != null)
            {
                GGUIController.FindMenu("FightStageUI").m_GameObject.SetActive(true);
                GGUIController.FindMenu("FightStageUI").m_GameObject.GetComponent<UIPanel>().Refresh();
            }
        }
        CloseUI = GGUIController.FindMenu("NewMainUI");
        if (CloseUI != null)
        {
            GGUIController.FindMenu("NewMainUI").m_GameObject.SetActive(true);
            GGUIController.FindMenu("NewMainUI").m_GameObject.GetComponent<UIPanel>().Refresh();
        }
        CloseUI = GGUIController.FindMenu("NewPlayerTeach");
        if (CloseUI != null)
        {
            GGUIController.FindMenu("NewPlayerTeach").m_GameObject.SetActive(true);
            GGUIController.FindMenu("NewPlayerTeach").m_GameObject.GetComponent<UIPanel>().Refresh();
        }
    }

    //=========根據遊戲需求，使用Texture秀出連續劇場圖===========
    public static IEnumerator OpenTextures(int[] iPicID , OnUIButtonEvent iCheckEvent = null)
    {
        // Plays a sequence of full textures, with one click for each. The picture IDs are resolved
        // one at a time by ShowContinueTexture. After the last click the callback runs, ShowPic is
        // hidden and the menus are restored.
        TActor aUIActor = GGUIController.FindMenu("ShowPic");
        if (aUIActor == null)
        {
            yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu(GGameEngine.Mono, "ShowPic"));
            aUIActor = GGUIController.FindMenu("ShowPic");
        }
        else
        {
            GGUIController.ShowMenu("ShowPic");
        }
        // Example: iPicID {3, 5} runs ShowContinueTexture(3) and waits for its click, then runs
        // ShowContinueTexture(5). An empty array skips the loop, so the callback and cleanup run
        // at once. A null array throws here.
        int mTotalPic = iPicID.Length;
        for(int i = 0; i < mTotalPic; ++i)
        {
            yield return GGameEngine.Mono.StartCoroutine(ShowContinueTexture(iPicID[i]));
        }
        if(iCheckEvent != null)
        {
            iCheckEvent(null);
        }
        // This runs after the callback, so the callback still sees the last picture on screen.
        aUIActor.m_GameObject.SetActive(false);
        bUIMoveIn = true;
        aUIActor = GGUIController.FindMenu("NewMainUI");
        if (aUIActor != null)
        {
            GGUIController.FindMenu("NewMainUI").m_GameObject.SetActive(true);
            GGUIController.FindMenu("NewMainUI").m_GameObject.GetComponent<UIPanel>().Refresh();
        }
        aUIActor = GGUIController.FindMenu("NewPlayerTeach");
        if (aUIActor != null)
        {
            GGUIController.FindMenu("NewPlayerTeach").m_GameObject.SetActive(true);
            GGUIController.FindMenu("NewPlayerTeach").m_GameObject.GetComponent<UIPanel>().Refresh();
        }
        // Here NewMainUI and NewPlayerTeach are restored before the mode-specific menu, which is
        // the reverse of the order used in FuncEvent_Close.
        if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.Lottery)
        {
            aUIActor = GGUIController.FindMenu("LotteryUI");
            if (aUIActor != null)
            {
                GGUIController.FindMenu("LotteryUI").m_GameObject.SetActive(true);
                GGUIController.FindMenu("LotteryUI").m_GameObject.GetComponent<UIPanel>().Refresh();
            }
        }
        else if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.Fight)
        {
            aUIActor = GGUIController.FindMenu("FightStageUI");
            if (aUIActor != null)
            {
                GGUIController.FindMenu("FightStageUI").m_GameObject.SetActive(true);
                GGUIController.FindMenu("FightStageUI").m_GameObject.GetComponent<UIPanel>().Refresh();
            }
        }
    }

    public static IEnumerator ShowContinueTexture(int iPicID)
    {
        // Cleared before the handler is registered, so a click from the previous picture cannot
        // skip this one.
        mIsNextPic = false;
        TActor aUIActor = GGUIController.FindMenu("ShowPic");
        aUIActor.FindChild("Picture").gameObject.LocalPostion(new Vector3(0, 0, -200));
        UITexture aTexture = aUIActor.FindChild("Picture/PicTexture").gameObject.GetComponent<UITexture>();
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(81));
        string aPicName = string.Empty;
        // The numeric ID is mapped to a picture name through the story picture table, and that
        // name is used to fetch the texture.
        aPicName = GLoadFileMgr.pStroyPicFile.GetStringByStageID(iPicID);
        aTexture.mainTexture = GGameEngine.GameMgr.GetShowPic(aPicName);
        HideUI();
        // Registering again each time replaces the handler from the previous picture on the same
        // child.
        aUIActor.OnUIClick("Picture/Picture",NextPicEvent);
        // There is no timeout; only a click on the picture ends the wait.
        while(mIsNextPic == false)
        {
            yield return new WaitForEndOfFrame();
        }
        // Releases assets that nothing references any more, such as the texture this picture
        // replaced.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// The argument is ignored; any click moves the sequence on.
    /// </summary>
    public static void NextPicEvent(object iObject)
    {
        mIsNextPic = true;
    }

    //=========根據遊戲需求，秀出圖檔路徑===========
    public static IEnumerator OpenPicWithClick(string iPicName, OnUIButtonEvent iCheckEvent = null, float iPosX = 0, float iPoxY = 0, string iLabelString = "", float iLaberlX = 0, float iLabelY = 0)
    {
        // Loads the picture from a resource path instead of from the game's picture cache. The
        // picture then stays up until it is clicked.
        TActor aUIActor = GGUIController.FindMenu("ShowPic");
        if(aUIActor == null)
        {
            yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu(GGameEngine.Mono, "ShowPic"));
            aUIActor = GGUIController.FindMenu("ShowPic");
        }
        else
        {
            GGUIController.ShowMenu("ShowPic");
        }
        aUIActor.m_GameObject.SetActive(false);
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(81));
        aUIActor.FindChild("Picture").gameObject.LocalPostion(new Vector3(0, 0, -200));
        UITexture aTexture = aUIActor.FindChild("Picture/PicTexture").gameObject.GetComponent<UITexture>();
        // The loader puts its result in the shared field mTempTex2D, so that field must be read
        // right after this yield, before another load can overwrite it.
        yield return GGameEngine.Mono.StartCoroutine(RMS.Inst.Load(GGameEngine.Mono, iPicName, typeof(Texture2D)));
        //==========圖片沒檔安拉=====
        if (RMS.Inst.mTempTex2D == null)
        {
            // When nothing was loaded, the coroutine returns while the menu is still deactivated.
            // The other menus are not hidden, no click is registered and bUIMoveIn keeps its old
            // value.
            yield break;
        }
        //===========================
        aTexture.mainTexture = RMS.Inst.mTempTex2D;
        aUIActor.m_GameObject.SetActive(true);
        HideUI();
        // Unlike OpenPicWithTexture, this clears the flag, so UiMove blocks until FuncEvent_Close
        // sets it again on the click.
        bUIMoveIn = false;
        aUIActor.FindChild("Picture").gameObject.GetComponent<UIPanel>().Refresh();
        yield return aUIActor.OnUIClick("Picture/Picture", FuncEvent_Close, iCheckEvent);
    }

    /// <summary>
    /// Lets a caller yield until the current click-to-close picture has been dismissed. It checks
    /// the flag once per frame.
    /// </summary>
    public static IEnumerator UiMove()
    {
        while(bUIMoveIn == false)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Handler used by OpenPicWithTimeCkick. It hides ShowPic, deletes the "ShowPicGroup" atlas,
    /// clears GNewMainUI.mShowPicName and runs the callback. It does not restore any other menu.
    /// </summary>
    static void FuncEvent_OneBtn(object iObject)
    {
        OnUIButtonEvent aEvent = (OnUIButtonEvent)iObject;
        StopShowPic();
        GGameEngine.GameMgr.pLoadPngMgr.DeleteAtlas("ShowPicGroup");
        GNewMainUI.mShowPicName = string.Empty;
        TActor CloseUI = GGUIController.FindMenu("ShowPic");
        CloseUI.OnUIClick("Picture/Picture", null);
        if (aEvent != null)
        {
            aEvent(null);
        }
    }

    //=========根據遊戲需求，秀出圖檔路徑(秀出一段時間後消失)===========
    public static IEnumerator OpenPicWithTime(string iPicName, float iPosX = 0, float iPoxY = 0, string iLabelString = "", float iLaberlX = 0, float iLabelY = 0)
    {
        // The local ShowPicTime of 6 seconds hides the static field, so the click-driven
        // sequence's timer is not touched.
        TActor aUIActor = GGUIController.FindMenu("ShowPic");
        float ShowPicTime = 6;
        if (aUIActor == null)
        {
            yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu(GGameEngine.Mono, "ShowPic"));
            aUIActor = GGUIController.FindMenu("ShowPic");
        }
        else
        {
            GGUIController.ShowMenu("ShowPic");
        }
        // The picture starts at x 1000 so that FadeIn can slide it to x 0.
        aUIActor.FindChild("Picture").gameObject.LocalPostion(new Vector3(1000, 0, -200));
        UIAtlas mPetManualHeadPic = null;
        // Fetches the named picture's atlas under the fixed group "ShowPicGroup", the same group
        // this method and FuncEvent_OneBtn delete afterwards.
        mPetManualHeadPic = GGameEngine.GameMgr.pLoadPngMgr.GetAtlasByPicName(iPicName, "ShowPicGroup");
        // A position is applied only when both coordinates are nonzero. For example, (0, 50)
        // leaves the atlas where it was.
        if (iPosX != 0 && iPoxY != 0)
        {
            mPetManualHeadPic.LocalPostion(new Vector3(iPosX, iPoxY, -5));
        }
        UISprite aPicObj = aUIActor.FindChild("Picture/Picture").gameObject.GetComponent<UISprite>();
        if (mPetManualHeadPic != null)
        {
            aPicObj.atlas = mPetManualHeadPic;
        }
        UILabel aStringObj = aUIActor.FindChild("Picture/Word").gameObject.GetComponent<UILabel>();
        // The system font is reassigned on every call. The text is replaced only when a non-empty
        // string is given, so an empty string keeps whatever the label showed before.
        aStringObj.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        if (iLabelString != string.Empty)
        {
            aStringObj.text = iLabelString;
        }
        // The same rule applies here: both label coordinates must be nonzero for the label to
        // move.
        if (iLaberlX != 0 && iLabelY != 0)
        {
            aStringObj.LocalPostion(new Vector3(iLaberlX, iLabelY, 0));
        }
        FadeIn();
        // The countdown uses real frame time. At 60 fps deltaTime is about 0.0167, so the 6
        // seconds take about 360 frames. No click can end it early.
        while (ShowPicTime > 0)
        {
            ShowPicTime -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // After the timeout, the menu is hidden and the atlas group is released. Menus hidden
        // elsewhere are not restored here.
        StopShowPic();
        GGameEngine.GameMgr.pLoadPngMgr.DeleteAtlas("ShowPicGroup");
        GNewMainUI.mShowPicName = string.Empty;
        if (mPetManualHeadPic != null)
        {
            mPetManualHeadPic = null;
        }
    }

    //=========根據遊戲需求，秀出圖檔路徑(秀出一段時間，點擊後消失，且後面接動作)===========
    public static IEnumerator OpenPicWithTimeCkick(string iPicName, OnUIButtonEvent iCheckEvent = null, float iWaitTime = 6, float iPosX = 0, float iPoxY = 0, string iLabelString = "", float iLaberlX = 0, float iLabelY = 0)
    {
        // Has the same setup as OpenPicWithTime, but after iWaitTime seconds it registers
        // FuncEvent_OneBtn. The picture then stays until it is clicked, and the click runs
        // iCheckEvent. Clicks made before the wait ends are not handled by this registration.
        TActor aUIActor = GGUIController.FindMenu("ShowPic");
        if (aUIActor == null)
        {
            yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu(GGameEngine.Mono, "ShowPic"));
            aUIActor = GGUIController.FindMenu("ShowPic");
        }
        else
        {
            GGUIController.ShowMenu("ShowPic");
        }
        aUIActor.FindChild("Picture").gameObject.LocalPostion(new Vector3(1000, 0, -200));
        UIAtlas mPetManualHeadPic = null;
        mPetManualHeadPic = GGameEngine.GameMgr.pLoadPngMgr.GetAtlasByPicName(iPicName, "ShowPicGroup");
        if (iPosX != 0 && iPoxY != 0)
        {
            mPetManualHeadPic.LocalPostion(new Vector3(iPosX, iPoxY, -5));
        }
        UISprite aPicObj = aUIActor.FindChild("Picture/Picture").gameObject.GetComponent<UISprite>();
        if (mPetManualHeadPic != null)
        {
            aPicObj.atlas = mPetManualHeadPic;
        }
        UILabel aStringObj = aUIActor.FindChild("Picture/Word").gameObject.GetComponent<UILabel>();
        aStringObj.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        if (iLabelString != string.Empty)
        {
            aStringObj.text = iLabelString;
        }
        if (iLaberlX != 0 && iLabelY != 0)
        {
            aStringObj.LocalPostion(new Vector3(iLaberlX, iLabelY, 0));
        }
        FadeIn();
        // The parameter is counted down directly. A value of zero or less registers the click
        // handler on the first pass.
        while (iWaitTime > 0)
        {
            iWaitTime -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("可以移除了");
        aUIActor.OnUIClick("Picture/Picture", FuncEvent_OneBtn, iCheckEvent);
        if (mPetManualHeadPic != null)
        {
            mPetManualHeadPic = null;
        }
    }

    //==========秀出連續圖檔的方式（單機用）============
    public static IEnumerator OpenPics(int[] iPicID, OnUIButtonEvent iCheckEvent = null, float iPosX = 0, float iPoxY = 0)
    {
        // Plays a sequence without clicks. First every picture is loaded into its own atlas group
        // while a loading indicator is shown. Then each picture is shown for 6 seconds through
        // ShowContinuePic, the callback runs, and every group is deleted.
        TActor aUIActor = GGUIController.FindMenu("ShowPic");
        if (aUIActor == null)
        {
            yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu(GGameEngine.Mono, "ShowPic"));
            aUIActor = GGUIController.FindMenu("ShowPic");
        }
        else
        {
            GGUIController.ShowMenu("ShowPic");
        }
        int mTotalPic = iPicID.Length;
        string mPicName = string.Empty;
        string mPickKindName = string.Empty;
        // The list holds at most one name at a time, because it is cleared at the end of each
        // iteration, so SetAtlas builds each group from a single picture.
        List<string> aPicList = new List<string>();
        yield return GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenSecMiniLoading(-100));
        GMessageBoxUI.ShowSecMiniLoading();
        for(int i = 0 ; i < mTotalPic ; ++i)
        {
            mPicName = GLoadFileMgr.pStroyPicFile.GetStringByStageID(iPicID[i]);
            aPicList.Add(mPicName);
            // Each index gets its own group. For example, i = 2 gives "ShowPicGroup2". If that
            // group already exists, the picture is added only when the group does not yet contain
            // it.
            mPickKindName = "ShowPicGroup" + i;
            if (GGameEngine.GameMgr.pLoadPngMgr.GetAtlas(mPickKindName) == null)
            {
                yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pLoadPngMgr.SetAtlas(aPicList, mPickKindName));
            }
            else if (GGameEngine.GameMgr.pLoadPngMgr.CheckHavePicByPicName(mPicName, mPickKindName) == false)
            {
                yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pLoadPngMgr.AddTexture(mPicName, mPickKindName));
            }
            aPicList.Clear();
        }
        // The indicator closes only after every picture has loaded, so playback starts with
        // nothing left to load.
        GMessageBoxUI.CloseSecMiniLoading();
        for (int i = 0; i < mTotalPic; ++i)
        {
            mPickKindName = "ShowPicGroup" + i;
            yield return GGameEngine.Mono.StartCoroutine(ShowContinuePic(iPicID[i], mPickKindName, iPosX, iPoxY));
        }
        if (iCheckEvent != null)
        {
            iCheckEvent.Invoke(null);
        }
        // The groups are deleted after the callback, so the last picture's atlas is still loaded
        // while the callback runs.
        for (int i = 0; i < mTotalPic; ++i)
        {
            mPickKindName = "ShowPicGroup" + i;
            GGameEngine.GameMgr.pLoadPngMgr.DeleteAtlas(mPickKindName);
        }
        aUIActor.m_GameObject.SetActive(false);
    }

    public static IEnumerator ShowContinuePic(int iPicID,string iPicKindName, float iPosX = 0, float iPoxY = 0)
    {
        // A local 6-second timer that hides the static field. Each picture ends only on the
        // timeout.
        float ShowPicTime = 6f;
        TActor aUIActor = GGUIController.FindMenu("ShowPic");
        UIAtlas mPetManualHeadPic = null;
        string mPicName = string.Empty;
        mPicName = GLoadFileMgr.pStroyPicFile.GetStringByStageID(iPicID);
        // Looks the picture up inside the group that OpenPics or OpenPicsWithClick loaded for this
        // index.
        mPetManualHeadPic = GGameEngine.GameMgr.pLoadPngMgr.GetAtlasByPicName(mPicName, iPicKindName);
        if (iPosX != 0 && iPoxY != 0)
        {
            mPetManualHeadPic.LocalPostion(new Vector3(iPosX, iPoxY, -5));
        }
        UISprite aPicObj = aUIActor.FindChild("Picture/Picture").gameObject.GetComponent<UISprite>();
        if (mPetManualHeadPic != null)
        {
            aPicObj.atlas = mPetManualHeadPic;
        }
        // This positions the whole actor, not the "Picture" child that the other methods move.
        aUIActor.RelativeLocation = new Vector3(0, 0, -200);

        while(ShowPicTime > 0)
        {
            ShowPicTime -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    //==========秀出連續圖檔的方式（有點擊）============
    public static IEnumerator OpenPicsWithClick(int[] iPicID, OnUIButtonEvent iCheckEvent = null, float iPosX = 0, float iPoxY = 0)
    {
        // Loads pictures the same way as OpenPics, but each picture advances on a click through
        // ShowContinuePicWithCkick instead of after a timeout.
        TActor aUIActor = GGUIController.FindMenu("ShowPic");
        if (aUIActor == null)
        {
            yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu(GGameEngine.Mono, "ShowPic"));
            aUIActor = GGUIController.FindMenu("ShowPic");
        }
        else
        {
            GGUIController.ShowMenu("ShowPic");
        }
        int mTotalPic = iPicID.Length;
        string mPicName = string.Empty;
        string mPickKindName = string.Empty;
        List<string> aPicList = new List<string>();
        yield return GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenSecMiniLoading(-100));
        GMessageBoxUI.ShowSecMiniLoading();
        for (int i = 0; i < mTotalPic; ++i)
        {
            mPicName = GLoadFileMgr.pStroyPicFile.GetStringByStageID(iPicID[i]);
            aPicList.Add(mPicName);
            mPickKindName = "ShowPicGroup" + i;
            if (GGameEngine.GameMgr.pLoadPngMgr.GetAtlas(mPickKindName) == null)
            {
                yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pLoadPngMgr.SetAtlas(aPicList, mPickKindName));
            }
            else if (GGameEngine.GameMgr.pLoadPngMgr.CheckHavePicByPicName(mPicName, mPickKindName) == false)
            {
                yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pLoadPngMgr.AddTexture(mPicName, mPickKindName));
            }
            aPicList.Clear();
        }
        GMessageBoxUI.CloseSecMiniLoading();
        for (int i = 0; i < mTotalPic; ++i)
        {
            mPickKindName = "ShowPicGroup" + i;
            yield return GGameEngine.Mono.StartCoroutine(ShowContinuePicWithCkick(iPicID[i], mPickKindName));
        }
        if (iCheckEvent != null)
        {
            iCheckEvent.Invoke(null);
        }
        for (int i = 0; i < mTotalPic; ++i)
        {
            mPickKindName = "ShowPicGroup" + i;
            GGameEngine.GameMgr.pLoadPngMgr.DeleteAtlas(mPickKindName);
        }
        aUIActor.m_GameObject.SetActive(false);
    }

    //==========秀出連續圖檔的方式（有點擊）============
    public static IEnumerator ShowContinuePicWithCkick(int iPicID, string iPicKindName, OnUIButtonEvent iCheckEvent = null)
    {
        // The static timer is set to 1 before the handler is registered. The loop never decrements
        // it, so only FuncEvent setting it to 0 ends the wait.
        ShowPicTime = 1;
        TActor aUIActor = GGUIController.FindMenu("ShowPic");
        UIAtlas mPetManualHeadPic = null;
        string mPicName = string.Empty;
        mPicName = GLoadFileMgr.pStroyPicFile.GetStringByStageID(iPicID);
        mPetManualHeadPic = GGameEngine.GameMgr.pLoadPngMgr.GetAtlasByPicName(mPicName, iPicKindName);
        UISprite aPicObj = aUIActor.FindChild("Picture/Picture").gameObject.GetComponent<UISprite>();
        if (mPetManualHeadPic != null)
        {
            aPicObj.atlas = mPetManualHeadPic;
        }
        aUIActor.RelativeLocation = new Vector3(0, 0, -200);
        // Each picture re-registers FuncEvent on the same child, replacing the previous
        // registration.
        aUIActor.OnUIClick("Picture/Picture", FuncEvent);
        while (ShowPicTime > 0)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Ends the current picture in the click-driven sequence; the argument is ignored.
    /// </summary>
    static void FuncEvent(object iObject)
    {
        ShowPicTime = 0;
    }

    /// <summary>
    /// Expects ShowPic to exist; the lookup result is dereferenced directly, so calling this before
    /// the menu has been opened throws.
    /// </summary>
    public static void StopShowPic()
    {
        GameObject CloseUI = GGUIController.FindMenu("ShowPic").m_GameObject;
        CloseUI.SetActive(false);
    }

    /// <summary>
    /// Starts a 0.5-second slide of "Picture" to (0, 0, -200) and returns without waiting. The
    /// callers first place it at x 1000.
    /// </summary>
    public static void FadeIn()
    {
        TActor aUIActor = GGUIController.FindMenu("ShowPic");
        GameObject mMoveUI = aUIActor.FindChild("Picture").gameObject;
        TweenPosition.Begin(mMoveUI.gameObject, 0.5f, new Vector3(0f, 0f, -200f));
    }

    /// <summary>
    /// Starts a 1-second slide to x -1000 and then yields each frame until the local x equals -1000
    /// exactly.
    /// </summary>
    public static IEnumerator FadeOut()
    {
        TActor aUIActor = GGUIController.FindMenu("ShowPic");
        GameObject mMoveUI = aUIActor.FindChild("Picture").gameObject;
        TweenPosition.Begin(mMoveUI.gameObject, 1f, new Vector3(-1000f, 0f, -200f));
        while (mMoveUI.transform.localPosition.x != -1000)
        {
            yield return new WaitForEndOfFrame();
        }
    }
}
