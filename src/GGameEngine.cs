using UnityEngine;

/// <summary>
/// 全域遊戲引擎：TGameEngine.Start 時填入
/// </summary>
public static class GGameEngine
{
    public static TGameEngine   Self    = null;     // 場景上的 TGameEngine
    public static MonoBehaviour Mono    = null;     // 跑 Coroutine 用
    public static TGameMgr      GameMgr = null;     // 遊戲管理者
    public static string        mDBID   = string.Empty;     // 伺服器編號(儲值用)
    public static string        mGSID   = string.Empty;     // 遊戲伺服器編號(儲值用)
}
