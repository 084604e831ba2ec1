/*
 * Network front end for the game client. It owns one TSocket, builds outgoing protocol packets and
 * drives reconnect and resend timers from a per-frame Tick. Each Send_ method fills a fresh
 * TPacket field by field and passes it to SendMsg with a kind byte (one of the CLI_ constants) and
 * a sub-kind. SendMsg remembers the last tracked packet in mTempPacket, mTempKind and mTempSubKind
 * and arms the socket's mReConnectT countdown; Tick counts that down, retries the connection
 * itself twice, then asks the player. RetryConnect rebuilds the socket, reconnects to the stored
 * address and logs in again once GGameEngine.GameMgr.mXor becomes nonzero. Init must run before
 * Connect or Tick, because both use mSocket without creating it.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;

public class TSocketMgr : BaseObject
{
	/// <summary>
	/// Kind bytes passed to SendMsg; the number in each Send_K_S method name is this kind followed
	/// by the sub-kind.
	/// </summary>
	public const int CLI_LOGIN = 1;
	public const int CLI_FIGHT = 32;
	public const int CLI_TEAM = 33;
	public const int CLI_ROLEDATA = 34;
	public const int CLI_HERO = 35;
	public const int CLI_PVP = 36;
    /// <summary>
    /// Replaced wholesale by RetryConnect, so other code should not keep its own reference to an
    /// older instance.
    /// </summary>
    public TSocket mSocket = null;

    public bool mbReConnect = false;
    /// <summary>
    /// Resend countdown in seconds. This class only decrements it in Tick and reads it in SendMsg;
    /// while it is nonzero, SendMsg does not overwrite the remembered packet.
    /// </summary>
    public float mReSendT = 0;

    private byte _mTempKind = 0;
    private byte _mTempSubKind = 0;
    /// <summary>
    /// The kind and sub-kind of the remembered packet. Tick uses them both to replay it and to
    /// choose which reconnect dialog to show.
    /// </summary>
    public byte mTempKind { get { return _mTempKind; } set { _mTempKind = value; } }
    public byte mTempSubKind { get { return _mTempSubKind; } set { _mTempSubKind = value; } }


    /// <summary>
    /// Static, so the last address outlives any one TSocketMgr. RetryConnect treats an empty mIP as
    /// "never connected" and does nothing.
    /// </summary>
    private static string mIP = string.Empty;
    /// <summary>
    /// Default port only; Connect overwrites it with the caller's port.
    /// </summary>
    private static int mPort = 15800;

    /// <summary>
    /// Last packet sent through SendMsg's tracking path (every protocol except 1_151 and 1_71),
    /// replayed by Tick when mReSendT runs out.
    /// </summary>
    public TPacket mTempPacket = null;

    /// <summary>
    /// Reports false while Init has not run or the underlying socket does not exist yet, instead of
    /// throwing.
    /// </summary>
    public bool Connected
    {
        get {
            if ( mSocket == null )
                return false;
            if ( mSocket.Socket == null )
                return false;
            return mSocket.Socket.Connected;
        }
    }

    //==============================================================================
    /**

    Function : TSocketMgr

    Purpose  : 建構子

    Remarks  : 

    Return   :

    Example  :

    */
    //==============================================================================
    public TSocketMgr( MonoBehaviour iMono )
    {
        // Kept so SendMsg can start the mini-loading coroutine on this MonoBehaviour.
        mMono = iMono;
    }

    /// <summary>
    /// Coroutine that creates and initializes the socket and then ends at once. It must finish
    /// before Connect, SendMsg or Tick touch mSocket.
    /// </summary>
    public IEnumerator Init()
    {
        mSocket = new TSocket();
        mSocket.Initialization();
        yield break;
    }

    public string GetNowLoginIP()
    {
        return mIP;
    }

    public void Connect( string iIP, int iPort )
    {
        // Clearing the XOR key before connecting lets LoginServer wait for a fresh nonzero key
        // from this connection, rather than reuse the previous one.
        GGameEngine.GameMgr.mXor = 0;
        // Stored statically so RetryConnect can reconnect to the same endpoint later.
        mIP = iIP;
        mPort = iPort;
        mSocket.SetIPPort( iIP, iPort );
        mSocket.Connect();
    }

    public void DisConnect()
    {
        if ( mSocket != null )
        {
            mSocket.Disconnect();
        }
    }

    /// <summary>
    /// Called once per frame. It advances the socket, counts down the reconnect timer and handles
    /// its expiry, then counts down the resend timer.
    /// </summary>
    public void Tick( float iDeltaTime )
    {
        if ( mSocket != null )
        {
            mSocket.Update( iDeltaTime );
        }
        // mReConnectT is armed by SendMsg (1 s while disconnected, 10 s while connected) and by
        // RetryConnect (10 s).
        if ( mSocket.mReConnectT > 0 )
        {
			// True only on the frame the timer drops below 4 seconds. Example: 4.01 with a delta
			// of 0.02 gives 3.99, so the mini loading is shown once and not every frame.
			if(mSocket.mReConnectT >= 4f && mSocket.mReConnectT - iDeltaTime < 4f)
			{
				GMessageBoxUI.ShowMiniLoading();
			}
			// 減回去
            mSocket.mReConnectT -= iDeltaTime;
            // Expiry. mReConnectCount rises 0 to 1 to 2 across two automatic retries; on the third
            // expiry the count is above 1, so the player sees a dialog and the count resets to 0.
            if ( mSocket.mReConnectT < 0 )
            {
                mSocket.mReConnectT = 0;
                Debug.Log(mSocket.mReConnectCount);
				if(mSocket.mReConnectCount <= 1)
				{
					// The increment happens after RetryConnect returns, so it applies to the new
					// socket, which RetryConnect has already given the old count.
					RetryConnect(null);
					mSocket.mReConnectCount++;
				}
				else
				{
					// The 32_2 game result gets a one-button dialog using text 334. Every other
					// protocol gets the two-button dialog using text 294, with null as its second
					// handler.
					if(CheckOneBtnProtocol(mTempKind, mTempSubKind))
					{
						GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(
							GLoadFileMgr.pStringsFile.GetTextByID(293),
							GLoadFileMgr.pStringsFile.GetTextByID(334),
							new OnUIButtonEvent(RetryConnect),
							1f, 1, -100f
						));
					}
					else
					{
						GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(
							GLoadFileMgr.pStringsFile.GetTextByID(293),
							GLoadFileMgr.pStringsFile.GetTextByID(294),
							new OnUIButtonEvent(RetryConnect),
							null, 1f, -100f
						));
					}
					mSocket.mReConnectCount = 0;
					GMessageBoxUI.CloseMiniLoading();	// 斷線超時  關閉loading，防止之後重發connect帶出重連
				}
            }
        }
        else
        {
			// Whenever no reconnect countdown is running, the mini loading is closed every frame.
			// This is how the loading opened by SendMsg goes away once the timer is cleared.
			GMessageBoxUI.CloseMiniLoading();
		}
        if ( mReSendT > 0 )
        {
            mReSendT -= iDeltaTime;
            // On expiry the remembered packet is passed to SendMsg again. mReSendT is 0 by then,
            // so SendMsg re-records it and re-arms the reconnect timer.
            if ( mReSendT < 0 )
            {
                mReSendT = 0;
                // 重送
                if ( mTempPacket != null )
                {
                    Debug.Log( "重新傳送最後一次協定" );
                    SendMsg( mTempPacket, mTempKind, mTempSubKind );
                    GMessageBoxUI.CloseMiniLoading();
                }
            }
        }
    }

    /// <summary>
    /// Button callback and automatic retry. The argument is ignored, and null is passed from Tick.
    /// </summary>
    public void RetryConnect( object iObject )
    {
        if(mIP == string.Empty)
        {
            // Nothing was ever connected, so the countdown is just cleared. This stops Tick from
            // expiring again and calling back here.
            mSocket.mReConnectT = 0;
            return;
        }
        Debug.Log("斷線重連，並且登入");
		// The retry count lives on the socket, so it is saved before the socket is replaced and
		// restored at the end; otherwise Tick's two-retry limit would restart.
		var tempCount = mSocket.mReConnectCount;
        mSocket = null;
        mSocket = new TSocket();
        mbReConnect = false;
        // Arms a fresh 10-second countdown on the new socket so that a failed reconnect expires
        // back into Tick.
        mSocket.mReConnectT = 10;
        mSocket.Disconnect();
        mSocket.Initialization();
        // Connect also resets mXor to 0, which LoginServer then waits on.
        Connect( mIP, mPort );

		// Login is deferred to a coroutine because it needs the XOR key from the new connection.
		GGameEngine.Mono.StartCoroutine(LoginServer());
		mSocket.mReConnectCount = tempCount;
	}
	/// <summary>
	/// Polls each frame for up to 5 seconds of accumulated Time.deltaTime. If mXor is still 0 by
	/// then, it ends without logging in and leaves recovery to the reconnect timer. If mXor becomes
	/// nonzero, it sends 1_71 with the account stored in record 1 of the account save file.
	/// </summary>
	private IEnumerator LoginServer()
	{
		float tempTime = 0;
		while(true)
		{
			tempTime += Time.deltaTime;
			if(tempTime >= 5) yield break;

			if(GGameEngine.GameMgr.mXor > 0)
				break;
			yield return new WaitForEndOfFrame();
		}
		Send_1_71_Login(GLoadFileMgr.pAccountSaveFile.GetRecordByID(1).Account, GLoadFileMgr.pAccountSaveFile.GetRecordByID(1).Password, GGameEngine.GameMgr.GetLoginKind() , GGameEngine.GameMgr.mFBToken);
	}

    //==============================================================================
    /**

    Function : SendMsg

    Purpose  : 送出資料封包

    Remarks  : 

    Return   :

    Example  :

    */
    //==============================================================================
    public void SendMsg( TPacket iPacket, byte iKind, byte iSubKind )
    {
        Debug.Log("Send Protocol " + iKind + "_" + iSubKind);//送封包的地方

        // Protocols that fail CheckProtocol (only the 1_151 connection check) skip all tracking
        // and are just sent.
        if(CheckProtocol(iKind, iSubKind))
        {
            if(mReSendT == 0)
            {
                // The 1_71 login is not tracked. LoginServer's automatic login therefore leaves
                // the remembered packet untouched, and it can still be replayed after
                // reconnecting.
                if(iKind != CLI_LOGIN || iSubKind != 71)
                {
                    mTempPacket = iPacket;
                    mTempKind = iKind;
                    mTempSubKind = iSubKind;
                    mMono.StartCoroutine(GMessageBoxUI.OpenMiniLoading(-100f));
                    // A short 1-second countdown when already disconnected makes Tick reach its
                    // retry logic almost at once; when connected, the reply has 10 seconds.
                    if(!Connected)
                        mSocket.mReConnectT = 1;	// 先丟一個連結協定
                    else
                        mSocket.mReConnectT = 10;
                }
            }
        }
        // Send failures are only logged. The tracking above has already run, so the reconnect
        // timer still covers a failed send.
        try
        {
            mSocket.SendMsg(iPacket, iKind, iSubKind);
        }
        catch
        {
            Debug.Log("SendMsg Error");
        }
    }

    /// <summary>
    /// Returns false only for 1_151, so that polling message never shows the loading screen or
    /// replaces the remembered packet.
    /// </summary>
    public bool CheckProtocol(byte iKind, byte iSubKind)
    {
        // 跑心跳呼吸
        if(iKind == CLI_LOGIN)
        {
            if(iSubKind == 151)
                return false;
        }
        return true;
    }

	/// <summary>
	/// Returns true only for 32_2.
	/// </summary>
	public bool CheckOneBtnProtocol(byte iKind, byte iSubKind)
	{
		if(iKind == CLI_FIGHT)
		{
			if(iSubKind == 2)
				return true;
		}
		return false;
	}

    //==============================================================================
    //==============================================================================
    /**

    Function : Send_1_5_ResetRole

    Purpose  : 重新設定角色(在登入完成後,遊戲開始前)
    
    Remarks  : 

    Return   :

    Example  :

    */
    //==============================================================================
    public void Send_1_5_ResetRole(string iResetText)
    {
        TPacket aPacket = new TPacket();

        aPacket.Clear();
        // The string is the only field; its second argument (2) matches most string fields in this
        // file.
        aPacket.PushString(iResetText, 2);
        SendMsg(aPacket, CLI_LOGIN, 5);
    }

    //==============================================================================
    /**

    Function : Send_1_71_Login

    Purpose  : 接收到送登入封包觸發

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_1_71_Login(string iAccount, string iPassword, byte iLoginType, string iAccessToken)
    {
        // 模擬是由 MD5 加密後再送出，所以在這裡先算 MD5，再算 XOR
        string aMD5 = (iAccount + "<LOGIN_SALT>").ToMD5();
        // Each character of the hash string is XORed with the session key mXor. Example: 'a'
        // (0x61) with key 0x05 gives 0x64 ('d'); with key 0 the string is unchanged.
        string aPsw = string.Empty;
        for ( int i = 0; i < aMD5.Length; ++i )
        {
            aPsw += ( char )( ( byte )aMD5[ i ] ^ GGameEngine.GameMgr.mXor );
        }
        
        // Field order: version string, account, XORed hash, login type byte, access token,
        // platform byte, OS version word.
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        aPacket.PushString(DefineProgram.mServerVersion, 2);//client
        aPacket.PushString( iAccount, 2 );
        aPacket.PushString( aPsw, 2 );
        aPacket.PushByte(iLoginType);

        
	    // Login type 0 always sends an empty token, whatever the caller passed.
	    if ( iLoginType == 0 )
	    {
            iAccessToken = string.Empty;
	    }
	    aPacket.PushString(iAccessToken, 2);
	    byte aRandomKey = 0x00;
        // The platform byte is taken from EPlatform.Apple no matter which device the client runs
        // on.
        aRandomKey = (int)EPlatform.Apple;
	    aPacket.PushByte(aRandomKey);

        aPacket.PushWord(DefineProgram.mOSVersion);

        SendMsg(aPacket, CLI_LOGIN, 71);
    }

    //==============================================================================
    /**

    Function : Send_1_72_CreateRole

    Purpose  : 通知 Server 送登入封包

    Remarks  : 

    Return   :

    Example  :

    */
    //==============================================================================
    public void Send_1_72_CreateRole(TCreateRole iCreateRole)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        // The whole TCreateRole value is serialized by PushType.
        aPacket.PushType<TCreateRole>(iCreateRole);
        SendMsg(aPacket, CLI_LOGIN, 72);
    }

    //==============================================================================
    /**

    Function : Send_1_78_FanKey

    Purpose  : 通知 Server 輸入粉絲碼

    Remarks  : 

    Return   :

    Example  :

    */
    //==============================================================================
    public void Send_1_78_FanKey(string iFanKey)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        aPacket.PushString(iFanKey, 2);
        SendMsg(aPacket, CLI_LOGIN, 78);
    }

    //==============================================================================
    /**

    Function : Send_1_80_QueryMoneyPoint

    Purpose  : 補點數

    Remarks  : 

    Return   :

    Example  :

    */
    //==============================================================================
    public void Send_1_80_QueryMoneyPoint()
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        SendMsg(aPacket, CLI_LOGIN, 80);
    }

    //==============================================================================
    /**

    Function : Send_1_150_Binding

    Purpose  : 玩家綁定帳號
    
    Remarks  : 

    Return   :

    Example  :

    */
    //==============================================================================
    public void Send_1_150_Binding(string iAccount, string iPassword)
    {
        TPacket aPacket = new TPacket();

        aPacket.Clear();
        aPacket.PushString(iAccount, 2);
        aPacket.PushString(iPassword, 2);
        // Account, then password, both as plain strings.
        SendMsg(aPacket, CLI_LOGIN, 150);
    }

    //==============================================================================
    /**

    Function : Send_1_151_CheckConnect

    Purpose  : 通知Server,Client連線中

    */
    //==============================================================================
    public void Send_1_151_CheckConnect()
    {
        TPacket aPacket = new TPacket();

        aPacket.Clear();
        // Sub-kind 151 is excluded by CheckProtocol, so this send never arms the reconnect timer
        // or opens the loading screen.
        SendMsg(aPacket, CLI_LOGIN, 151);
    }

    //==============================================================================
    /**

    Function : Send_1_153_PingGate

    Purpose  : 送心跳訊號

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_1_153_PingGate()
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        // An empty packet. Unlike 151, it passes CheckProtocol, so it is tracked like any other
        // request.
        SendMsg(aPacket, CLI_LOGIN, 153);
    }

    //==============================================================================
    /**

    Function : Send_1_155_AccountToFB

    Purpose  : 

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_1_155_AccountToFB(ushort iKind, string iToken)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        // A word-sized kind followed by the token string.
        aPacket.PushWord(iKind);
        aPacket.PushString(iToken, 2);
        SendMsg(aPacket, CLI_LOGIN, 155);
    }

    //==============================================================================
    /**

    Function : Send_32_1_NormalGame

    Purpose  : 戰鬥開始

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_32_1_NormalGame(ushort iMissionID, uint iSupportManID, byte iTeamIdx, byte iKind, ushort iSupportPetID)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        // Layout: mission word, support character dword, team index byte, kind byte, support pet
        // word.
        aPacket.PushWord(iMissionID);
        aPacket.PushDWord(iSupportManID);
        aPacket.PushByte(iTeamIdx);
        aPacket.PushByte(iKind);
        aPacket.PushWord(iSupportPetID);
        SendMsg(aPacket, CLI_FIGHT, 1);

        // After sending, a fight save entry with ID 1 is stored from the current stage UI state,
        // with bInitial false.
        rFightSaveType aSaveType = new rFightSaveType();
        aSaveType.ID = 1;
        aSaveType.Friend = GFightStageUI.mStrangeData;
        aSaveType.EnterFightKind = GFightStageUI.mEnterFightKind;
        aSaveType.bInitial = false;
        GLoadFileMgr.pFightSaveFile.AddData(aSaveType.ID, aSaveType);
    }

    //==============================================================================
    /**

    Function : Send_32_2_GameResult

    Purpose  : 戰鬥結果

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_32_2_GameResult(byte iKind, uint iMissionID)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        aPacket.PushByte(iKind);
        aPacket.PushDWord(iMissionID);
        // This sub-kind is the one CheckOneBtnProtocol picks out, so its timeout shows the
        // one-button dialog.
        SendMsg(aPacket, CLI_FIGHT, 2);
    }

    //==============================================================================
    /**

    Function : Send_32_3_GameResultSuccess

    Purpose  : 戰鬥後的結果

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_32_3_GameResultSuccess(ushort iFriendNpcID, ushort iSkillID, ushort iCombo)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        aPacket.PushWord(iFriendNpcID);
        aPacket.PushWord(iSkillID);
        aPacket.PushWord(iCombo);
        SendMsg(aPacket, CLI_FIGHT, 3);
    }

    //==============================================================================
    /**

    Function : Send_32_4_GameReviveSuccess

    Purpose  : 戰鬥中想要復活(自己)

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_32_4_GameReviveSuccess()
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        SendMsg(aPacket, CLI_FIGHT, 4);
    }

    //==============================================================================
    /**

    Function : Send_32_5_GameReviveForServer

    Purpose  : 戰鬥中想要復活(請server幫忙)

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_32_5_GameReviveForServer()
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        SendMsg(aPacket, CLI_FIGHT, 5);
    }

    //==============================================================================
    /**

    Function : Send_33_1_ChangeTeamData

    Purpose  : 改變隊伍

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_33_1_ChangeTeamData(byte iTeamNo, ushort[] iTeamIdx)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        // No element count is sent, so the array length alone sets the packet length: one word per
        // team slot after the team number byte.
        aPacket.PushByte(iTeamNo);  // 這筆要塞封包的隊長/隊伍編號
        for ( int i = 0; i < iTeamIdx.Length; ++i )
        {
            aPacket.PushWord(iTeamIdx[i]);
        }
        SendMsg(aPacket, CLI_TEAM, 1);
    }

    //==============================================================================
    /**

    Function : Send_34_XX

    Purpose  : 和個人玩家資料有關的通訊

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_34_3_FriendRelated(byte iKind, int iFriendID, byte iAnswer)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        aPacket.PushByte(iKind);
        aPacket.PushDWord(iFriendID);

        // 同意加入
        if ( iKind == ( byte )ERoleDataFriend.GAME_CLI_SERVER_FRIEND )
        {
            aPacket.PushByte(iAnswer);
        }
        SendMsg(aPacket, CLI_ROLEDATA, 3);
    }

	public void Send_34_4_SendMail(rMailFromClientInfo iMailFromClientInfo)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        // The whole mail structure is serialized by PushType.
        aPacket.PushType<rMailFromClientInfo>(iMailFromClientInfo);
        SendMsg(aPacket, CLI_ROLEDATA, 4);
    }

    public void Send_34_5_HelpFriend()
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        SendMsg(aPacket, CLI_ROLEDATA, 5);
    }

    public void Send_34_6_Friend()
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        SendMsg(aPacket, CLI_ROLEDATA, 6);
    }

    public void Send_34_7_TakeReward(ushort iRewardMark)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        aPacket.PushWord(iRewardMark);
        SendMsg(aPacket, CLI_ROLEDATA, 7);
    }

    /// <summary>
    /// Fixed-size layout: every argument is always pushed, and unused mix slots go out as 0. The
    /// packet is kind byte, count dword, six words, then iSecKind as a dword.
    /// </summary>
    public void Send_34_9_SendInterFaceBuy(byte iKind, int iNum,
                                ushort iMainMixIdx = 0, ushort iMixStuffIdx1 = 0, ushort iMixStuffIdx2 = 0, ushort iMixStuffIdx3 = 0, ushort iMixStuffIdx4 = 0, ushort iMixStuffIdx5 = 0, int iSecKind = 0)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        aPacket.PushByte(iKind);
        aPacket.PushDWord(iNum);
        aPacket.PushWord(iMainMixIdx);
        aPacket.PushWord(iMixStuffIdx1);
        aPacket.PushWord(iMixStuffIdx2);
        aPacket.PushWord(iMixStuffIdx3);
        aPacket.PushWord(iMixStuffIdx4);
        aPacket.PushWord(iMixStuffIdx5);
        aPacket.PushDWord(iSecKind);
        SendMsg(aPacket, CLI_ROLEDATA, 9);
    }

    public void Send_34_10_ChangeName(string iName)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        aPacket.PushString(iName, 2);
        SendMsg(aPacket, CLI_ROLEDATA, 10);
    }

    public void Send_34_11_SendInviteCode(string iString)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        aPacket.PushString(iString, 2);
        SendMsg(aPacket, CLI_ROLEDATA, 11);
    }

    public void Send_34_12_RefillPoint(byte iKind, string iString,string iString2)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();

        // Each kind has its own layout, and the kind itself is pushed as a word. Kind 0
        // upper-cases the first string and adds an empty string with length argument 0; kind 1
        // sends only the kind; kind 2 sends both strings unchanged; kind 3 pushes nothing, so the
        // packet is empty.
        if (iKind == 0)
        {
            aPacket.PushWord(iKind);
            aPacket.PushString(iString.ToUpper(), 2);
            aPacket.PushString(string.Empty, 0);
        }
        else if (iKind == 1)
        {
            aPacket.PushWord(iKind);
        }
        else if (iKind == 2)
        {
            aPacket.PushWord(iKind);
            aPacket.PushString(iString, 2);
            aPacket.PushString(iString2, 2);
        }
        else if (iKind == 3)
        {

        }
        else if (iKind == 99)
        {
            // Kind 99 goes out as kind 2. The first string is left-padded with '0' to 16
            // characters and paired with 16 zeros. Example: "1234" becomes twelve '0's followed by
            // "1234"; a string of 16 or more characters is sent unchanged.
            iKind = 2;
            aPacket.PushWord(iKind);
            string aTrueString = string.Empty;
            for (int i = 0; i < (16 - iString.Length); ++i)
            {
                aTrueString += "0";
            }
            aTrueString += iString;
            aPacket.PushString(aTrueString, 2);
            aPacket.PushString("0000000000000000", 2);
        }

        SendMsg(aPacket, CLI_ROLEDATA, 12);
    }

    public void Send_34_14_SendFansCode(string iString,ushort iFlagID)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        aPacket.PushString(iString, 2);
        // The string comes first, then the word flag.
        aPacket.PushWord(iFlagID);
        SendMsg(aPacket, CLI_ROLEDATA, 14);
    }
    

    public void Send_34_15_FinishTeach()
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        SendMsg(aPacket, CLI_ROLEDATA, 15);
    }

    public void Send_34_16_UseItem(ushort iItemIdx, byte iItemKind, 
                                ushort iMainMixIdx = 0, ushort iMixStuffIdx1 = 0, ushort iMixStuffIdx2 = 0, ushort iMixStuffIdx3 = 0, ushort iMixStuffIdx4 = 0, ushort iMixStuffIdx5 = 0)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        aPacket.PushWord(iItemIdx);
        aPacket.PushByte(iItemKind);
        aPacket.PushWord(iMainMixIdx);
        aPacket.PushWord(iMixStuffIdx1);
        aPacket.PushWord(iMixStuffIdx2);
        aPacket.PushWord(iMixStuffIdx3);
        aPacket.PushWord(iMixStuffIdx4);
        aPacket.PushWord(iMixStuffIdx5);
        SendMsg(aPacket, CLI_ROLEDATA, 16);
    }

    /// <summary>
    /// Only nonzero entries among the first iNum are sent, preceded by their count. Example: iNum 4
    /// with {5,0,7,0} sends count 2, then 5 and 7. iMark needs at least iNum entries.
    /// </summary>
    public void Send_34_20_FinishTeach(byte iNum , ushort[] iMark)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        byte aCount = 0;
        for (int i = 0; i < iNum; ++i)
        {
            if (iMark[i] != 0)
                ++aCount;
        }
        aPacket.PushByte(aCount);
        for (int i = 0; i < iNum; ++i)
        {
            if (iMark[i] != 0)
            {
                aPacket.PushWord(iMark[i]);
            }
        }
        SendMsg(aPacket, CLI_ROLEDATA, 20);
    }

    public void Send_34_30_GetRewardData(byte iKind)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        // A single kind byte.
        aPacket.PushByte(iKind);
        SendMsg(aPacket, CLI_ROLEDATA, 30);
    }

    //送幻獸的封包
    public void Send_35_1_SellPet( byte iNum , ushort[] iSellData )
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        // iNum is sent as the count and exactly iNum words follow, so iSellData must hold at least
        // iNum entries.
        aPacket.PushByte( iNum );
        for ( int i = 0; i < iNum; ++i )
        {
            aPacket.PushWord( iSellData[ i ] );
        }
        SendMsg( aPacket, CLI_HERO, 1 );
    }

    public void Send_35_2_PetMixData(byte iKind,ushort[] iMixData)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        aPacket.PushByte(iKind);
        // No count is sent; the array length sets how many words follow the kind byte.
        for (int i = 0; i < iMixData.Length; ++i)
        {
            aPacket.PushWord(iMixData[i]);
        }
        SendMsg(aPacket, CLI_HERO, 2);
    }

    //==============================================================================
    /**

    Function : Send_36_XX

    Purpose  : 競技場的封包

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_36_1_StartPVP(int iRoleID, int iRank)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        // Both values are pushed as dwords.
        aPacket.PushDWord(iRoleID);
        aPacket.PushDWord(iRank);
        SendMsg(aPacket, CLI_PVP, 1);
    }

    //==============================================================================
    /**

    Function : Send_36_3_GetPvPList

    Purpose  : 取得競技場對手資料

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_36_3_GetPvPList()
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        SendMsg(aPacket, CLI_PVP, 3);
    }

    //==============================================================================
    /**

    Function : Send_36_4_GetFriendPvPList

    Purpose  : 取得競技場好友資料

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_36_4_GetFriendPvPList()
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        SendMsg(aPacket, CLI_PVP, 4);
    }

    //==============================================================================
    /**

    Function : Send_36_5_StartPVPFriend

    Purpose  : 競技場(邀請好友)

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_36_5_StartPVPFriend(int iRoleID)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        // The invited role ID as a dword.
        aPacket.PushDWord(iRoleID);
        SendMsg(aPacket, CLI_PVP, 5);
    }

    //==============================================================================
    /**

    Function : Send_36_XX

    Purpose  : 競技場 獎品兌換商城

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_36_11_GetPvPShop(ushort iPrizeIdx)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        // Prize index as a word.
        aPacket.PushWord(iPrizeIdx);
        SendMsg(aPacket, CLI_PVP, 11);
    }

    //==============================================================================
    /**

    Function : Send_36_XX

    Purpose  : 競技場 記錄

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_36_12_GetPvpHistory()
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        // An empty request.
        SendMsg(aPacket, CLI_PVP, 12);
    }


	public void Send_36_13_GetFamousRank()
	{
		TPacket aPacket = new TPacket();
		aPacket.Clear();
		// An empty request.
		SendMsg(aPacket, CLI_PVP, 13);
	}


    //==============================================================================
    /**

    Function : Send_50_XX

    Purpose  : 社群相關

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================
    public void Send_50_1_Login()
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        // Builds the packet but has no SendMsg call, so nothing is transmitted.
        aPacket.PushDWord(1234);
    }

    //==============================================================================
    /**

    Function : Send_199_XX

    Purpose  : 

    Remarks  : 

    Return   : 

    Example  :

    */
    //==============================================================================

    public void Send_199_100_DebugPetLVMax(ushort iPetIdx)
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        aPacket.PushWord(iPetIdx);
        // Calls the socket directly, bypassing SendMsg. No tracking, loading screen, reconnect
        // timer or exception catch applies to this packet.
        this.mSocket.SendMsg(aPacket, 199, 100);
    }
}
