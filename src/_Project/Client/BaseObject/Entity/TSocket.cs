/*
 * Owns one TCP connection to the game server. It sends messages framed with a header, collects
 * received bytes without blocking, cuts complete messages into a ring of queued commands, and
 * dispatches each one to the handler registered for its MsgNo and SubNo. Initialization must run
 * before Connect or Update, because both use the command table and receive buffer it creates.
 */
using System;
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// TSocket：和遊戲Server的TCP連線
/// 每個訊息 = TGateHeader(Header, PacketLen=含表頭的總長, MsgNo, SubNo；little-endian 6 byte) + TPacket內容
/// Update 不阻塞地收資料，切出完整的訊息放進 TCommands.Cmds，再交給 NetMsgProcs[MsgNo, SubNo] 處理
/// </summary>
public class TSocket
{
    public const ushort GATE_HEADER = 0x5A5A;
    public const int GATE_HEADER_SIZE = 6;

    public Socket Socket = null;
    public float mReConnectT = 0;    // 等待回覆的剩餘秒數(TSocketMgr 倒數，收到回覆時歸零)
    public int mReConnectCount = 0;
    /// <summary>
    /// Compared in Update with each reply's MsgNo to decide whether mReConnectCount resets.
    /// </summary>
    private byte mSentKind = 0;    // 最後送出的協定種類

    private string mIP = string.Empty;
    private int mPort = 0;
    private Task mConnectTask = null;
    private TCommands mCommands;
    private ByteArray mRecBuf;

    public void Initialization()
    {
        Disconnect();
        mCommands = new TCommands();
        // Indexed by MsgNo and SubNo; a message whose slot is empty is skipped.
        mCommands.NetMsgProcs = new TNetMessageProc[256, 256];
        mCommands.Cmds = new TNetMsg[64];
        // This is 131070 bytes, twice the largest message a 2-byte length can describe, so a
        // complete message always fits after compaction.
        mCommands.RecPacket = new byte[ushort.MaxValue * 2];
        mRecBuf = new ByteArray();
        mRecBuf.Data = mCommands.RecPacket;
        // Every SubNo of a protocol maps to the same handler, which switches on SubNo itself.
        for (int i = 0; i < 256; i++)
        {
            mCommands.NetMsgProcs[TSocketMgr.CLI_LOGIN, i] = GNetLogin.HandleProtocol;
            mCommands.NetMsgProcs[TSocketMgr.CLI_FIGHT, i] = GNetFight.HandleProtocol;
            mCommands.NetMsgProcs[TSocketMgr.CLI_TEAM, i] = GNetTeam.HandleProtocol;
            mCommands.NetMsgProcs[TSocketMgr.CLI_ROLEDATA, i] = GRoleData.HandleProtocol;
            mCommands.NetMsgProcs[TSocketMgr.CLI_HERO, i] = GNetHero.HandleProtocol;
            mCommands.NetMsgProcs[TSocketMgr.CLI_PVP, i] = GPvPNet.HandleProtocol;
        }
    }

    public void SetIPPort(string iIP, int iPort)
    {
        mIP = iIP;
        mPort = iPort;
    }

    public void Connect()
    {
        Disconnect();
        Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        Socket.NoDelay = true;
        mConnectTask = Socket.ConnectAsync(mIP, mPort);
        Task.WaitAny(new Task[] { mConnectTask }, 3000);    // 呼叫者接著讀 Connected：連上或失敗才返回，沒人回應的位址最多等 3 秒
    }

    public void Disconnect()
    {
        if (Socket != null)
        {
            Socket.Close();
            Socket = null;
        }
        mConnectTask = null;
        // Dropping buffered bytes and queued commands keeps data from an old connection from
        // reaching handlers after a reconnect.
        mRecBuf.Index = 0;
        mRecBuf.Size = 0;
        mCommands.CmdHead = 0;
        mCommands.CmdTail = 0;
    }

    public void SendMsg(TPacket iPacket, byte iKind, byte iSubKind)
    {
        // Messages sent while disconnected are logged and dropped, and mSentKind is left
        // unchanged.
        if (Socket == null || !Socket.Connected)
        {
            Debug.Log("TSocket not connected, drop " + iKind + "_" + iSubKind);
            return;
        }
        byte[] aMsg = new byte[GATE_HEADER_SIZE + iPacket.mSize];
        BinaryPrimitives.WriteUInt16LittleEndian(new Span<byte>(aMsg, 0, 2), GATE_HEADER);
        // The length counts the 6-byte header too, so a 10-byte packet goes out as 16 bytes.
        BinaryPrimitives.WriteUInt16LittleEndian(new Span<byte>(aMsg, 2, 2), (ushort)aMsg.Length);
        aMsg[4] = iKind;
        aMsg[5] = iSubKind;
        Buffer.BlockCopy(iPacket.mData, 0, aMsg, GATE_HEADER_SIZE, iPacket.mSize);
        Socket.Send(aMsg);
        mSentKind = iKind;
    }

    public void Update(float iDeltaTime)
    {
        if (Socket == null)
            return;
        if (mConnectTask != null)
        {
            // Nothing is read until the connect finishes.
            if (!mConnectTask.IsCompleted)
                return;
            // A failed connect is logged and closed, so Socket becomes null and later Updates
            // return early.
            if (mConnectTask.IsFaulted)
            {
                Debug.Log("TSocket connect " + mIP + ":" + mPort + " failed: " + mConnectTask.Exception.InnerException.Message);
                Disconnect();
                return;
            }
            mConnectTask = null;
        }
        if (!Socket.Connected)
            return;
        try
        {
            int aAvailable = Socket.Available;
            // Receive asks only for what is available, capped by the free space at the end of the
            // buffer, so it does not block; a socket that is readable with nothing available means
            // the peer closed, and throwing reuses the disconnect path.
            if (aAvailable > 0)
                mRecBuf.Size += Socket.Receive(mRecBuf.Data, mRecBuf.Size, Math.Min(aAvailable, mRecBuf.Data.Length - mRecBuf.Size), SocketFlags.None);
            else if (Socket.Poll(0, SelectMode.SelectRead) && Socket.Available == 0)
                throw new SocketException((int)SocketError.ConnectionReset);
        }
        catch (SocketException aEx)
        {
            Debug.Log("TSocket closed: " + aEx.Message);
            Disconnect();
            return;
        }
        TNetMsg aMsg = new TNetMsg();
        // One slot stays empty to tell a full ring from an empty one, so at most 63 commands
        // queue; when the ring is full, bytes wait in mRecBuf for the next Update.
        while ((mCommands.CmdTail + 1) % mCommands.Cmds.Length != mCommands.CmdHead && DecodePacket(ref aMsg, ref mRecBuf))
        {
            mCommands.Cmds[mCommands.CmdTail] = aMsg;
            mCommands.CmdTail = (mCommands.CmdTail + 1) % mCommands.Cmds.Length;
        }
        // Moves any partial message to the front so the buffer's free space is at the end for the
        // next Receive.
        if (mRecBuf.Index > 0)
        {
            Buffer.BlockCopy(mRecBuf.Data, mRecBuf.Index, mRecBuf.Data, 0, mRecBuf.Size - mRecBuf.Index);
            mRecBuf.Size -= mRecBuf.Index;
            mRecBuf.Index = 0;
        }
        // 處理者可能斷線或重新 Initialization，所以每次都重新讀 mCommands
        while (mCommands.CmdHead != mCommands.CmdTail)
        {
            aMsg = mCommands.Cmds[mCommands.CmdHead];
            mCommands.CmdHead = (mCommands.CmdHead + 1) % mCommands.Cmds.Length;
            mCommands.MsgNo = aMsg.MsgNo;
            mCommands.SubNo = aMsg.SubNo;
            mReConnectT = 0;    // 收到回覆，不用再等
            if (aMsg.MsgNo == mSentKind && mSentKind != TSocketMgr.CLI_LOGIN)
                mReConnectCount = 0;    // 送出的協定(登入以外)有了回覆：重連次數重新計算
            Debug.Log("Receive Protocol " + aMsg.MsgNo + "_" + aMsg.SubNo);
            TNetMessageProc aProc = mCommands.NetMsgProcs[aMsg.MsgNo, aMsg.SubNo];
            if (aProc != null)
                aProc(ref aMsg);
        }
    }

    /// <summary>從 iRecBuf 切出一個完整訊息；不足一個訊息時回傳 false</summary>
    private bool DecodePacket(ref TNetMsg oCmd, ref ByteArray iRecBuf)
    {
        int aLeft = iRecBuf.Size - iRecBuf.Index;
        // A header needs 6 bytes; with fewer, the bytes stay in place for the next Update.
        if (aLeft < GATE_HEADER_SIZE)
            return false;
        ReadOnlySpan<byte> aHead = new ReadOnlySpan<byte>(iRecBuf.Data, iRecBuf.Index, GATE_HEADER_SIZE);
        ushort aLen = BinaryPrimitives.ReadUInt16LittleEndian(aHead.Slice(2));
        // A wrong marker, or a length shorter than the header, means the stream is out of step, so
        // the connection is dropped.
        if (BinaryPrimitives.ReadUInt16LittleEndian(aHead) != GATE_HEADER || aLen < GATE_HEADER_SIZE)
        {
            Debug.LogError("TSocket: bad TGateHeader, disconnect");
            Disconnect();
            return false;
        }
        if (aLeft < aLen)
            return false;
        oCmd = new TNetMsg();
        oCmd.MsgNo = aHead[4];
        oCmd.SubNo = aHead[5];
        // Each message gets its own copy of the body, so compacting the receive buffer cannot
        // change queued data.
        oCmd.Value.Size = aLen - GATE_HEADER_SIZE;
        oCmd.Value.Data = new byte[oCmd.Value.Size];
        Buffer.BlockCopy(iRecBuf.Data, iRecBuf.Index + GATE_HEADER_SIZE, oCmd.Value.Data, 0, oCmd.Value.Size);
        iRecBuf.Index += aLen;
        return true;
    }
}
