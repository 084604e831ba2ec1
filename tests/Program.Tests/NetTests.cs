using System;
using System.Buffers.Binary;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// Rules of the network layer: TPacket's wire format, TSocket's framing and dispatch, and TSocketMgr's timeout.
public class NetTests
{
    // Each value pushed is read back by its reader, in order: numbers little-endian, strings with their UTF-8
    // length, records as JSON (TCreateRole of 1.72). A record that is no JSON fails softly when asked (GPvPNet),
    // and reading past the message's end fails.
    [Fact]
    public void PacketValuesRoundTrip()
    {
        TPacket aPacket = new TPacket();
        aPacket.Clear();
        aPacket.PushByte(200);
        aPacket.PushWord(65000);
        aPacket.PushDWord(-5);
        aPacket.PushDWord(4000000000u);
        aPacket.PushDouble(45000.75);
        // Pushed with the same second argument as the record string below, so both are read back
        // by the same readers.
        aPacket.PushString("Tester 名é", 2);
        aPacket.PushType(new TCreateRole { Name = "Tester", ManID = 7, PlayerKind = 2 });
        aPacket.PushString("not json", 2);
        // 65000 is 0xFDE8, so little-endian it follows the 200 as E8 FD.
        Assert.Equal(new byte[] { 200, 0xE8, 0xFD }, aPacket.mData.Take(3));
        ByteArray aBuf = new ByteArray { Data = aPacket.mData, Size = aPacket.mSize };
        Assert.Equal(200, aPacket.GetBufToByte(ref aBuf));
        Assert.Equal(65000, aPacket.GetBufToWord(ref aBuf));
        Assert.Equal(-5, aPacket.GetBufToInt(ref aBuf));
        Assert.Equal(4000000000u, aPacket.GetBufToDWord(ref aBuf));
        Assert.Equal(45000.75, aPacket.GetBufToDouble(ref aBuf));
        Assert.Equal("Tester 名é", aPacket.GetBufToStr(ref aBuf));
        TCreateRole aRole = new TCreateRole();
        Assert.True(aPacket.GetBufToJSON(ref aBuf, ref aRole));
        Assert.Equal("Tester", (string)aRole.Name);
        Assert.Equal(7u, aRole.ManID);
        Assert.Equal(2, aRole.PlayerKind);
        rItemType aItem = new rItemType();
        // The "not json" string cannot be read as a record, so this returns false instead of
        // throwing.
        Assert.False(aPacket.GetBufToJSON(ref aBuf, ref aItem, true));
        // Every pushed byte has been consumed, so the next read must go past the end.
        Assert.Equal(aBuf.Size, aBuf.Index);
        Assert.Throws<IndexOutOfRangeException>(() => aPacket.GetBufToByte(ref aBuf));
    }

    /// <summary>
    /// Builds one message: GATE_HEADER, the total length including the 6-byte header, the kind, the
    /// sub-kind, then the body. A one-byte body gives a length of 7.
    /// </summary>
    static byte[] Frame(byte iKind, byte iSub, Action<TPacket> iPush)
    {
        TPacket aBody = new TPacket();
        iPush(aBody);
        byte[] aMsg = new byte[6 + aBody.mSize];
        BinaryPrimitives.WriteUInt16LittleEndian(aMsg, TSocket.GATE_HEADER);
        BinaryPrimitives.WriteUInt16LittleEndian(aMsg.AsSpan(2), (ushort)aMsg.Length);
        aMsg[4] = iKind;
        aMsg[5] = iSub;
        Array.Copy(aBody.mData, 0, aMsg, 6, aBody.mSize);
        return aMsg;
    }

    // TSocket cuts whole messages out of whatever each read brings (a piece of a header, a piece of a body, the
    // end of one message with the next), hands each to its kind's handler in order and ends the wait for a reply;
    // a bad header drops the connection.
    [Fact]
    public void FramingAcrossSplitReads() => Isolated.Run(typeof(NetTests), nameof(Framing));

    public static void Framing()
    {
        // The reply handlers write into GGameEngine.GameMgr, so it must exist before anything is
        // fed.
        TGameMgr aMgr = GGameEngine.GameMgr = new TGameMgr(null);
        TcpListener aListener = new TcpListener(IPAddress.Loopback, 0);
        aListener.Start();
        TSocket aSocket = new TSocket();
        aSocket.Initialization();
        aSocket.SetIPPort("127.0.0.1", ((IPEndPoint)aListener.LocalEndpoint).Port);
        aSocket.Connect();
        Assert.True(aSocket.Socket.Connected);     // GLoginUI.GsBtnClick reads Connected straight after Connect
        using Socket aPeer = aListener.AcceptSocket();
        aListener.Stop();
        void Feed(byte[] iBytes)
        {
            aPeer.Send(iBytes);
            // Waits up to about 2 s until the sent bytes are readable, so the single Update below
            // sees all of them.
            for (int i = 0; i < 2000 && aSocket.Socket.Available < iBytes.Length; i++) Thread.Sleep(1);
            aSocket.Update(0.03f);
        }
        // A nonzero value stands for a pending wait for a reply. A handled reply sets it back to
        // 0.
        aSocket.mReConnectT = 10;
        // Two whole messages in one read: 1.1 sets mXor, and 1.80 sets both gold values.
        Feed(Frame(1, 1, p => p.PushByte(7)).Concat(Frame(1, 80, p => { p.PushDWord(50u); p.PushDWord(60u); })).ToArray());
        Assert.Equal(7, aMgr.mXor);
        Assert.Equal(50u, aMgr.mBaseType.GoldMoney.Real);
        Assert.Equal(60u, aMgr.mBaseType.GoldMoney.Fake);
        Assert.Equal(0, aSocket.mReConnectT);
        byte[] aNext = Frame(1, 80, p => { p.PushDWord(70u); p.PushDWord(80u); }).Concat(Frame(1, 1, p => p.PushByte(9))).ToArray();
        // The 1.80 message is 14 bytes (6 header plus two DWords). After 3 and then 10 bytes no
        // message is complete yet, so the gold must stay at 50.
        Feed(aNext[..3]);
        Feed(aNext[3..10]);
        Assert.Equal(50u, aMgr.mBaseType.GoldMoney.Real);
        // The rest completes the first message and carries all of the second. They must be handled
        // in that order.
        Feed(aNext[10..]);
        Assert.Equal(70u, aMgr.mBaseType.GoldMoney.Real);
        Assert.Equal(80u, aMgr.mBaseType.GoldMoney.Fake);
        Assert.Equal(9, aMgr.mXor);
        // Six zero bytes do not start with GATE_HEADER, so the socket is dropped.
        Feed(new byte[6]);
        Assert.Null(aSocket.Socket);
    }

    // After login, a 34 reply (34.1 type 7 for the marks of 34.20) reaches GRoleData, which sets the flag, and a 36
    // reply (36.3) reaches GPvPNet, which fills the arena list with the player's own row marked.
    [Fact]
    public void RoleDataAndPvPRepliesReachTheirHandlers() => Isolated.Run(typeof(NetTests), nameof(Replies));

    public static void Replies()
    {
        Game.LoginNewPlayer();
        TGameMgr aMgr = GGameEngine.GameMgr;
        Assert.True(Game.Until(() => GPvPStageUI.mPvPListData != null));
        // Clears the list that arrived during login, so a non-null list afterwards can only come
        // from the 36.3 reply.
        GPvPStageUI.mPvPListData = null;
        GPvPStageUI.mPlayerRank = 0;
        // The mark must be unset first, or setting it would prove nothing.
        Assert.False(GMark.Is(aMgr.mBaseType.CommonSF, 4000));
        aMgr.pSocketMgr.Send_34_20_FinishTeach(1, new ushort[] { 4000 });
        aMgr.pSocketMgr.Send_36_3_GetPvPList();
        Assert.True(Game.Until(() => GMark.Is(aMgr.mBaseType.CommonSF, 4000) && GPvPStageUI.mPvPListData != null), "" + PlayerLoop.LastException);
        Assert.True(GPvPStageUI.mPlayerRank > 0);
        Assert.Null(PlayerLoop.LastException);
        // The player's own row is found by ManID and must carry mark 3 and the same rank as
        // mPlayerRank.
        Assert.Contains(GPvPStageUI.mPvPListData, p => p.mPlayerID == (int)aMgr.mBaseType.ManID && p.mPlayerTopTen == 3 && p.mPlayerRank == GPvPStageUI.mPlayerRank);
    }

    // A request the server leaves unanswered (1.78 has no reply) times out after 10 s into RetryConnect: a new
    // socket connects, the key arrives, the stored account logs in again and the login reply fills mBaseType anew.
    [Fact]
    public void UnansweredRequestTimesOutIntoReconnect() => Isolated.Run(typeof(NetTests), nameof(Reconnect));

    public static void Reconnect()
    {
        Game.LoginNewPlayer("Tester");
        TSocketMgr aSocketMgr = GGameEngine.GameMgr.pSocketMgr;
        // Lets the login replies finish, so no wait is pending before the unanswered request.
        Game.Until(() => aSocketMgr.mSocket.mReConnectT == 0);
        TSocket aOld = aSocketMgr.mSocket;
        double aTime = GGameEngine.GameMgr.pServerTime;
        // A wrong name that only a fresh login reply can turn back into "Tester".
        GGameEngine.GameMgr.mBaseType.Name = "Nobody";
        aSocketMgr.Send_1_78_FanKey("none");
        Game.Frames(240);
        // After these frames the timeout has not fired yet, so the old socket is still in use.
        Assert.Same(aOld, aSocketMgr.mSocket);
        Assert.True(Game.Until(() => aSocketMgr.mSocket != aOld && (string)GGameEngine.GameMgr.mBaseType.Name == "Tester", 300), "relogin");
        // Exactly one reconnect, not a series of retries.
        Assert.Equal(1, aSocketMgr.mSocket.mReConnectCount);
        Assert.Null(PlayerLoop.LastException);
        Assert.True(aSocketMgr.Connected && GGameEngine.GameMgr.pServerTime > aTime);
    }
}
