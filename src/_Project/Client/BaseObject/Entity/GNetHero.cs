/// <summary>
/// 協定35(幻獸)的回覆；背包的改變由之前的 34.1(4) / 34.2 送來
/// </summary>
public static class GNetHero
{
    private static TPacket mPacket = new TPacket();

    public static void HandleProtocol(ref TNetMsg Msg)
    {
        switch (Msg.SubNo)
        {
            case 1: // 35.1 賣幻獸：賣完後的金錢
                // The server sends the total money after the sale, so it replaces the stored value
                // rather than being added to it.
                GGameEngine.GameMgr.mBaseType.Money = mPacket.GetBufToInt(ref Msg.Value);
                GNewMainUI.UpdateMoney();
                break;
            case 2: // 35.2 合成結果：種類(1 合成、2 轉生、3 強化)、成功等級
                byte aKind = mPacket.GetBufToByte(ref Msg.Value);
                byte aSuccessKind = mPacket.GetBufToByte(ref Msg.Value);
                // Rebirth (kind 2) picks the success or failure effect by aSuccessKind > 0, mix
                // and power-up pass the level on, and any other kind is ignored.
                if (aKind == 1)
                    GGameEngine.Mono.StartCoroutine(GHeroUI.CreateMixEffect(aSuccessKind));
                else if (aKind == 2)
                    GGameEngine.Mono.StartCoroutine(aSuccessKind > 0 ? GHeroUI.CreateMixUPEffect() : GHeroUI.MixUPFailed());
                else if (aKind == 3)
                    GGameEngine.Mono.StartCoroutine(GHeroUI.CreatePowerUpEffect(aSuccessKind));
                break;
        }
    }
}
