namespace WelbeTec.DesignPattern
{
    /// <summary>State 模式的主體，交給 IState.Handle</summary>
    public class Context
    {
    }
}
