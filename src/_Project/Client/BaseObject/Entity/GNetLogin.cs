/*
 * Handles login replies. On connect it stores the session byte and, on the login screen, sends the
 * login. After a login or role creation it loads the whole role state, then either opens the main
 * UI or schedules a resend of the unanswered packet after a reconnect. It also updates point
 * balances, continues a gate ping and records a successful account binding.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 協定1(登入)的回覆
/// </summary>
public static class GNetLogin
{
    private static TPacket mPacket = new TPacket();

    public static void HandleProtocol(ref TNetMsg Msg)
    {
        TGameMgr aGameMgr = GGameEngine.GameMgr;
        switch (Msg.SubNo)
        {
            case 1: // 連線成功，收到加密序號
                aGameMgr.mXor = mPacket.GetBufToByte(ref Msg.Value);
                // 斷線重連時由 TSocketMgr.LoginServer 登入
                if (GGUIController.FindMenu("LoginUI") != null)
                    GLoginUI.SendLogin();
                break;
            case 5: // 1.5 重新設定角色：0 成功，回到登入畫面重新建立角色
                if (mPacket.GetBufToByte(ref Msg.Value) == 0)
                    GOtherUI.ChangeAccount();
                break;
            case 71: // 1.71 登入
            case 72: // 1.72 建立角色
                // Login and role creation share this path; a first byte of 1 means there is no
                // role yet, and the rest of the message is left unread.
                if (mPacket.GetBufToByte(ref Msg.Value) == 1)
                {
                    // 還沒有角色
                    GLoginUI.WantCreateRole();
                    break;
                }
                // Reads must stay in the server's order: role JSON, server time, two server IDs,
                // four string lists, then switch JSON.
                mPacket.GetBufToJSON<TBaseType>(ref Msg.Value, ref aGameMgr.mBaseType);
                aGameMgr.pServerTime = mPacket.GetBufToDouble(ref Msg.Value);
                GGameEngine.mDBID = mPacket.GetBufToStr(ref Msg.Value);
                GGameEngine.mGSID = mPacket.GetBufToStr(ref Msg.Value);
                GetStrings(ref Msg.Value, aGameMgr.mPostString);
                GetStrings(ref Msg.Value, aGameMgr.mRunwordString);
                GetStrings(ref Msg.Value, aGameMgr.mNewsString);
                GetStrings(ref Msg.Value, aGameMgr.mLotteryString);
                mPacket.GetBufToJSON<rSwitchInfo>(ref Msg.Value, ref aGameMgr.mSwitchData);
                // Set only after a full login reply has been parsed.
                aGameMgr.pSocketMgr.mbReConnect = true;
                // An open login screen means a fresh login, which opens the main UI; otherwise a
                // pending unanswered packet is scheduled for resending, and with neither, nothing
                // more happens.
                if (GGUIController.FindMenu("LoginUI") != null)
                {
                    GGUIController.CloseMenu("LoginUI");
                    GGameEngine.Mono.StartCoroutine(aGameMgr.OpenMainUI());
                }
                else if (aGameMgr.pSocketMgr.mTempPacket != null)
                {
                    // 斷線重連登入後，重送最後一次沒有回覆的協定
                    aGameMgr.pSocketMgr.mReSendT = 0.1f;
                }
                break;
            case 80: // 1.80 查詢點數
                aGameMgr.mBaseType.GoldMoney.Real = mPacket.GetBufToDWord(ref Msg.Value);
                aGameMgr.mBaseType.GoldMoney.Fake = mPacket.GetBufToDWord(ref Msg.Value);
                GNewMainUI.UpdateMoneyPoint();
                if (Puzzle.Self != null)
                    Puzzle.Self.FightGetMoneyPoint = false;
                break;
            case 153: // 1.153 Ping Gate 通了：依 mPingGateKind 繼續(1 購買星石)
                GNewMainUI.CheckPingGateKind();
                break;
            case 155: // 1.155 帳號綁定FB：1 成功
                if (mPacket.GetBufToByte(ref Msg.Value) == 1)
                {
                    // Sets flag 3993, which is bit 1 of byte 499; the ref overload grows CommonSF
                    // to 500 bytes if it is shorter.
                    GMark.Is(ref aGameMgr.mBaseType.CommonSF, 3993, true);
                    if (GGUIController.FindMenu("OtherUI") != null)
                        GOtherUI.FBAccountBinding(null);
                }
                break;
        }
    }

    /// <summary>
    /// Reads a one-byte count, then that many strings, each with a 2-byte length; the list is
    /// cleared first, so a count of 0 leaves it empty.
    /// </summary>
    private static void GetStrings(ref ByteArray ioBuf, List<string> oList)
    {
        oList.Clear();
        byte aNum = mPacket.GetBufToByte(ref ioBuf);
        for (int i = 0; i < aNum; i++)
            oList.Add(mPacket.GetBufToStr(ref ioBuf));
    }
}
