/*
 * Drives the in-battle menu as three static panels, war summary, settings toggles and gains, plus
 * a hidden state. Finish_OpenMenu turns off multi-touch and starts Init, which finds the panel
 * objects, parks each title off to the left and each body off to the right, and binds every button
 * on the UI actor. Buttons call UIMove, which slides the current panel out, waits half a second
 * and slides the chosen one in, with mStage and mIsMoveOver as the shared state gating it. The
 * settings toggles edit and re-store system save record 1, and Free destroys everything and nulls
 * the references.
 */
using UnityEngine;
using System.Collections;
using System;

public static class GWarMenuUI
{
    /// <summary>
    /// Root of WarMenuUI, set in Init; the internal-build paths fetch it again from GGUIController
    /// before touching DebugSKill.
    /// </summary>
    private static GameObject mUI; //待命Menu
    private static GameObject mWar_MenuObj;

    /// <summary>
    /// Starts at 0, which matches no panel, so the first UIMove slides nothing out.
    /// </summary>
    private static byte mStage = 0; //記錄UIMove的狀態 1 War 2 Control 3 Gain 99 Hide
    /// <summary>
    /// Every click binding in Init is registered on this actor, and Free destroys its GameObject.
    /// </summary>
    private static TActor mUIActor = null;
    /// <summary>
    /// False while a transition runs; UIMove and BackTopStage ignore requests until it is true
    /// again, so quick repeated taps cannot start overlapping slides.
    /// </summary>
    private static bool mIsMoveOver = true;

    //第一層拿到的參照
    private static GameObject mTitleObj = null;
    /// <summary>
    /// These three buttons are looked up in Init and destroyed in Free; their clicks are bound by
    /// path string, not through these references.
    /// </summary>
    private static GameObject mControlbtn = null;
    private static GameObject mGainbtn = null;
    private static GameObject mEndWarbtn = null;
    private static GameObject mWarMoveObject = null;

    //BigWar
    private static UILabel mBigWord_War = null;
    //SmallWar
    private static UILabel mSmallWord_War = null;
    //Word_Battle
    private static UILabel mWord_Battle = null;

    //Control
    private static GameObject mControlObj = null;

    //Control--OnButton
    private static GameObject[] mOnButton = new GameObject[4];

    //Control--OffButton
    private static GameObject[] mOffButton = new GameObject[4];

    private static GameObject mControlTitleObj = null;
    private static GameObject mControlMoveObj = null;

    //Get
    private static GameObject mGainObj = null;
    private static GameObject mGainTitleObj = null;
    private static UILabel mGetExp = null;
    private static UILabel mGetMoney = null;
    private static UILabel mGetHero = null;
    private static GameObject mGetMoveObject = null;

    /// <summary>
    /// Multi-touch is switched off globally before the menu builds, and nothing in this class turns
    /// it back on. Init then runs as a coroutine on the engine's MonoBehaviour.
    /// </summary>
    public static void Finish_OpenMenu(TActor iUIActor)
    {
        Input.multiTouchEnabled = false;

        GGameEngine.Mono.StartCoroutine(GWarMenuUI.Init(iUIActor));
    }

    public static void SetMainPanelAct(bool iBool)
    {
    }
    public static IEnumerator Init(TActor iUIActor)
    {
        
        mUI = GGUIController.FindMenu("WarMenuUI").m_GameObject;
        // NGUI raycasts against colliders, so this 645 by 965 box, centred on the background, lets
        // it catch touches over its area; each panel below gets the same box.
        mUI.FindChild("Share_bk_03a").gameObject.AddComponent<BoxCollider>();
        mUI.FindChild("Share_bk_03a").GetComponent<BoxCollider>().center = Vector3.zero;
        mUI.FindChild("Share_bk_03a").GetComponent<BoxCollider>().size = new Vector3(645, 965, 0);
        
        mUIActor = iUIActor;

        mWar_MenuObj = mUI.FindChild("War_menu").gameObject;

        mWar_MenuObj.AddComponent<BoxCollider>();
        mWar_MenuObj.GetComponent<BoxCollider>().center = Vector3.zero;
        mWar_MenuObj.GetComponent<BoxCollider>().size = new Vector3(645, 965, 0);

        mTitleObj = (GameObject)mWar_MenuObj.FindChild("But_title").gameObject;
        // Titles start at x -1000 and bodies at x +1000. UIMoveIn slides them to 0 and UIMoveOut
        // sends them back to these same positions, so the values must stay in step.
        mTitleObj.transform.localPosition = new Vector3(-1000f, 0f, -110);
        mWarMoveObject = (GameObject)mWar_MenuObj.FindChild("Btn_All").gameObject;
        mWarMoveObject.transform.localPosition = new Vector3(1000f, 0f, -110);

        mControlbtn = (GameObject)mWar_MenuObj.FindChild("Btn_All/Button_set").gameObject;
        mGainbtn = (GameObject)mWar_MenuObj.FindChild("Btn_All/Button_get").gameObject;
        mEndWarbtn = (GameObject)mWar_MenuObj.FindChild("Btn_All/Button_end").gameObject;
        // Handlers are bound by path under the actor. Renaming a child in the prefab breaks both
        // the FindChild calls and these path strings.
        mUIActor.OnUIClick("War_menu/But_title/Btn_back", new OnUIButtonEvent(GWarMenuUI.BackBtnClick));
        mUIActor.OnUIClick("War_menu/Btn_All/Button_set", new OnUIButtonEvent(GWarMenuUI.ControlBtnClick));
        mUIActor.OnUIClick("War_menu/Btn_All/Button_get", new OnUIButtonEvent(GWarMenuUI.GainBtnClick));
        mUIActor.OnUIClick("War_menu/Btn_All/Button_end", new OnUIButtonEvent(GWarMenuUI.EndBtnClick));
        mControlObj = (GameObject)mUI.FindChild("War_menu_set").gameObject;

        mControlObj.AddComponent<BoxCollider>();
        mControlObj.GetComponent<BoxCollider>().center = Vector3.zero;
        mControlObj.GetComponent<BoxCollider>().size = new Vector3(645, 965, 0);

        mControlTitleObj = (GameObject)mControlObj.FindChild("But_title").gameObject;
        mControlTitleObj.transform.localPosition = new Vector3(-1000f, 0f, -110);
        mControlMoveObj = (GameObject)mControlObj.FindChild("Menu_All").gameObject;
        mControlMoveObj.transform.localPosition = new Vector3(1000f, 0f, -110);

        ((UILabel)mControlMoveObj.FindChild("word_attribute").GetComponent<UILabel>())
                .font = (UIFont)GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        ((UILabel)mControlMoveObj.FindChild("word_BGM").GetComponent<UILabel>())
            .font = (UIFont)GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        ((UILabel)mControlMoveObj.FindChild("word_sound").GetComponent<UILabel>())
            .font = (UIFont)GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        ((UILabel)mControlMoveObj.FindChild("word_sure").GetComponent<UILabel>())
            .font = (UIFont)GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        // Index i from 0 to 3 maps to suffixes _01a to _04a. For i = 2 it binds Button_on_03a and
        // Butto_off_03a and passes (byte)2, the value GetControlOn and GetControlOff switch on.
        for (int i = 0; i < 4; i++)
        {
            mOnButton[i] = (GameObject)mControlObj.FindChild("Menu_All/Button_on_0" + (i + 1) + "a").gameObject;
            mOffButton[i] = (GameObject)mControlObj.FindChild("Menu_All/Butto_off_0" + (i + 1) + "a").gameObject;

            mUIActor.OnUIClick("War_menu_set/Menu_All/Button_on_0" + (i + 1) + "a", new OnUIButtonEvent(GWarMenuUI.GetControlOn), (byte)i);
            mUIActor.OnUIClick("War_menu_set/Menu_All/Butto_off_0" + (i + 1) + "a", new OnUIButtonEvent(GWarMenuUI.GetControlOff), (byte)i);
        }
        // Record 1 of the system save holds the settings; GetControlOn stores 1 and GetControlOff
        // stores 2.
        rSystemSaveType aSystemSave = GLoadFileMgr.pSystemSaveFile.GetRecordByID(1);
        // The button for the state already in effect is disabled, leaving only the opposite one
        // pressable. Any value other than 1, including 0, is treated as off here.
        if (aSystemSave.mSetting.mIsPlayBGSound == 1)
        {
            mOnButton[0].GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            mOffButton[0].GetComponent<UIButton>().isEnabled = false;
        }

        if (aSystemSave.mSetting.mIsPlayGameSound == 1)
        {
            mOnButton[1].GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            mOffButton[1].GetComponent<UIButton>().isEnabled = false;
        }

        if (aSystemSave.mSetting.mIsShowProperty == 1)
        {
            mOnButton[2].GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            mOffButton[2].GetComponent<UIButton>().isEnabled = false;
        }

        if (aSystemSave.mSetting.mIsConfirmSkill == 1)
        {
            mOnButton[3].GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            mOffButton[3].GetComponent<UIButton>().isEnabled = false;
        }
        // The back buttons on both the settings and gains panels go through BackTopClick,
        // returning to the war panel.
        mUIActor.OnUIClick("War_menu_set/But_title/Btn_back", new OnUIButtonEvent(GWarMenuUI.BackTopClick));
        mGainObj = (GameObject)mUI.FindChild("War_menu_GET").gameObject;

        mGainObj.AddComponent<BoxCollider>();
        mGainObj.GetComponent<BoxCollider>().center = Vector3.zero;
        mGainObj.GetComponent<BoxCollider>().size = new Vector3(645, 965, 0);

        mGainTitleObj = (GameObject)mGainObj.FindChild("But_title").gameObject;
        mGainTitleObj.transform.localPosition = new Vector3(-1000f, 0f, -110);
        mGetMoveObject = (GameObject)mGainObj.FindChild("Get_All").gameObject;
        mGetMoveObject.transform.localPosition = new Vector3(1000f, 0f, -110);

        mUIActor.OnUIClick("War_menu_GET/But_title/Btn_back", new OnUIButtonEvent(GWarMenuUI.BackTopClick));
        // DebugSKill is attached only in internal builds; the back, exit and BackTopStage paths
        // toggle its enabled flag under the same check.
        if ( DefineProgram.mbInternal_Use)
            mUI.AddComponent<DebugSKill>();
        // Nothing is awaited; the single yield break only lets Init run as a coroutine.
        yield break;
    }

    /// <summary>
    /// Sound 3 plays only for a non-null argument, so a call with null hides the menu silently.
    /// Stage 99 hides the whole menu object after the slide-out.
    /// </summary>
    public static void BackBtnClick(System.Object iObject)
    {
        if (iObject != null)
        {
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(3, false, null));
        }
        if (DefineProgram.mbInternal_Use)
        {
            // The menu object is looked up again rather than reusing mUI, and the debug component
            // is switched off before hiding.
            mUI = GGUIController.FindMenu("WarMenuUI").m_GameObject;
            if (mUI.GetComponent<DebugSKill>().enabled == true)
                mUI.GetComponent<DebugSKill>().enabled = false;
        }
        GGameEngine.Mono.StartCoroutine(UIMove(99));
    }
    /// <summary>
    /// Plays sound 1 for a non-null argument, then makes a timed move to the settings panel.
    /// </summary>
    public static void ControlBtnClick(System.Object iObject)
    {
        if (iObject != null)
        {
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        }
        GGameEngine.Mono.StartCoroutine(UIMove(2));
    }
    /// <summary>
    /// Plays sound 1 for a non-null argument, then makes a timed move to the gains panel.
    /// </summary>
    public static void GainBtnClick(System.Object iObject)
    {
        if (iObject != null)
        {
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        }
        GGameEngine.Mono.StartCoroutine(UIMove(3));
    }
    /// <summary>
    /// Does not leave the battle itself. It opens a confirm box with text 7, and only the confirm
    /// handler, ExitClick, reports the result and hides the menu.
    /// </summary>
    public static void EndBtnClick(System.Object iObject)
    {
        if (iObject != null)
        {
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        }
        GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(7), new OnUIButtonEvent(ExitClick), null, 1.0f, -225.0f));      
    }
    /// <summary>
    /// Sends game result 1 for the current fight scene, then hides the menu the same way the back
    /// button does.
    /// </summary>
    public static void ExitClick(System.Object iObject)
    {
        GGameEngine.GameMgr.pSocketMgr.Send_32_2_GameResult(1, GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
        if (DefineProgram.mbInternal_Use)
        {
            mUI = GGUIController.FindMenu("WarMenuUI").m_GameObject;
            if (mUI.GetComponent<DebugSKill>().enabled == true)
                mUI.GetComponent<DebugSKill>().enabled = false;
        }
        GGameEngine.Mono.StartCoroutine(UIMove(99));
    }

    /// <summary>
    /// A request is ignored when it asks for the stage already shown, or while a slide runs. mStage
    /// changes only after the wait because UIMoveOut reads it to pick the panel to remove and
    /// UIMoveIn reads it to pick the one to show. For example, going from 1 to 2 sends the war
    /// title and buttons away over 0.2 s, waits 0.5 s, then shows the settings panel and slides it
    /// in.
    /// </summary>
    public static IEnumerator UIMove(byte iNewStage)
    {// iNewStage      1 = WarMenu   2 = ControlMenu   3 = GetMenu 
        if(mStage != iNewStage && mIsMoveOver)
        {
            mIsMoveOver = false;
            UIMoveOut();
            yield return new WaitForSeconds(0.5f);
            mStage = iNewStage;
            UIMoveIn();
            mIsMoveOver = true;
        }
    }

    /// <summary>
    /// Unlike UIMove, this shows WarMenuUI through the controller and jumps straight to stage 1
    /// with no slide-out or wait. It also turns the internal debug component back on.
    /// </summary>
    public static void BackTopStage() //第一層stage不需要延遲
    {
        if (mStage != 1 && mIsMoveOver)
        {
            GGUIController.ShowMenu("WarMenuUI");
            mIsMoveOver = false;
            mStage = 1;
            UIMoveIn();
            if (DefineProgram.mbInternal_Use)
            {
                mUI = GGUIController.FindMenu("WarMenuUI").m_GameObject;
                if (mUI.GetComponent<DebugSKill>().enabled == false)
                    mUI.GetComponent<DebugSKill>().enabled = true;
            }
            mIsMoveOver = true;
        }   
    }

    /// <summary>
    /// Plays sound 3 for a non-null argument, then makes a timed move back to stage 1.
    /// </summary>
    public static void BackTopClick(System.Object iObject)
    {
        if (iObject != null)
        {
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(3, false, null));
        }
        GGameEngine.Mono.StartCoroutine(UIMove(1));
    }

    /// <summary>
    /// Sends the current stage's title to x -1000 and its body to x +1000 over 0.2 s. Stage 0 and
    /// stage 99 fall to the default case and move nothing.
    /// </summary>
    public static void UIMoveOut()
    {
        switch (mStage)
        {
            case 1:
                TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(-1000f, 0f, -110));
                TweenPosition.Begin(mWarMoveObject, 0.2f, new Vector3(1000f, 0f, -110));
                break;
            case 2:
                TweenPosition.Begin(mControlTitleObj, 0.2f, new Vector3(-1000f, 0f, -110));
                TweenPosition.Begin(mControlMoveObj, 0.2f, new Vector3(1000f, 0f, -110));
                break;
            case 3:
                TweenPosition.Begin(mGainTitleObj, 0.2f, new Vector3(-1000f, 0f, -110));
                TweenPosition.Begin(mGetMoveObject, 0.2f, new Vector3(1000f, 0f, -110));
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Activates the panel for mStage and deactivates the war panel or the sub-panels, then tweens
    /// the panel's title and body to x 0 over 0.2 s.
    /// </summary>
    public static void UIMoveIn()
    {

        switch (mStage)
        {
            case 1:
                mWar_MenuObj.SetActive(true);
                mUI.FindChild("Share_bk_03a").gameObject.SetActive(true);
                // This runs on every entry to stage 1, so the battle names and the round text are
                // refreshed each time.
                CreateWarMenu();
                // Stage 1 turns both sub-panels off, so returning from stage 2 or 3 hides
                // whichever one was showing.
                mControlObj.SetActive(false);
                mGainObj.SetActive(false);
                mWarMoveObject.SetActive(true);
                TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(0f, 0f, -110));
                TweenPosition.Begin(mWarMoveObject, 0.2f, new Vector3(0f, 0f, -110));
                break;
            case 2:
                mWar_MenuObj.SetActive(false);
                mControlObj.SetActive(true);
                mControlMoveObj.SetActive(true);
                CreateControlMenu();
                TweenPosition.Begin(mControlTitleObj, 0.2f, new Vector3(0f, 0f, -110));
                TweenPosition.Begin(mControlMoveObj, 0.2f, new Vector3(0f, 0f, -110));
                
                break;
            case 3:
                mWar_MenuObj.SetActive(false);
                mGainObj.SetActive(true);
                mGetMoveObject.SetActive(true);
                CreateGainMenu();
                TweenPosition.Begin(mGainTitleObj, 0.2f, new Vector3(0f, 0f, -110));
                TweenPosition.Begin(mGetMoveObject, 0.2f, new Vector3(0f, 0f, -110));
                break;
            // Only the root object is deactivated; the panels stay wherever UIMoveOut left them,
            // off screen.
            case 99:
                // HideAll
                if (mUI != null)
                    mUI.SetActive( false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 開啟UI後所有UI物件才有產生
    /// </summary>
    private static void CreateWarMenu()
    {
        //取得大字
        mBigWord_War = mWar_MenuObj.FindChild("word_war1").GetComponent<UILabel>();
        //取得小字
        mSmallWord_War = mWar_MenuObj.FindChild("word_war2").GetComponent<UILabel>();
        //取得回合數
        mWord_Battle = mWar_MenuObj.FindChild("word_battle").GetComponent<UILabel>();
        //設定戰役名稱(大)
        mBigWord_War.text = GFightStageUI.GetWarMainName(GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
        //設定戰役名稱(小)
        mSmallWord_War.text = GFightStageUI.GetWarBattleName(GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
        // The round is shown counting from 1: an mRound of 0 with RoundNums 5 reads "1/5".
        mWord_Battle.text = (Puzzle.Self.mStage.mRound + 1) + "/" + GGameEngine.GameMgr.mBaseType.MRS.RoundNums;
    }

    /// <summary>
    /// 設定
    /// </summary>
    private static void CreateControlMenu()
    {
    }
    /// <summary>
    /// The click argument is the byte index bound in Init and is unboxed directly, so it must be a
    /// boxed byte. Each case returns early when its setting is already 1, which skips the save.
    /// Otherwise it stores 1 and swaps which button is enabled. The music case also starts
    /// playback.
    /// </summary>
    private static void GetControlOn(System.Object iObject)
    {
        byte aByte = (byte)iObject;
        switch (aByte)
        {
            case 0://音樂
                rSystemSaveType aSystemSave0 = GLoadFileMgr.pSystemSaveFile.GetRecordByID(1);
                if (aSystemSave0.mSetting.mIsPlayBGSound == 1)
                    return;
                aSystemSave0.mSetting.mIsPlayBGSound = 1;
                mOnButton[0].GetComponent<UIButton>().isEnabled = false;
                mOffButton[0].GetComponent<UIButton>().isEnabled = true;
                GGameEngine.GameMgr.pMusicMgr.Play();
                break;
            case 1://音效
                rSystemSaveType aSystemSave1 = GLoadFileMgr.pSystemSaveFile.GetRecordByID(1);
                if (aSystemSave1.mSetting.mIsPlayGameSound == 1)
                    return;
                aSystemSave1.mSetting.mIsPlayGameSound = 1;
                mOnButton[1].GetComponent<UIButton>().isEnabled = false;
                mOffButton[1].GetComponent<UIButton>().isEnabled = true;
                break;
            case 2://打開屬性
                rSystemSaveType aSystemSave2 = GLoadFileMgr.pSystemSaveFile.GetRecordByID(1);
                if (aSystemSave2.mSetting.mIsShowProperty == 1)
                    return;
                aSystemSave2.mSetting.mIsShowProperty = 1;
                mOnButton[2].GetComponent<UIButton>().isEnabled = false;
                mOffButton[2].GetComponent<UIButton>().isEnabled = true;
                break;
            case 3://打開法術確認
                rSystemSaveType aSystemSave3 = GLoadFileMgr.pSystemSaveFile.GetRecordByID(1);
                if (aSystemSave3.mSetting.mIsConfirmSkill == 1)
                    return;
                aSystemSave3.mSetting.mIsConfirmSkill = 1;
                mOnButton[3].GetComponent<UIButton>().isEnabled = false;
                mOffButton[3].GetComponent<UIButton>().isEnabled = true;
                break;
            default:
                break;
        }
        // This line is reached only after a real change, since an unchanged case returns first. An
        // index outside 0 to 3 falls to the default case and still re-stores record 1 under its
        // own ID.
        GLoadFileMgr.pSystemSaveFile.AddData(GLoadFileMgr.pSystemSaveFile.GetRecordByID(1).ID, GLoadFileMgr.pSystemSaveFile.GetRecordByID(1));

    }
    /// <summary>
    /// Mirrors GetControlOn with 2 as the stored value: music is paused, and cases 1 to 3 change
    /// only the saved flag and the buttons. The save happens only when a value actually changed.
    /// </summary>
    private static void GetControlOff(System.Object iObject)
    {
        byte aByte = (byte)iObject;
        switch (aByte)
        {
            case 0://音樂
                rSystemSaveType aSystemSave0 = GLoadFileMgr.pSystemSaveFile.GetRecordByID(1);
                if (aSystemSave0.mSetting.mIsPlayBGSound == 2)
                    return;
                aSystemSave0.mSetting.mIsPlayBGSound = 2;
                mOnButton[0].GetComponent<UIButton>().isEnabled = true;
                mOffButton[0].GetComponent<UIButton>().isEnabled = false;
            GGameEngine.GameMgr.pMusicMgr.Pause();
                break;
            case 1://音效
                rSystemSaveType aSystemSave1 = GLoadFileMgr.pSystemSaveFile.GetRecordByID(1);
                if (aSystemSave1.mSetting.mIsPlayGameSound == 2)
                    return;
                aSystemSave1.mSetting.mIsPlayGameSound = 2;
                mOnButton[1].GetComponent<UIButton>().isEnabled = true;
                mOffButton[1].GetComponent<UIButton>().isEnabled = false;
                break;
            case 2://打開屬性
                rSystemSaveType aSystemSave2 = GLoadFileMgr.pSystemSaveFile.GetRecordByID(1);
                if (aSystemSave2.mSetting.mIsShowProperty == 2)
                    return;
                aSystemSave2.mSetting.mIsShowProperty = 2;
                mOnButton[2].GetComponent<UIButton>().isEnabled = true;
                mOffButton[2].GetComponent<UIButton>().isEnabled = false;
                break;
            case 3://打開法術確認
                rSystemSaveType aSystemSave3 = GLoadFileMgr.pSystemSaveFile.GetRecordByID(1);
                if (aSystemSave3.mSetting.mIsConfirmSkill == 2)
                    return;
                aSystemSave3.mSetting.mIsConfirmSkill = 2;
                mOnButton[3].GetComponent<UIButton>().isEnabled = true;
                mOffButton[3].GetComponent<UIButton>().isEnabled = false;
                break;
            default:
                break;
        }
        GLoadFileMgr.pSystemSaveFile.AddData(GLoadFileMgr.pSystemSaveFile.GetRecordByID(1).ID, GLoadFileMgr.pSystemSaveFile.GetRecordByID(1));
    }

    /// <summary>
    /// Copies the puzzle's current exp, plus the text already on its coin and hero labels, so the
    /// gains panel shows the battle screen's figures at the moment it opens.
    /// </summary>
    private static void CreateGainMenu()
    {
        mGetExp = mGainObj.FindChild("Get_All/word_GetExpNum").GetComponent<UILabel>();
        mGetMoney = mGainObj.FindChild("Get_All/word_GetCoinNum").GetComponent<UILabel>();
        mGetHero = mGainObj.FindChild("Get_All/word_GetHeroNum").GetComponent<UILabel>();

        mGetExp.text = Puzzle.Self.mExp.ToString();
        mGetMoney.text = Puzzle.Self.mCoinText.text;
        mGetHero.text = Puzzle.Self.mCoinHero.text;
    }
    /// <summary>
    /// Destroys the actor's object first, then each cached object, and nulls every reference, so a
    /// later Init starts from fresh lookups.
    /// </summary>
    public static void Free() //有任何變動記得這個要同步
    {
        GameObject.Destroy(mUIActor.m_GameObject);
        mUIActor = null;

        GameObject.Destroy(mUI);
        mUI = null;

        GameObject.Destroy(mWar_MenuObj);
        mWar_MenuObj = null;

        GameObject.Destroy(mTitleObj);
        mTitleObj = null;
        GameObject.Destroy(mControlbtn);
        mControlbtn = null;
        GameObject.Destroy(mGainbtn);
        mGainbtn = null;
        GameObject.Destroy(mEndWarbtn);
        mEndWarbtn = null;
        GameObject.Destroy(mWarMoveObject);
        mWarMoveObject = null;

        //SmallWar
        GameObject.Destroy(mSmallWord_War);
        mSmallWord_War = null;
        //BigWar
        GameObject.Destroy(mBigWord_War);
        mBigWord_War = null;
        //Word_Battle
        GameObject.Destroy(mWord_Battle);
        mWord_Battle = null;

        //Control
        GameObject.Destroy(mControlObj);
        mControlObj = null;
        //Control--OnButton
        for (int i = 0; i < mOnButton.Length; i++)
        {
            // Covers all four on buttons and all four off buttons filled in Init.
            GameObject.Destroy(mOnButton[i]);
            mOnButton[i] = null;
        }
        //Control--OffButton
        for (int i = 0; i < mOffButton.Length; i++)
        {
            GameObject.Destroy(mOffButton[i]);
            mOffButton[i] = null;
        }
        GameObject.Destroy(mControlTitleObj);
        mControlTitleObj = null;
        GameObject.Destroy(mControlMoveObj);
        mControlMoveObj = null;

        //Get
        GameObject.Destroy(mGainObj);
        mGainObj = null;
        GameObject.Destroy(mGainTitleObj);
        mGainTitleObj = null;
        GameObject.Destroy(mGetExp);
        mGetExp = null;
        GameObject.Destroy(mGetMoney);
        mGetMoney = null;
        GameObject.Destroy(mGetHero);
        mGetHero = null;
        GameObject.Destroy(mGetMoveObject);
        mGetMoveObject = null;

    }

}
