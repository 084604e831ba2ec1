/*
 * Drives the login front end as a small stage machine held in static fields: stage 0 picks or
 * auto-runs a login kind, 1 shows the server buttons, 2 a message panel, 3 the name entry, 4 the
 * pet choice and 5 the pet confirmation. Finish_OpenMenu starts the Init coroutine. Init caches
 * the panels, builds one button per mGSIP entry, wires the click handlers, ensures the saved
 * account and login-kind records exist, then calls SetUIForStage. Click handlers change mStage and
 * call SetUIForStage, which hides every panel and shows the one for the current stage. RandomGsIP
 * and GsBtnClick both connect to servers and share a rotating 1-based index into a fetched address
 * list. Free tears it all down and resets the state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GLoginUI
{    
    /// <summary>
    /// Current step of the login flow. Values 0 to 4 map to cases in SetUIForStage. Only
    /// SelectPetClick sets 5, and in stage 5 ConfirmBtnClick sends the create-role request instead
    /// of advancing.
    /// </summary>
    private static byte mStage = 0;        
    /// <summary>
    /// Set only at the end of Init and cleared by Free. Update does nothing while it is false, so
    /// the lighting effects never run against half-built panels.
    /// </summary>
    private static bool mIsInitOver = false;

    /// <summary>
    /// Child panel names under the LoginUI menu, looked up by index: 0 login buttons, 1 message, 2
    /// name entry, 3 pet choice, 4 pet confirmation, 5 server selection.
    /// </summary>
    private static string[] mObjName = new string[] {
        "Login",
        "Hitmessage",
        "KeyName",
        "SelectPet",
        "Sure",
        "SelectGS",
    };

    private static GameObject mSelectGSObj = null;
    /// <summary>
    /// Button labels, one per entry; button n shows entry n - 1. For buttons above 2, that same
    /// entry is passed to Connect, while buttons 1 and 2 connect through fetched lists instead.
    /// </summary>
    private static string[] mGSIP = new string[] 
    { 
        "192.168.38.14",
        "檢測",
        "192.168.36.171",
        "192.168.41.116",
        "192.168.33.188",
        "192.168.33.6",
        "192.168.33.93",
        "192.168.36.202",
        "203.0.113.1",
        "203.0.113.2",
        "203.0.113.3",
        "192.168.36.147"
    };

    /// <summary>
    /// Server buttons created by Init, parallel to mGSIP and released in Free.
    /// </summary>
    private static GameObject[] mGSBtn;


    private static GameObject mLoginKindObj = null;
    /// <summary>
    /// Login kind stored by LoginBtnClick and read by SendLogin; reset to 0 whenever stage 0 is
    /// shown.
    /// </summary>
    private static byte mLoginKind = 0;
    /// <summary>
    /// Fast, Facebook and third login buttons, in that order; stage 0 shows only the first two when
    /// no login kind has been saved.
    /// </summary>
    private static GameObject[] mLoginBtn;    

    private static GameObject mMessageObj = null;
    private static UILabel mMessageLabel = null;

    private static GameObject mKeyInIDObj = null;
    private static UIInput mKeyInIDInput = null;
    private static GameObject mKeyInPanel = null;

    /// <summary>
    /// Pet record IDs for the three starter choices, indexed by the selected kind minus one in
    /// SelectPetClick.
    /// </summary>
    private static ushort[] NewPlayerItemID = new ushort[] { 1, 2, 3 }; // For LoadFile Data
    private static GameObject mSelectPetObj = null;
    private static byte mSelectKind = 0;

    /* SelectPet Over Part*/
    private static TCreateRole mCreateRole;
    private static GameObject mSelectOverObj = null;    
    private static UILabel mOverMsgLabel = null;

    /* SelectPet Light*/
    private static GameObject mRedEffect;
    private static GameObject mGreenEffect;
    private static GameObject mBlueEffect;
    /// <summary>
    /// Background dimmer on the pet panel; the three colored lights fade in only after its alpha
    /// reaches 0.
    /// </summary>
    private static GameObject mBGEffect;
    /// <summary>
    /// Guards the one-shot background fade in Update. Init sets it false and only Update sets it
    /// true, so the fade runs once per Init.
    /// </summary>
    private static bool mIsBGEffect = true;


    private static TActor mUIActor = null;
    private static GameObject mUI = null;

    /* IP Part*/
    private static ushort mNowIPIdx = 0;
    /// <summary>
    /// mNowIPIdx above is a 1-based position in mGroupsIPList, with 0 meaning no list has been
    /// fetched yet. This field records which group button (1 or 2) produced the list, or 0 if none,
    /// so that a repeat click rotates instead of refetching.
    /// </summary>
    private static byte mNowGroup= 0;    
    /// <summary>
    /// Address list fetched from the server-list file, shared by RandomGsIP and GsBtnClick.
    /// </summary>
    private static List<string> mGroupsIPList;


    /// <summary>
    /// Entry point once the menu is open: clears the first-game flag, turns off multi-touch and
    /// runs Init as a coroutine on the engine's MonoBehaviour, so setup spreads over several
    /// frames.
    /// </summary>
    public static void Finish_OpenMenu(TActor iUIActor)
    {
        GGameEngine.GameMgr.mbFirstGame = false;
        Input.multiTouchEnabled = false;
        GGameEngine.Mono.StartCoroutine(Init(iUIActor));
    }

    /// <summary>
    /// Coroutine that prepares every panel. It yields once per server button, so other code must
    /// not rely on the cached fields until mIsInitOver becomes true. Its yield break paths end it
    /// early with mIsInitOver still false, which leaves Update inert.
    /// </summary>
    public static IEnumerator Init(TActor iUIActor)
    {
        mStage = 0;
        
        mUI = GGUIController.FindMenu("LoginUI").m_GameObject;

        // Debug helpers are added disabled. SetUIForStage later enables or disables DebugBackToGS
        // per stage, and enables DebugBackUpSave only on an automatic fast login.
        if (DefineProgram.mbInternal_Use)
        {
            mUI.AddComponent<DebugBackToGS>();
            mUI.GetComponent<DebugBackToGS>().enabled = false;

            mUI.AddComponent<DebugBackUpSave>();
            mUI.GetComponent<DebugBackUpSave>().enabled = false;
        }

        mUIActor = iUIActor;

        GameObject aTitleObj = iUIActor.FindChild("Hitmessage/Sprite (FTP_logo_01a)").gameObject;

        if (aTitleObj == null)
        {
            yield break;
        }

        // For language ID 2, the four panel logos are swapped to another sprite and rescaled; the
        // login panel's logo is also moved to y 213.
        if (DefineProgram.mLanguageID == 2)
        {
            UISprite aSprite = aTitleObj.GetComponent<UISprite>();
            if (aSprite == null)
            {
                yield break;
            }
            aSprite.spriteName = "FTP_HKlogo_01a";
            aTitleObj.transform.localScale = new Vector3(479, 427, 0);        
        }

        aTitleObj = iUIActor.FindChild("KeyName/Sprite (FTP_logo_01a)").gameObject;

        if (aTitleObj == null)
        {
            yield break;
        }

        if (DefineProgram.mLanguageID == 2)
        {
            UISprite aSprite = aTitleObj.GetComponent<UISprite>();
            if (aSprite == null)
            {
                yield break;
            }
            aSprite.spriteName = "FTP_HKlogo_01a";
            aTitleObj.transform.localScale = new Vector3(479, 427, 0);
        }

        aTitleObj = iUIActor.FindChild("Login/Sprite (FTP_logo_01a)").gameObject;

        if (aTitleObj == null)
        {
            yield break;
        }

        if (DefineProgram.mLanguageID == 2)
        {
            UISprite aSprite = aTitleObj.GetComponent<UISprite>();
            if (aSprite == null)
            {
                yield break;
            }
            aSprite.spriteName = "FTP_HKlogo_01a";
            aTitleObj.transform.localPosition = new Vector3(aTitleObj.transform.localPosition.x, 213, 0);
            aTitleObj.transform.localScale = new Vector3(479, 427, 0);     
        }

        aTitleObj = iUIActor.FindChild("SelectGS/Sprite (FTP_logo_01a)").gameObject;

        if (aTitleObj == null)
        {
            yield break;
        }

        if (DefineProgram.mLanguageID == 2)
        {
            UISprite aSprite = aTitleObj.GetComponent<UISprite>();
            if (aSprite == null)
            {
                yield break;
            }
            aSprite.spriteName = "FTP_HKlogo_01a";
            aTitleObj.transform.localScale = new Vector3(479, 427, 0);
        }

        mSelectGSObj = mUI.FindChild(mObjName[5]).gameObject;

        // Buttons are named GSBtn1, GSBtn2 and so on, so the OnUIClick path built below finds
        // them. The click argument is the same 1-based number, which GsBtnClick turns back into an
        // mGSIP index.
        mGSBtn = new GameObject[mGSIP.Length];
        for (int i = 0; i < mGSIP.Length; ++i)
        {
            mGSBtn[i] = MonoSingleton<RMS>.Inst.ResLoad("Button_GS");
            mGSBtn[i].name = "GSBtn" + (i + 1);
            mUI.FindChild(mObjName[5]).AddChild(mGSBtn[i]);
            mGSBtn[i].SetActive(true);

            mGSBtn[i].FindChild("title").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            mGSBtn[i].FindChild("title").GetComponent<UILabel>().text = mGSIP[i];
            mGSBtn[i].FindChild("title").GetComponent<UILabel>().color = Color.black;
            mGSBtn[i].FindChild("title").GetComponent<UILabel>().LocalPostion(new Vector3(0, -15, -10));        
            mUIActor.OnUIClick(mObjName[5] +"/GSBtn" + (i + 1), GsBtnClick, (byte)(i + 1));
            // Spreads button creation over frames, one per button.
            yield return new WaitForEndOfFrame();
        }

        mUI.FindChild("Hitmessage/Button_Back/word_Back").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        // With Back hidden, the message panel can only be left through Sure, which advances the
        // stage.
        mUI.FindChild("Hitmessage/Button_Back").gameObject.SetActive(false);
        mUI.FindChild("Hitmessage/Button_Sure/word_Sure").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mUI.FindChild("Hitmessage/Button_Sure").gameObject.transform.localPosition = new Vector3(0, -235, 0); ;

        mUI.FindChild("Hitmessage/word_message_01").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mUI.FindChild("Hitmessage/word_bighit").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mUI.FindChild("Hitmessage/word_bighitword").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        mUI.FindChild("KeyName/KeyInPanel/Button_Back/word_Back").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mUI.FindChild("KeyName/KeyInPanel/Button_Sure/word_Sure").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        // Starter pet names come from the pet file; a missing record leaves that button's text as
        // it was.
        rPetType aData = null;        
        aData = GLoadFileMgr.pPetFile.GetRecordByID(NewPlayerItemID[0]);// Load PetFile ID
        if (aData != null)
            mUI.FindChild("SelectPet/Button_fire/word_fire").GetComponent<UILabel>().text = aData.NAME;
        aData = GLoadFileMgr.pPetFile.GetRecordByID(NewPlayerItemID[1]);
        if (aData != null)
            mUI.FindChild("SelectPet/Button_Ice/word_Ice").GetComponent<UILabel>().text = aData.NAME;
        aData = GLoadFileMgr.pPetFile.GetRecordByID(NewPlayerItemID[2]);
        if (aData != null)
            mUI.FindChild("SelectPet/Button_wood/word_wood").GetComponent<UILabel>().text = aData.NAME;
        mUI.FindChild("SelectPet/Button_fire/word_fire").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mUI.FindChild("SelectPet/Button_Ice/word_Ice").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mUI.FindChild("SelectPet/Button_wood/word_wood").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        mUI.FindChild("Sure/Button_Cancel/word_back").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mUI.FindChild("Sure/Button_Sure/word_Sure").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mUI.FindChild("Sure/word_message_01").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        mLoginKindObj = mUI.FindChild(mObjName[0]).gameObject;        

        // The order here fixes the meaning of indices in SetUIForStage's stage 0 case.
        mLoginBtn = new GameObject[3];
        mLoginBtn[0] = mLoginKindObj.FindChild("But_event_01/But_Fastlogin").gameObject;
        mLoginBtn[1] = mLoginKindObj.FindChild("But_event_01/But_FBlogin").gameObject;
        mLoginBtn[2] = mLoginKindObj.FindChild("But_event_01/But_TSlogin").gameObject;        

        mMessageObj = mUI.FindChild(mObjName[1]).gameObject;
        mMessageLabel = mMessageObj.FindChild("word_message_01").GetComponent<UILabel>();
        mMessageObj.LocalPostion(new Vector3(0, 0, 0));        

        mKeyInIDObj = mUI.FindChild(mObjName[2]).gameObject;
        mKeyInIDObj.LocalPostion(new Vector3(0, 0, 0));
        mKeyInIDObj.FindChild("KeyInPanel/Button_Back/word_Back").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mKeyInIDObj.FindChild("KeyInPanel/Button_Sure/word_Sure").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        
        mKeyInIDObj.FindChild("KeyInPanel/word_playername").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mKeyInIDObj.FindChild("KeyInPanel/IDInput/Label").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mKeyInIDObj.FindChild("KeyInPanel/IDInput/Label").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(224);
        mKeyInIDObj.FindChild("KeyInPanel/IDInput/Label").GetComponent<UILabel>().lineWidth = 300;
        // Input is capped at 8 characters, the same upper bound OKBtnClick checks on the converted
        // name.
        mKeyInIDInput = mKeyInIDObj.FindChild("KeyInPanel/IDInput").gameObject.GetComponent<UIInput>();
        mKeyInIDInput.text = string.Empty;
        mKeyInIDInput.maxChars = 8;
        mKeyInPanel = mKeyInIDObj.FindChild("KeyInPanel").gameObject;
        mKeyInPanel.SetActive(false);       

        mSelectPetObj = mUI.FindChild(mObjName[3]).gameObject;            
        mSelectPetObj.FindChild("Button_fire/word_02").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mSelectPetObj.FindChild("Button_Ice/word_2a").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mSelectPetObj.FindChild("Button_wood/word_2a").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();        

        mSelectOverObj = mUI.FindChild(mObjName[4]).gameObject;
        mSelectOverObj.LocalPostion(new Vector3(0, 0, -15));
        mOverMsgLabel = mSelectOverObj.FindChild("word_message_01").GetComponent<UILabel>();

        
        /*Button Send Fun*/
        mUIActor.OnUIClick(mObjName[0] +"/But_event_01/But_Fastlogin", LoginBtnClick, (byte)LOGINKIND.FASTLOGIN);
        // The login kind values passed here are what LoginBtnClick stores in mLoginKind and
        // compares with 1 and 2.
        mUIActor.OnUIClick(mObjName[0] +"/But_event_01/But_FBlogin", LoginBtnClick, (byte)LOGINKIND.FBLOGIN);
        mUIActor.OnUIClick(mObjName[0] +"/But_event_01/But_TSlogin", LoginBtnClick, (byte)LOGINKIND.TSLOGIN);
                
        // ConfirmBtnClick serves both this message panel and the pet confirmation panel below; it
        // branches on mStage, not on which panel was clicked.
        mUIActor.OnUIClick(mObjName[1] +"/Button_Sure", ConfirmBtnClick, (byte)CONFIRMKIND.YES);
        mUIActor.OnUIClick(mObjName[1] +"/Button_Back", ConfirmBtnClick, (byte)CONFIRMKIND.NO);
        
        mUIActor.OnUIClick(mObjName[2] +"/KeyInPanel/Button_Sure", OKBtnClick, null);
        mUIActor.OnUIClick(mObjName[2] + "/KeyInPanel/Button_Back", ClearIDBtnClick, null);

        mUIActor.OnUIClick(mObjName[3] +"/Button_fire", SelectPetClick, (byte)NEWPLAYERINITKIND.SALAMANDER);
        mUIActor.OnUIClick(mObjName[3] +"/Button_Ice", SelectPetClick, (byte)NEWPLAYERINITKIND.UNDINE);
        mUIActor.OnUIClick(mObjName[3] +"/Button_wood", SelectPetClick, (byte)NEWPLAYERINITKIND.SYLPH);
        
        mUIActor.OnUIClick(mObjName[4] +"/Button_Sure", ConfirmBtnClick, (byte)CONFIRMKIND.YES);
        mUIActor.OnUIClick(mObjName[4] +"/Button_Cancel", ConfirmBtnClick, (byte)CONFIRMKIND.NO);

        mRedEffect = mSelectPetObj.FindChild("But_title/Sprite (FTP_Bklight_01Red)").gameObject;
        mGreenEffect = mSelectPetObj.FindChild("But_title/Sprite (FTP_Bklight_01Green)").gameObject;
        mBlueEffect = mSelectPetObj.FindChild("But_title/Sprite (FTP_Bklight_01Blue)").gameObject;
        mBGEffect = mSelectPetObj.FindChild("BK_dark/SlicedSprite (Share_bk_03a)").gameObject;

        // Re-arms the one-shot background fade for this Init.
        mIsBGEffect = false;

        mGroupsIPList = new List<string>();

        // Shows the bundle version followed by the bundle code in parentheses.
        mUI.FindChild("Version").GetComponent<UILabel>().text = "v" + DefineProgram.mBundleVersion + "(" + DefineProgram.mBundleCode + ")";
        
        // Must run before SetUIForStage, because stage 0 reads login-kind record 1, which
        // GetAccountInfo creates if absent.
        GetAccountInfo();

        SetUIForStage();

        // From here on, Update drives the pet panel effects.
        mIsInitOver = true;
    }
    
    /// <summary>
    /// Picks a server without user choice. When the index is 0, it fetches the list for the current
    /// language ID and starts at a random 1-based position; later calls step to the next position
    /// and wrap. Example with 3 addresses: Random.Range(0, 3) gives 0 to 2, so the index starts at
    /// 1 to 3, and from 3 the next call wraps to 1. If GsBtnClick already set the index, the group
    /// list it fetched is rotated instead.
    /// </summary>
    public static void RandomGsIP()
    {
        if (mNowIPIdx == 0)
        {
            mGroupsIPList = GLoadFileMgr.pServerListFile.GetRandomGSIPByDBNo((byte)DefineProgram.mLanguageID);

            mNowIPIdx = (UInt16)(UnityEngine.Random.Range(0, mGroupsIPList.Count) + 1);
        }
        else
        {            
            if (mNowIPIdx + 1 <= mGroupsIPList.Count)
                mNowIPIdx++;
            else
                mNowIPIdx = 1;            
        }
        // connect
        GGameEngine.GameMgr.pSocketMgr.Connect(mGroupsIPList[mNowIPIdx - 1], 15800);
    }

    /// <summary>
    /// Sends the login request only while the socket is connected; for any other kind nothing is
    /// sent. The kind sent to the server is mLoginKind minus one.
    /// </summary>
    public static void SendLogin()
    {
        if (GGameEngine.GameMgr.pSocketMgr.Connected == true)
        {
            switch (mLoginKind)
            {
                case (byte)LOGINKIND.FASTLOGIN:
                    // Internal builds can log in once with a backed-up account ID. The flag is
                    // cleared so the next login uses the stored account again.
                    if (DefineProgram.mbInternal_Use && DebugBackUpSave.bReadBackUp == true)
                    {
                        GGameEngine.GameMgr.pSocketMgr.Send_1_71_Login(DebugBackUpSave.mAccountID, "0", 0, string.Empty);
                        DebugBackUpSave.bReadBackUp = false;
                    }
                    else
                    {                      
                        GGameEngine.GameMgr.pSocketMgr.Send_1_71_Login(GLoadFileMgr.pAccountSaveFile.GetRecordByID(1).Account,
                            GLoadFileMgr.pAccountSaveFile.GetRecordByID(1).Password, (byte)(mLoginKind - 1), GGameEngine.GameMgr.mFBToken);
                    }
                    break;

                // A Facebook login is sent only on Android with a non-empty token; on other
                // platforms, or with no token, no request goes out.
                case (byte)LOGINKIND.FBLOGIN:
                    String aToken = string.Empty;
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        aToken =  FacebookAndroid.getAccessToken();
                        if (aToken != null && aToken != string.Empty)
                        {
                            GGameEngine.GameMgr.pSocketMgr.Send_1_71_Login(GLoadFileMgr.pAccountSaveFile.GetRecordByID(1).Account,
                              GLoadFileMgr.pAccountSaveFile.GetRecordByID(1).Password, (byte)(mLoginKind - 1), aToken);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Drops the current connection, reinitializes the socket and returns to the server selection
    /// panel.
    /// </summary>
    public static void BackToGs()
    {
        GGameEngine.GameMgr.pSocketMgr.mSocket.Disconnect();
        GGameEngine.GameMgr.pSocketMgr.mSocket.Initialization();

        mStage = 1;
        SetUIForStage();
    }

    /// <summary>
    /// Handles a server button whose argument is its 1-based number. Buttons above 2 connect
    /// straight to mGSIP[n - 1]. Buttons 1 and 2 each fetch a list by group number 97 + n, that is
    /// 98 or 99, and start at a random position. Clicking the same button again moves to the next
    /// address and wraps to the first; switching buttons refetches.
    /// </summary>
    public static void GsBtnClick(object iObject)
    {
        byte aGSbtn = (byte)iObject;

        if (aGSbtn > 2)
        {
            GGameEngine.GameMgr.pSocketMgr.Connect(mGSIP[aGSbtn - 1], 15800);
        }
        else
        {        
            if (mNowGroup != aGSbtn)
            {
                mGroupsIPList = GLoadFileMgr.pServerListFile.GetRandomGSIPByDBNo((byte)(97 + aGSbtn));
                mNowIPIdx = (UInt16)(UnityEngine.Random.Range(0, mGroupsIPList.Count) + 1);
                mNowGroup = aGSbtn;
            }
            else
            {
                if (mNowIPIdx + 1 <= mGroupsIPList.Count)
                    mNowIPIdx++;
                else
                    mNowIPIdx = 1;
            }
            GGameEngine.GameMgr.pSocketMgr.Connect(mGroupsIPList[mNowIPIdx - 1], 15800);
        }

        // Only button 2 reports the chosen address, and only when Connected is already true right
        // after Connect returns.
        if (GGameEngine.GameMgr.pSocketMgr.Connected == true && aGSbtn == 2)
        {
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, "Now Link IP:" + mGroupsIPList[mNowIPIdx - 1]));
            UnityEngine.Debug.Log("Now Link IP:" + mGroupsIPList[mNowIPIdx - 1]);
        }

    }

    /// <summary>
    /// Stores the chosen kind and builds a fresh create-role record from the current input text
    /// with ManID 0. It then enters stage 5 and shows the confirmation panel directly, because
    /// SetUIForStage has no stage 5 case. The message joins string-table entries 123 and 124 around
    /// the pet name; with no pet record, the label keeps its previous text.
    /// </summary>
    public static void SelectPetClick(object iObject)
    {
        mSelectKind = (byte)iObject;

        mCreateRole = new TCreateRole();
        mCreateRole.Name = (WideChar16)mKeyInIDInput.text;
        mCreateRole.ManID = 0;
        mCreateRole.PlayerKind = mSelectKind;

        mStage = 5;
        mSelectOverObj.SetActive(true);
        rPetType aData = GLoadFileMgr.pPetFile.GetRecordByID(NewPlayerItemID[mSelectKind - 1]);
        if (aData != null)
            mOverMsgLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(123) + aData.NAME + GLoadFileMgr.pStringsFile.GetTextByID(124);        
    }

    public static void ClearIDBtnClick(object iObject)
    {
        mKeyInIDInput.text = string.Empty;        
    }

    /// <summary>
    /// Kind 1 advances one stage, except in stage 5, where it sends the create-role request and
    /// leaves the UI unchanged. Any other kind steps back one stage, except from stage 3, which
    /// jumps to stage 1 and skips the message panel. Example: NO in stage 4 goes to 3, and NO in
    /// stage 3 goes to 1.
    /// </summary>
    public static void ConfirmBtnClick(object iObject)
    {
        byte aBtnKind = (byte)iObject;

        if (aBtnKind == 1)
        {
            if (mStage != 5)
                mStage++;
            else
            {
                GGameEngine.GameMgr.pSocketMgr.Send_1_72_CreateRole(mCreateRole);
                return;
            }
        }
        else if (mStage == 3)
        {
            mStage = 1;
        }
        else
        {
            mStage--;
        }
        SetUIForStage();
    }

    /// <summary>
    /// Validates the typed name; empty input does nothing. A name made only of spaces, or one
    /// shorter than 2 or longer than 8 characters, shows a message box and stays in stage 3. A
    /// valid name moves to stage 4. Lengths are measured on the converted Name text, not on the raw
    /// input.
    /// </summary>
    public static void OKBtnClick(object iObject)
    {
        if (mKeyInIDInput.text != string.Empty)
        {
            mCreateRole.Name = (WideChar16)mKeyInIDInput.text;
            
            // Counts the spaces; if the count equals the length, the name is all spaces, e.g.
            // three spaces give 3 of 3.
            Byte aIsSpace = 0;
            String aSpaceChar = " ";
            for (int i = 0; i < mCreateRole.Name.Text.Length; ++i)
            {
                if (mCreateRole.Name.Text[i].ToString() == aSpaceChar)
                    aIsSpace++;
            }
            if (aIsSpace == mCreateRole.Name.Text.Length)
            {                
                GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(323)));
                return;
            }

            if (mCreateRole.Name.Text.Length < 2)
            {
                GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(240)));
                return;
            }

            if (mCreateRole.Name.Text.Length > 8)
            {
                GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(241)));
                return;
            }

            mStage = 4;
            SetUIForStage();
        }
    }

    /// <summary>
    /// Resets tutorial save record 1 to stage 1, but only when such a record already exists, by
    /// deleting it and adding the new one. Then it shows the message panel in stage 2.
    /// </summary>
    public static void WantCreateRole()
    {
        rPlayerTeachSaveType aRecord = new rPlayerTeachSaveType();
        aRecord.ID = 1;
        aRecord.Stage = 1;

        if (GLoadFileMgr.pPlayerTeachSaveFile.GetRecordByID(1) != null)
        {
            GLoadFileMgr.pPlayerTeachSaveFile.DelData("1");
            GLoadFileMgr.pPlayerTeachSaveFile.AddData(1, aRecord);
        }

        mStage = 2;
        SetUIForStage();
    }

    /// <summary>
    /// Records the login kind and prepares it. Then it either connects to a random server or, when
    /// manual server selection is on, advances from stage 0 to the server panel through
    /// ConfirmBtnClick. It is called by the buttons and also from SetUIForStage stage 0 for a saved
    /// kind, so it can re-enter SetUIForStage.
    /// </summary>
    public static void LoginBtnClick(object iObject)
    {
        mLoginKind = (byte)iObject;

        // Facebook kind: on Android, a missing, empty or invalid-session token restarts the
        // Facebook login and returns without connecting. On other platforms the token stays empty
        // and nothing is saved, but the flow still goes on to connect.
        if (mLoginKind == 2)
        {
            String aToken = string.Empty;
            if (Application.platform == RuntimePlatform.Android)
            {
                aToken = FacebookAndroid.getAccessToken();
                if (aToken == null)
                {
                    FacebookAndroid.logout();
                    FacebookAndroid.login();
                    return;
                }
                else if (aToken == string.Empty)
                {                    
                    FacebookAndroid.logout();
                    FacebookAndroid.login();
                    return;
                }
                else if (FacebookAndroid.isSessionValid() != true)
                {                     
                    Facebook.instance.accessToken = string.Empty;
                    FacebookAndroid.logout();
                    FacebookAndroid.login();
                    return;
                }
            }

            // A usable token is kept on the game manager, where SendLogin's fast-login path reads
            // it. The saved kind becomes Facebook, so the next stage 0 runs this kind
            // automatically.
            if (aToken != null && aToken != string.Empty)
            {
                GGameEngine.GameMgr.mFBToken = aToken;
                rLoginKindSaveType aLoginKindRecord = new rLoginKindSaveType();
                aLoginKindRecord.ID = 1;
                aLoginKindRecord.LoginKind = (byte)LOGINKIND.FBLOGIN;
                GLoadFileMgr.pLoginKindSaveFile.AddData(aLoginKindRecord.ID, aLoginKindRecord);
            }            
        }
        

        // Fast login: a saved kind of 0 is replaced with FASTLOGIN, so later visits to stage 0
        // skip the choice.
        if (mLoginKind == 1)
        {
            rLoginKindSaveType aLoginKindRecord = GLoadFileMgr.pLoginKindSaveFile.GetRecordByID(1);
            if (aLoginKindRecord.LoginKind == 0)
            {
                GLoadFileMgr.pLoginKindSaveFile.DelData("1");
                aLoginKindRecord.ID = 1;
                aLoginKindRecord.LoginKind = (byte)LOGINKIND.FASTLOGIN;
                GLoadFileMgr.pLoginKindSaveFile.AddData(aLoginKindRecord.ID, aLoginKindRecord);
            }
            
        }
        
        if(!DefineProgram.mbSelectIP)
            RandomGsIP();
        else
            ConfirmBtnClick((byte)CONFIRMKIND.YES);
    }

    /// <summary>
    /// Hides every panel first, then shows only the one for mStage. Stage 5 has no case here, so
    /// calling this in stage 5 leaves every panel hidden.
    /// </summary>
    public static void SetUIForStage()
    {
        mMessageObj.SetActive(false);
        mKeyInIDObj.SetActive(false);
        mKeyInPanel.SetActive(false);
        mSelectPetObj.SetActive(false);
        mSelectOverObj.SetActive(false);
        mSelectGSObj.SetActive(false);
        mLoginKindObj.SetActive(false);
        switch (mStage)
        {
            case 0:
                mLoginKind = 0;
                if (DefineProgram.mbInternal_Use)
                {
                    mUI.GetComponent<DebugBackToGS>().enabled = true;
                }

                // Stage 0 starts with all login buttons hidden, then decides from the saved login
                // kind.
                for (int i = 0; i < mLoginBtn.Length; ++i)
                {
                    mLoginBtn[i].SetActive(false);
                }
                
                rLoginKindSaveType aLoginKindRecord = GLoadFileMgr.pLoginKindSaveFile.GetRecordByID(1);
                switch (aLoginKindRecord.LoginKind)
                {
                    // No saved kind: shows the first two buttons, and the third stays hidden.
                    case (byte)LOGINKIND.NONE:
                        for (int i = 0; i < mLoginBtn.Length; ++i)
                        {
                            if (i < 2)
                                mLoginBtn[i].SetActive(true);
                        }
                        break;
                    // A saved kind starts the login at once, with no click.
                    case (byte)LOGINKIND.FASTLOGIN:
                        LoginBtnClick((byte)LOGINKIND.FASTLOGIN);
                        if (DefineProgram.mbInternal_Use)
                        {
                            mUI.GetComponent<DebugBackUpSave>().enabled = true;
                        }
                        break;
                    case (byte)LOGINKIND.FBLOGIN:
                        LoginBtnClick((byte)LOGINKIND.FBLOGIN);
                        break;
                }

                mLoginKindObj.SetActive(true);
                mLoginKindObj.GetComponent<UIPanel>().Refresh();

                break;

            case 1:
                if (DefineProgram.mbInternal_Use)
                {
                    mUI.GetComponent<DebugBackToGS>().enabled = false;
                }
                mSelectGSObj.SetActive(true);
                // Lays the buttons out in columns of six. Column i / 6 sets x = -150 + 300 per
                // column, and row i % 6 sets y = 100 - 105 per row. Example: i = 7 is column 1,
                // row 1, placed at (150, -5).
                for (int i = 0; i < mGSIP.Length; ++i)
                {                    
                    mGSBtn[i].transform.localPosition = new Vector3(
                        -150 + ((byte)(i / 6) * 300),
                        100 + ((i % 6) * -105),
                        0);
                    mGSBtn[i].transform.localScale = new Vector3(0.55f, 1, 1);
                }

                break;
            case 2:
                if (DefineProgram.mbInternal_Use)
                {
                    mUI.GetComponent<DebugBackToGS>().enabled = false;
                }

                for (int i = 0; i < mLoginBtn.Length; ++i)
                {
                    mLoginBtn[i].SetActive(false);
                }

                // Login buttons stay hidden while the message panel is up.
                mMessageObj.SetActive(true);

                mMessageObj.GetComponent<UIPanel>().Refresh();
                break;

            case 3:                
                mKeyInIDObj.SetActive(true);
                mKeyInPanel.SetActive(true);
                mKeyInIDObj.GetComponent<UIPanel>().Refresh();
                break;

            case 4:         
                mSelectPetObj.SetActive(true);
                mSelectPetObj.GetComponent<UIPanel>().Refresh();
                // Clears any previous pet choice whenever the pet panel is shown.
                mSelectKind = 0;
                break;
        }
    }

    /// <summary>
    /// Per-frame driver for the pet panel lighting. Its owner must call it every frame, and it does
    /// nothing until Init finishes.
    /// </summary>
    public static void Update()
    {
        if (mIsInitOver == false)
            return;

        // First frame of stage 4: starts a 1-second fade of the background to alpha 0 and snaps
        // the three lights to 0. The flag keeps this from repeating.
        if (mStage == 4 && mIsBGEffect == false)
        {
            mIsBGEffect = true;
            if (mBGEffect != null)
            {
                TweenAlpha.Begin(mBGEffect.gameObject, 1f, 0f);
                mBGEffect.GetComponent<TweenAlpha>().style = UITweener.Style.Once;
            }
            if (mRedEffect != null)
            {
                TweenAlpha.Begin(mRedEffect, 0f, 0f);
            }
            if (mGreenEffect != null)
            {
                TweenAlpha.Begin(mGreenEffect, 0f, 0f);
            }
            if (mBlueEffect != null)
            {
                    TweenAlpha.Begin(mBlueEffect, 0f, 0f);
            }
        }

        // Once the background is fully transparent, each stage 4 frame starts a 2.5-second fade of
        // the lights toward alpha 1.
        if (mStage == 4 && mBGEffect.GetComponent<UISprite>().alpha == 0)
        {
            if (mRedEffect != null)
            {
                TweenAlpha.Begin(mRedEffect.gameObject, 2.5f, 1f);
                mRedEffect.GetComponent<TweenAlpha>().style = UITweener.Style.Once;
            }
            if (mGreenEffect != null)
            {
                TweenAlpha.Begin(mGreenEffect.gameObject, 2.5f, 1f);
                mGreenEffect.GetComponent<TweenAlpha>().style = UITweener.Style.Once;
            }
            if (mBlueEffect != null)
            {
                TweenAlpha.Begin(mBlueEffect.gameObject, 2.5f, 1f);
                mBlueEffect.GetComponent<TweenAlpha>().style = UITweener.Style.Once;
            }
        }
    }
    
    /// <summary>
    /// Ensures that record 1 exists in both the login-kind and account save files. On a first run
    /// it sets mbFirstSave, and the login kind becomes NONE when no account exists yet, or
    /// FASTLOGIN when one does.
    /// </summary>
    public static void GetAccountInfo()
    {
        rAccountSaveType aData = GLoadFileMgr.pAccountSaveFile.GetRecordByID(1);
        if (GLoadFileMgr.pLoginKindSaveFile.GetRecordByID(1) == null)
        {
            GGameEngine.GameMgr.mbFirstSave = true;
            rLoginKindSaveType aLoginKindRecord = new rLoginKindSaveType();
            aLoginKindRecord.ID = 1;			
            if (aData == null)
            {		
                aLoginKindRecord.LoginKind = (byte)LOGINKIND.NONE;
            }
            else
            {
                aLoginKindRecord.LoginKind = (byte)LOGINKIND.FASTLOGIN;
            }
            GLoadFileMgr.pLoginKindSaveFile.AddData(aLoginKindRecord.ID, aLoginKindRecord);
        }

        // A new local account ID is the first 20 hex digits of a GUID followed by the milliseconds
        // from the Unix epoch to UTC plus 8 hours. The password is the 32 hex digits of another
        // GUID. Example: 20 digits plus a 13-digit count give a 33-character ID.
        if (aData == null)
        {
            UnityEngine.Debug.Log("Create New Account");
            DateTime aStartTime = new DateTime(1970, 1, 1);
            DateTime aNow = DateTime.UtcNow.AddHours(8);
            String aConnectTime = Convert.ToInt64(aNow.Subtract(aStartTime).TotalMilliseconds).ToString();
            String aAccountTimeTmp = Guid.NewGuid().ToString().Replace("-", string.Empty).Substring(0, 20);
            String aPassword = Guid.NewGuid().ToString().Replace("-", string.Empty);
            rAccountSaveType aRecord = new rAccountSaveType();
            aRecord.ID = 1;
            aRecord.Account = aAccountTimeTmp + aConnectTime;
            aRecord.Password = aPassword.ToString();
            GLoadFileMgr.pAccountSaveFile.AddData(aRecord.ID, aRecord);
            /* end */
        }

        UnityEngine.Debug.Log(GLoadFileMgr.pAccountSaveFile.GetRecordByID(1).Account);
    }

    /// <summary>
    /// Tears down the login UI. It resets the stage and server selection state, clears mIsInitOver
    /// so Update stops, and destroys the cached objects and components before nulling them. Init
    /// must have run first, since mUIActor and mGroupsIPList are used here without null checks.
    /// </summary>
    public static void Free()
    {
        mStage = 0;
        mIsInitOver = false;

        GameObject.Destroy(mSelectGSObj);
        mSelectGSObj = null;
        if (mGSBtn != null)
        {
            for (int i = 0; i < mGSBtn.Length; ++i)
            {
                GameObject.Destroy(mGSBtn[i]);
                mGSBtn[i] = null;
            }
            mGSBtn = null;
        }

        GameObject.Destroy(mLoginKindObj);
        mLoginKindObj = null;
        if (mLoginBtn != null)
        {
            for (int i = 0; i < mLoginBtn.Length; ++i)
            {
                GameObject.Destroy(mLoginBtn[i]);
                mLoginBtn[i] = null;
            }
            mLoginBtn = null;
        }
        mLoginKind = 0;

        mNowGroup = 0;
        mNowIPIdx = 0;

        GameObject.Destroy(mMessageObj);
        mMessageObj = null;
        GameObject.Destroy(mMessageLabel);
        mMessageLabel = null;

        GameObject.Destroy(mKeyInIDObj);
        mKeyInIDObj = null;
        GameObject.Destroy(mKeyInIDInput);
        mKeyInIDInput = null;

        GameObject.Destroy(mSelectPetObj);
        mSelectPetObj = null;
        mSelectKind = 0;
        
        GameObject.Destroy(mSelectOverObj);
        mSelectOverObj = null;        
        GameObject.Destroy(mOverMsgLabel);
        mOverMsgLabel = null;
        
        GameObject.Destroy(mUIActor.m_GameObject);
        mUIActor = null;
        GameObject.Destroy(mUI);
        mUI = null;               


        /* Bg Effect*/
        GameObject.Destroy(mRedEffect);
        mRedEffect = null;
        GameObject.Destroy(mGreenEffect);
        mGreenEffect = null;
        GameObject.Destroy(mBlueEffect);
        mBlueEffect = null;
        GameObject.Destroy(mBGEffect);
        mBGEffect = null;        

        mGroupsIPList.Clear();
        mGroupsIPList = null;        
    }
}
