/// <summary>
/// 協定33(隊伍)的回覆
/// </summary>
public static class GNetTeam
{
    private static TPacket mPacket = new TPacket();

    public static void HandleProtocol(ref TNetMsg Msg)
    {
        switch (Msg.SubNo)
        {
            case 1: // 33.1 改變隊伍：主隊伍編號、隊伍數、每隊5個背包位置
                GGameEngine.GameMgr.mBaseType.MainTeamIdx = mPacket.GetBufToByte(ref Msg.Value);
                // Layout: a main team byte, a team count byte, then five 2-byte bag slots per
                // team, so three teams take 30 bytes after those two bytes.
                rHeroTeamMemIdx[] aTeams = new rHeroTeamMemIdx[mPacket.GetBufToByte(ref Msg.Value)];
                for (int i = 0; i < aTeams.Length; i++)
                {
                    aTeams[i].MemberIdxAy = new ushort[5];
                    for (int j = 0; j < 5; j++)
                        aTeams[i].MemberIdxAy[j] = mPacket.GetBufToWord(ref Msg.Value);
                }
                // The whole team array is replaced, so teams missing from the reply are dropped.
                GGameEngine.GameMgr.mBaseType.TeamMemIdxAy = aTeams;
                GHeroUI.UpdateEditTeam();
                break;
        }
    }
}
