/// <summary>34.9 介面購買的種類</summary>
public enum koInterface
{
    Interface_PvP = 10,     // 補 PvP 挑戰次數
}
