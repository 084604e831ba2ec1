/*
 * Handles fight replies. A start reply loads the stage's monsters and enters the fight. A result
 * reply fills the shared clear data, then either plays the raid result or moves the open puzzle to
 * the prize state or to game over. A revive reply runs the puzzle's Reborn coroutine.
 */
using UnityEngine;

/// <summary>
/// 協定32(戰鬥)的回覆
/// </summary>
public static class GNetFight
{
    /// <summary>
    /// Set before 32.1 is sent, and read when 32.2 arrives to choose which result path runs.
    /// </summary>
    public static int mbattleKind = 0;    // 32.1 送出的戰鬥種類：0 進入戰鬥、1 掃蕩

    private static TPacket mPacket = new TPacket();

    public static void HandleProtocol(ref TNetMsg Msg)
    {
        switch (Msg.SubNo)
        {
            case 1: // 32.1 戰鬥開始：本關的怪物
                mPacket.GetBufToJSON<rMissonResultSave>(ref Msg.Value, ref GGameEngine.GameMgr.mBaseType.MRS);
                GGameEngine.GameMgr.GoFight();
                break;
            case 2: // 32.2 戰鬥結果：0 勝利、1 失敗；得到的金錢、經驗、寵物蛋
                // Reads follow the server's field order: a result byte, money and exp as 4-byte
                // ints, an egg count byte, then 3 bytes per egg, so two eggs add 6 bytes.
                byte aResult = mPacket.GetBufToByte(ref Msg.Value);
                rFightClearType aClear = GGameEngine.GameMgr.pPuzzleMgr.mFightClear;
                aClear.Money = mPacket.GetBufToInt(ref Msg.Value);
                aClear.Exp = mPacket.GetBufToInt(ref Msg.Value);
                aClear.EggCount = mPacket.GetBufToByte(ref Msg.Value);
                aClear.Egg = new rFightEgg[aClear.EggCount];
                for (int i = 0; i < aClear.EggCount; i++)
                {
                    aClear.Egg[i].ItemID = mPacket.GetBufToWord(ref Msg.Value);
                    aClear.Egg[i].EggKind = mPacket.GetBufToByte(ref Msg.Value);
                }
                // A raid ignores aResult here and plays RaidClear.
                if (mbattleKind == 1)
                    GGameEngine.Mono.StartCoroutine(GNewMainUI.RaidClear());
                else if (Puzzle.Self != null)
                {
                    if (aResult == 0)
                        Puzzle.Self.mState = Puzzle.eState.Prize;
                    else
                        Puzzle.Self.GameOver();
                }
                break;
            case 5: // 32.5 Server 幫忙復活
                if (Puzzle.Self != null)
                    Puzzle.Self.StartCoroutine(Puzzle.Self.Reborn());
                break;
        }
    }
}
