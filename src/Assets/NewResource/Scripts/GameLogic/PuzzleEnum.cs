/// <summary>戰鬥音效(Sound 表 ID)</summary>
public enum AudioList
{
    e2d_puzzle_runtilewait = 66,    // 走向下一回合
    e2d_puzzle_warning = 67,        // BOSS 警告
    e2d_win = 104,                  // 勝利
}

public class GameEngineMgr
{
    /// <summary>32.2 戰鬥結果</summary>
    public enum eEndGameType
    {
        Win = 0,
    }
}
