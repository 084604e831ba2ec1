/// <summary>登入時送給 Server 的平台</summary>
public enum EPlatform
{
    Android = 0,
    Apple = 1,
}
