// Stand-in of the game server (TCP, 127.0.0.1:15800; the download server beside it: GameServerDownload.cs): speaks the client's TSocket frame
// (TGateHeader + TPacket) and answers each request of TSocketMgr with the reply its handlers read
// (GNetLogin, GNetFight, GNetTeam, GRoleData, GNetHero, GPvPNet), from a small in-memory record per account.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public partial class GameServer
{
    public static void Main(string[] iArgs)
    {
        GameServer aServer = Start(iArgs.Length > 0 ? int.Parse(iArgs[0]) : 15800);
        Console.WriteLine("GameServer listening on 127.0.0.1:" + aServer.mPort);
        Console.WriteLine("Download server listening on " + string.Join(" ", StartDownload(iArgs.Length > 1 ? int.Parse(iArgs[1]) : 15801).Prefixes));
        Thread.Sleep(Timeout.Infinite);
    }

    private class TConn
    {
        public Socket mSocket;
        public string mAccount;    // 1.71 送來的帳號
        public TRole mRole;
    }

    private class TRole
    {
        public string mAccount;
        public TBaseType Base;
        public int mRank;
        public List<uint> mAsks = new List<uint>();              // 邀請我當好友的人
        public List<rMailInfo> mMails = new List<rMailInfo>();    // 還沒送到的信
        public List<rUnitPvpHistory_CVer> mHistory = new List<rUnitPvpHistory_CVer>();
        public rMissonResultSave mMRS;
        public TConn mConn;
    }

    public int mPort;
    private TcpListener mListener;
    private Timer mClock;    // 每秒：體力回復(GameServerReplies.Restore)
    private readonly object mLock = new object();
    private readonly List<TConn> mConns = new List<TConn>();
    private readonly List<TRole> mRoles = new List<TRole>();
    private readonly Random mRandom = new Random();
    private readonly TPacket mReader = new TPacket();
    private uint mNextManID = 100001001;    // 邀請碼 = ManID - 100000000 (36進位)
    private uint mNextUnqID = 1;

    private readonly TPetFile mPetFile = new TPetFile();
    private readonly TPetGrowFile mPetGrowFile = new TPetGrowFile();
    private readonly TMonsterFile mMonsterFile = new TMonsterFile();
    private readonly TNormalWarFile mNormalWarFile = new TNormalWarFile();
    private readonly TStoryWarFile mStoryWarFile = new TStoryWarFile();
    private readonly TWeekWarFile mWeekWarFile = new TWeekWarFile();
    private readonly TPersonalFile mPersonalFile = new TPersonalFile();
    private readonly TPvPShop mPvPShop = new TPvPShop();
    private readonly ThingFile mThingFile = new ThingFile();

    /// <summary>Starts listening on 127.0.0.1:iPort (0: any free port, see mPort); iDataDir holds the tables (default src/Assets/Resources/Data)</summary>
    public static GameServer Start(int iPort, string iDataDir = null)
    {
        GameServer aServer = new GameServer();
        aServer.LoadData(iDataDir ?? FindDataDir());
        aServer.mListener = new TcpListener(IPAddress.Loopback, iPort);
        aServer.mListener.Start();
        aServer.mPort = ((IPEndPoint)aServer.mListener.LocalEndpoint).Port;
        new Thread(aServer.AcceptLoop) { IsBackground = true }.Start();
        aServer.mClock = new Timer(_ => aServer.Restore(), null, 1000, 1000);
        return aServer;
    }

    public void Stop()
    {
        mListener.Stop();
        mClock.Dispose();
        lock (mLock)
        {
            foreach (TConn aConn in mConns)
                aConn.mSocket.Close();
        }
    }

    private static string FindDataDir()
    {
        foreach (string aStart in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (DirectoryInfo aDir = new DirectoryInfo(aStart); aDir != null; aDir = aDir.Parent)
            {
                string aPath = Path.Combine(aDir.FullName, "src", "Assets", "Resources", "Data");
                if (Directory.Exists(aPath))
                    return aPath;
            }
        }
        return "Data";
    }

    private void LoadData(string iDir)
    {
        if (!File.Exists(Path.Combine(iDir, "Pet.txt")))
            Console.WriteLine("GameServer: no data tables in " + Path.GetFullPath(iDir));
        Load(iDir, "Pet", mPetFile.LoadJson);
        Load(iDir, "PetGrowing", mPetGrowFile.LoadJson);
        Load(iDir, "Monster", mMonsterFile.LoadJson);
        Load(iDir, "NormalWar", mNormalWarFile.LoadJson);
        Load(iDir, "StoryWar", mStoryWarFile.LoadJson);
        Load(iDir, "WeekWar", mWeekWarFile.LoadJson);
        Load(iDir, "Personal", mPersonalFile.LoadJson);
        Load(iDir, "PvPShop", mPvPShop.LoadJson);
        Load(iDir, "Thing", mThingFile.LoadJson);
        // 其他玩家(好友、陌生人、競技場對手)
        string[] aNames = { "Mira", "Tobi", "Kael" };
        for (int i = 0; i < aNames.Length; i++)
        {
            TRole aNpc = NewRole("npc" + (i + 1), aNames[i], (byte)(i + 1));
            aNpc.Base.LV = (ushort)(5 + i * 5);
        }
    }

    private static void Load(string iDir, string iTable, Action<byte[]> iLoad)
    {
        string aPath = Path.Combine(iDir, iTable + ".txt");
        iLoad(File.Exists(aPath) ? File.ReadAllBytes(aPath) : null);
    }

    private void AcceptLoop()
    {
        try
        {
            while (true)
            {
                TConn aConn = new TConn { mSocket = mListener.AcceptSocket() };
                aConn.mSocket.NoDelay = true;
                lock (mLock)
                    mConns.Add(aConn);
                new Thread(() => ConnLoop(aConn)) { IsBackground = true }.Start();
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    private void ConnLoop(TConn iConn)
    {
        try
        {
            lock (mLock)
                Reply(iConn, 1, 1, (byte)mRandom.Next(1, 256));    // 加密序號
            byte[] aHead = new byte[TSocket.GATE_HEADER_SIZE];
            while (ReadAll(iConn.mSocket, aHead))
            {
                int aLen = BinaryPrimitives.ReadUInt16LittleEndian(aHead.AsSpan(2));
                if (BinaryPrimitives.ReadUInt16LittleEndian(aHead) != TSocket.GATE_HEADER || aLen < TSocket.GATE_HEADER_SIZE)
                    break;
                ByteArray aBuf = new ByteArray { Data = new byte[aLen - TSocket.GATE_HEADER_SIZE] };
                aBuf.Size = aBuf.Data.Length;
                if (!ReadAll(iConn.mSocket, aBuf.Data))
                    break;
                lock (mLock)
                {
                    try
                    {
                        Handle(iConn, aHead[4], aHead[5], ref aBuf);
                    }
                    catch (Exception aEx) when (!(aEx is SocketException))
                    {
                        Console.WriteLine("GameServer: request " + aHead[4] + "_" + aHead[5] + " failed: " + aEx.Message);
                    }
                }
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
        lock (mLock)
        {
            mConns.Remove(iConn);
            if (iConn.mRole != null && iConn.mRole.mConn == iConn)
                iConn.mRole.mConn = null;
        }
        iConn.mSocket.Close();
    }

    private static bool ReadAll(Socket iSocket, byte[] oData)
    {
        for (int aRead = 0, aNum; aRead < oData.Length; aRead += aNum)
        {
            aNum = iSocket.Receive(oData, aRead, oData.Length - aRead, SocketFlags.None);
            if (aNum == 0)
                return false;
        }
        return true;
    }

    /// <summary>Sends one message; each value is pushed by its type (byte, ushort, int, uint, double, string; lists item by item; anything else as a JSON record)</summary>
    private void Reply(TConn iConn, int iKind, int iSub, params object[] iValues)
    {
        if (iConn == null)
            return;
        TPacket aPacket = new TPacket();
        Push(aPacket, iValues);
        byte[] aMsg = new byte[TSocket.GATE_HEADER_SIZE + aPacket.mSize];
        BinaryPrimitives.WriteUInt16LittleEndian(aMsg, TSocket.GATE_HEADER);
        BinaryPrimitives.WriteUInt16LittleEndian(aMsg.AsSpan(2), (ushort)aMsg.Length);
        aMsg[4] = (byte)iKind;
        aMsg[5] = (byte)iSub;
        Buffer.BlockCopy(aPacket.mData, 0, aMsg, TSocket.GATE_HEADER_SIZE, aPacket.mSize);
        try
        {
            lock (iConn)
                iConn.mSocket.Send(aMsg);
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    private static void Push(TPacket iPacket, object iValue)
    {
        switch (iValue)
        {
            case byte aByte: iPacket.PushByte(aByte); break;
            case ushort aWord: iPacket.PushWord(aWord); break;
            case int aInt: iPacket.PushDWord(aInt); break;
            case uint aDWord: iPacket.PushDWord(aDWord); break;
            case double aDouble: iPacket.PushDouble(aDouble); break;
            case string aStr: iPacket.PushString(aStr, 2); break;
            case IEnumerable aList: foreach (object aItem in aList) Push(iPacket, aItem); break;
            default: iPacket.PushType(iValue); break;
        }
    }
}
